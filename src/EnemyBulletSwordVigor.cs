using UnityEngine;

/// <summary>
/// 剣気: the sword wave a boss throws on its death. It flies along the facing and, when it leaves
/// the play area, tells the boss (if any) through SwordEnd.
/// </summary>
public class EnemyBulletSwordVigor : EnemyBullet
{
    public new EnemyActionB05 _parent;

    private void FixedUpdate()
    {
        if (isPause())
        {
            return;
        }
        Vector3 pos = transform.position;
        pos.x += _direction * _speed * Time.fixedDeltaTime;
        transform.position = pos;
        if (pos.x < -15.0f || pos.x > 15.0f)
        {
            if (_parent != null)
            {
                _parent.SwordEnd();
            }
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    public void SetPosition(float z_dir, float z_x, float z_y)
    {
        setDirection(z_dir);
        SetPosition(z_x, z_y);
    }
}
