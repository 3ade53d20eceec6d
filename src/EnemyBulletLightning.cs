using UnityEngine;
using DigitalRuby.LightningBolt;

/// <summary>
/// A lightning bolt from a dragon's mouth, drawn by LightningBoltScript with its edge collider
/// (EdgeColiderFromLightning) on the same object. StartPositionSet grows the bolt toward the
/// target for 1 s and then strikes for 1 s; StartPositionSetSingle waits hidden for
/// SingleTriger and strikes for 0.3 s. It is not stopped or shot down.
/// </summary>
public class EnemyBulletLightning : EnemyBullet
{
    LightningBoltScript _bolt;
    EdgeCollider2D _edge;
    Vector3 _start;
    Vector3 _target;
    float _growTime;
    float _strikeTime;
    bool _single;
    bool _strike;
    float _timer;

    private void Awake()
    {
        getDirector();
        _Penetrate = true;
        _bolt = GetComponent<LightningBoltScript>();
        _edge = GetComponent<EdgeCollider2D>();
    }

    private void FixedUpdate()
    {
        if (isPause())
        {
            return;
        }
        _timer += Time.fixedDeltaTime;
        if (!_strike)
        {
            if (_single)
            {
                return;
            }
            SetBolt(Mathf.Clamp01(_timer / _growTime));
            if (_timer >= _growTime)
            {
                Strike(1.0f);
            }
            return;
        }
        // Re-laid every step so the bolt flickers while it strikes.
        _bolt.Trigger();
        if (_timer >= _strikeTime)
        {
            Destroy(gameObject);
        }
    }

    // Walls are left to EdgeColiderFromLightning, which sends them the lightning death type.
    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    public void StartPositionSet(float z_x, float z_y, float z_tx, float z_ty)
    {
        Setup(z_x, z_y, z_tx, z_ty, false);
        _growTime = 1.0f;
    }

    public void StartPositionSetSingle(float z_x, float z_y, float z_tx, float z_ty)
    {
        Setup(z_x, z_y, z_tx, z_ty, true);
    }

    public void SingleTriger()
    {
        Strike(0.3f);
    }

    void Setup(float z_x, float z_y, float z_tx, float z_ty, bool z_single)
    {
        _start = new Vector3(z_x, z_y, 0.0f);
        _target = new Vector3(z_tx, z_ty, 0.0f);
        _single = z_single;
        _strike = false;
        _timer = 0.0f;
        SetBolt(0.0f);
        // Harmless until it strikes.
        if (_edge)
        {
            _edge.enabled = false;
        }
    }

    void SetBolt(float z_rate)
    {
        _bolt.StartPosition = _start;
        _bolt.EndPosition = _start + (_target - _start) * z_rate;
    }

    void Strike(float z_time)
    {
        _strike = true;
        _timer = 0.0f;
        _strikeTime = z_time;
        SetBolt(1.0f);
        _bolt.Trigger();
        if (_edge)
        {
            _edge.enabled = true;
        }
    }
}
