/*
 * Falling block that tracks whether it is moving vertically and reshapes its two box colliders to
 * match. Each fixed step applies gravity through MoveU, applying only downward motion itself, and
 * compares the height with the previous step. While falling, it widens the wait collider and turns
 * the physics collider into a thin top slab, and sets _fallen for isFallen; otherwise it restores
 * the resting shapes.
 */
using UnityEngine;

public class MapObjectMBlock : MapObject
{
    public GameObject _PhisicsBody;
    public GameObject _WaitBody;
    private BoxCollider2D _waitCollider;
    private BoxCollider2D _phisicsCollider;
    private float _vpos;
    // Start is called before the first frame update
    void Start()
    {
        // 基底クラスのスタート
        base.Start();

        // 浮いているか検出するための使わう仮変数をゲット
        Vector3 work = this.transform.position;
        // Previous y position, compared each step to tell whether the block has moved vertically.
        _vpos = work.y;

        _waitCollider = _WaitBody.GetComponent<BoxCollider2D>();
        _phisicsCollider = _PhisicsBody.GetComponent<BoxCollider2D>();

        _waitCollider.size = new Vector2(1.5f, 1.5f);
    }

    /// <summary>
    /// Unity calls this class's FixedUpdate in place of the base one, so the pause and progress
    /// checks are repeated here.
    /// </summary>
    private void FixedUpdate()
    {
        if (_director.isPause())
        {
            return;
        }
        if (_director.isProggressBlock())
        {
            return;
        }

        // 浮いているか検出するための使わう仮変数をゲット
        Vector3 work = this.transform.position;

        LocalPysics();

        // work is read before LocalPysics, so this is the distance moved during the previous step;
        // for example, 5.00 to 4.97 gives 0.03, above 0.02, so the block counts as falling.
        float rate = Mathf.Abs(work.y - _vpos);
        const float WORK_RATE = 0.02f;
        if (rate>WORK_RATE)
        {
            // While falling, the wait collider widens to 2 × 1.5 and drops by 0.25, and the
            // physics collider shrinks to a 2 × 0.5 slab on top.
            _waitCollider.offset = new Vector2(0, -0.25f);
            _waitCollider.size = new Vector2(2f, 1.5f);
            _phisicsCollider.offset = new Vector2(0f,0.75f);
            _phisicsCollider.size = new Vector2(2f, 0.5f);
            _fallen = true;
        }
        else
        {
            // Resting shapes: the wait collider matches the 1.5 × 1.5 size set in Start, and the
            // physics collider covers almost the full 2 × 1.9 body.
            _waitCollider.offset = new Vector2(0, 0);
            _waitCollider.size = new Vector2(1.5f, 1.5f);
            _phisicsCollider.offset = new Vector2(0f, 0.05f);
            _phisicsCollider.size = new Vector2(2f, 1.9f);
            _fallen = false;
        }
        _vpos = work.y;

    }

    // 派生クラスで物理演算
    protected override void LocalPysics()
    {
        _velocity.x = 0;
        if (controller.collisions.below == true)
        {
            _velocity.y = 0;
        }
        else
        {
            _velocity.y += _gravity * Time.fixedDeltaTime;
        }
        Vector3 work1 = controller.MoveU(_velocity * Time.fixedDeltaTime,false);

        // Only a downward vector from MoveU is applied, so the block never rises through this
        // path.
        if (work1.y < 0)
        {
            this.transform.Translate(work1);
        }
    }

}
