using UnityEngine;

/// <summary>
/// A harpy feather flying along an angle: (sin a, cos a), 0 up, 90 right. With _refrect it
/// bounces once off the ground on _wallMask; otherwise the ground ends it.
/// </summary>
public class EnemyBulletFeather : EnemyBullet
{
    public bool _refrect = false;

    Vector2 _velocity;

    private void FixedUpdate()
    {
        if (CommonHeadProc())
        {
            return;
        }
        RaycastHit2D hit = MoveStep(_velocity);
        if (hit)
        {
            if (!_refrect)
            {
                Break();
                return;
            }
            _refrect = false;
            Aim(Vector2.Reflect(_velocity, hit.normal));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    public void SetAngle(float z_angle)
    {
        float rad = z_angle * Mathf.Deg2Rad;
        Aim(new Vector2(Mathf.Sin(rad), Mathf.Cos(rad)) * _speed);
    }

    // Points the feather along its flight, whichever way setDirection mirrored the sprite.
    void Aim(Vector2 z_velocity)
    {
        _velocity = z_velocity;
        float rot = Mathf.Atan2(z_velocity.y, z_velocity.x) * Mathf.Rad2Deg;
        if (transform.localScale.x < 0)
        {
            rot += 180.0f;
        }
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, rot);
    }
}
