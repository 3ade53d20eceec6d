using UnityEngine;

/// <summary>
/// One particle of a dragon's breath, flying along an angle: (sin a, cos a), 0 up, 90 right.
/// The streams spawn many short-lived particles each step; single shots live longer.
/// </summary>
public class EnemyBulletBreath : EnemyBullet
{
    Vector2 _velocity;

    private void Awake()
    {
        getDirector();
        _lifeTime = 0.5f;
        _AttackAtribute = 2;
    }

    private void FixedUpdate()
    {
        if (CommonHeadProc())
        {
            return;
        }
        if (MoveStep(_velocity))
        {
            Break();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    public void SetAngle(float z_angle, float z_speed)
    {
        _speed = z_speed;
        float rad = z_angle * Mathf.Deg2Rad;
        _velocity = new Vector2(Mathf.Sin(rad), Mathf.Cos(rad)) * _speed;
    }

    /// <summary>
    /// 0 fire stream, 1 single ice shot, 2 single fire shot, 3 ice stream.
    /// </summary>
    public void BreathType(int z_type)
    {
        _AttackAtribute = (z_type == 1 || z_type == 3) ? 3 : 2;
        if (z_type == 1 || z_type == 2)
        {
            _lifeTime = 3.0f;
        }
    }

    /// <summary>
    /// In the end credits the breath only decorates: nothing stops it.
    /// </summary>
    public void EndCredits()
    {
        _Penetrate = true;
    }
}
