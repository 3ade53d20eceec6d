using UnityEngine;

/// <summary>
/// A snake sent along the facing at _speed: mode 0 goes straight, mode 1 winds up and down.
/// Shields hit it with Damage(100).
/// </summary>
public class EnemyBulletSnake : EnemyBullet
{
    int _mode;
    float _time;

    private void FixedUpdate()
    {
        if (CommonHeadProc())
        {
            return;
        }
        _time += Time.fixedDeltaTime;
        float vy = 0.0f;
        if (_mode == 1)
        {
            // One wave per second, 0.5 units each side.
            vy = Mathf.Cos(_time * Mathf.PI * 2.0f) * Mathf.PI;
        }
        if (MoveStep(new Vector2(_direction * _speed, vy)))
        {
            Break();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    public void SetSnakeMode(int z_mode)
    {
        _mode = z_mode;
    }
}
