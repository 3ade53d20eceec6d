using UnityEngine;

/// <summary>
/// A stone shot along the facing that falls under gravity and bounces off _wallMask, breaking on
/// the bounce after the last one allowed by SetBoundCount.
/// </summary>
public class EnemyBulletStone : EnemyBullet
{
    Vector2 _velocity;
    bool _shot;
    int _boundCount;

    private void FixedUpdate()
    {
        if (CommonHeadProc())
        {
            return;
        }
        if (!_shot)
        {
            _shot = true;
            _velocity = new Vector2(_direction * _speed, 0.0f);
        }
        // Same fall rate as the thrown rock, 40 per second squared.
        _velocity.y -= 40.0f * Time.fixedDeltaTime;
        RaycastHit2D hit = MoveStep(_velocity);
        if (hit)
        {
            if (_boundCount <= 0)
            {
                Break();
                return;
            }
            _boundCount--;
            _velocity = Vector2.Reflect(_velocity, hit.normal);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    public void SetBoundCount(int z_count)
    {
        _boundCount = z_count;
    }
}
