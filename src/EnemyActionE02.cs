/*
 * Moves an enemy diagonally at moveSpeed, moving the transform directly rather than through
 * LocalPysics, after the base head step has run. Each axis reverses on its own when the controller
 * finds a wall within one step plus 0.2. The reported weight is added in the new direction so the
 * enemy bounces clear.
 */
using UnityEngine;

public class EnemyActionE02 : EnemyActionE01
{

    //=== 方向
    [HeaderAttribute ("初期方向")]
    public float _directionX = 1f;
    public float _directionY = 1f;

    private Vector3 _moveVector;

    // Start is called before the first frame update
    private void Start()
    {
        base.Start();
        _moveVector = new Vector3(_directionX, _directionY);

    }

    private void FixedUpdate()
    {
        if(CommonHeadProc00("walk"))return;


        float z_TargetX = _directionX * moveSpeed * Time.fixedDeltaTime;
        float z_TargetY = _directionY * moveSpeed * Time.fixedDeltaTime;

        Vector2 z_dist = new Vector2(z_TargetX,z_TargetY);

        float z_CircularPosX = 0;
        float z_CircularPosY = 0;
        float weight = 0;

        controller.UpdateRaycastOrigins();
        controller.TurnObjectReset();

        if (controller.isWallTouchHorizontal(z_dist, _directionX, (Mathf.Abs(z_TargetX) + 0.2f),ref weight))
        {
            BatTurnWatch();
            _directionX *= -1;
            z_CircularPosX = weight * _directionX;
        }

        if (controller.isWallTouchVertical(z_dist, _directionY, (Mathf.Abs(z_TargetY) + 0.2f), ref weight))
        {
            BatTurnWatch();
            _directionY *= -1;
            z_CircularPosY = weight * _directionY;
        }

        Vector3 wPos = transform.position;
        wPos.x += z_dist.x + z_CircularPosX;
        wPos.y += z_dist.y + z_CircularPosY;

        transform.position = wPos;


    }

    /// <summary>
    /// Keeps _direction at 1 so the sprite is never mirrored, and turns a direction change into a
    /// flip of horizontal travel.
    /// </summary>
    public override void directionUpDate(int z_dir)
    {
        _direction = 1;
        _directionX *= z_dir;
    }

}
