using UnityEngine;

/// <summary>
/// An eye laser: a beam from the eye along an angle, (sin a, cos a) with 0 up and 90 right, to
/// the first wall on _wallMask or _range. LaserEffect draws it and EdgeColiderFromLaser makes it
/// hit; this swells it in, keeps it aimed and removes it once it has faded out.
/// </summary>
public class EyeLaserControl : MonoBehaviour
{
    public LayerMask _wallMask;
    public float _range = 32.0f;

    LaserEffect _laser;
    bool _ending;

    private void Awake()
    {
        _laser = GetComponentInChildren<LaserEffect>();
    }

    private void Update()
    {
        if (_ending && _laser.isFinish())
        {
            Destroy(gameObject);
        }
    }

    public void SetAngle(float z_angle, float z_x, float z_y)
    {
        float rad = z_angle * Mathf.Deg2Rad;
        Vector2 start = new Vector2(z_x, z_y);
        Vector2 dir = new Vector2(Mathf.Sin(rad), Mathf.Cos(rad));
        float length = _range;
        RaycastHit2D hit = Physics2D.Raycast(start, dir, _range, _wallMask);
        if (hit)
        {
            length = hit.distance;
        }
        Vector2 end = start + dir * length;
        _laser.SetPosotion(start.x, start.y, end.x, end.y);
    }

    public void SetAwakeTimer(float z_time)
    {
        _laser.SetSeq(1, z_time);
    }

    public void SetEndTimer(float z_time)
    {
        _laser.SetSeq(2, z_time);
        _ending = true;
    }
}
