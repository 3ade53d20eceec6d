using UnityEngine;

/// <summary>
/// A quake wave that runs along the ground as a chain: each piece stands for _standTime and, after
/// _interval, raises the next one _pitch further along the facing, up to _maxCount pieces.
/// </summary>
public class EnemyGanmaWave : EnemyBullet
{
    public float _standTime = 0.4f;
    public float _interval = 0.1f;
    public float _pitch = 1.5f;
    public int _maxCount = 8;

    int _count;
    float _timer;
    bool _next;

    private void FixedUpdate()
    {
        if (CommonHeadProc())
        {
            return;
        }
        _timer += Time.fixedDeltaTime;
        if (!_next && _timer >= _interval && _count + 1 < _maxCount)
        {
            _next = true;
            Vector3 pos = transform.position;
            EnemyGanmaWave wave = Instantiate(gameObject).GetComponent<EnemyGanmaWave>();
            wave._director = _director;
            wave.SetPosition(_direction, pos.x + _direction * _pitch, pos.y, _count + 1);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    /// <summary>
    /// z_count is the piece's place in the chain, 0 for the first.
    /// </summary>
    public void SetPosition(float z_dir, float z_x, float z_y, int z_count)
    {
        setDirection(z_dir);
        SetPosition(z_x, z_y);
        _count = z_count;
        _timer = 0.0f;
        _next = false;
        _lifeTime = _standTime;
    }
}
