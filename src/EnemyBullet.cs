using UnityEngine;

/// <summary>
/// Base of the enemies' shots. Used as is, it flies straight along _direction at _speed until it
/// leaves the play area or its life runs out. Player contact is handled by the player through the
/// "Enemy" tag; this side handles bat walls, the partner's wall body and being shot down.
/// </summary>
public class EnemyBullet : MonoBehaviour
{
    public float _speed = 8.0f;

    // 貫通: not stopped by walls and cannot be shot down.
    public bool _Penetrate = false;

    // Death type handed to a bat wall (BatServant.DestroyTriger) and damage to the partner's wall
    // body; 2 fire, 3 ice, 4 lightning.
    public int _AttackAtribute = 1;

    // Ground the shot stops at, or bounces off for the bouncing kinds; 0 flies through everything.
    public LayerMask _wallMask;

    public GameDirector _director;

    protected GameObject _parent;
    protected float _direction = 1.0f;
    protected bool _end;
    protected float _destroyTime;
    protected float _lifeTime = 10.0f;

    private void Awake()
    {
        getDirector();
    }

    private void FixedUpdate()
    {
        if (CommonHeadProc())
        {
            return;
        }
        if (MoveStep(new Vector2(_direction * _speed, 0.0f)))
        {
            Break();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HitWall(collision);
    }

    protected void getDirector()
    {
        GameObject obj = GameObject.Find("Director");
        if (obj)
        {
            _director = obj.GetComponent<GameDirector>();
        }
    }

    /// <summary>
    /// Without a game director (the end credits) nothing pauses.
    /// </summary>
    protected bool isPause()
    {
        return _director != null && _director.isPause();
    }

    /// <summary>
    /// Shared step head: true when the shot must not move this step (pause, progress block, the
    /// wait after breaking, or removal once its life or the play area is left).
    /// </summary>
    protected bool CommonHeadProc()
    {
        if (isPause() || (_director != null && _director.isProggressBlock()))
        {
            return true;
        }
        if (_end)
        {
            _destroyTime -= Time.fixedDeltaTime;
            if (_destroyTime < 0.0f)
            {
                Destroy(gameObject);
            }
            return true;
        }
        _lifeTime -= Time.fixedDeltaTime;
        Vector3 pos = transform.position;
        // The thrown rock's play area, down to the rooms' lowest row (ground waves run at y -4.4).
        if (_lifeTime < 0.0f || pos.x < -15.0f || pos.x > 15.0f || pos.y < -5.0f || pos.y > 24.0f)
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves by z_vel for one step and returns the wall on _wallMask met on the way; the shot then
    /// rests just off the wall.
    /// </summary>
    protected RaycastHit2D MoveStep(Vector2 z_vel)
    {
        Vector2 step = z_vel * Time.fixedDeltaTime;
        Vector2 pos = transform.position;
        RaycastHit2D hit = new RaycastHit2D();
        if (_wallMask != 0 && !_Penetrate && step != Vector2.zero)
        {
            hit = Physics2D.Raycast(pos, step.normalized, step.magnitude, _wallMask);
        }
        pos = hit ? hit.point + hit.normal * 0.01f : pos + step;
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        return hit;
    }

    /// <summary>
    /// Ends the shot: its collider goes off at once and the object is removed shortly after.
    /// </summary>
    protected void Break()
    {
        _end = true;
        _destroyTime = 0.05f;
        Collider2D col = GetComponent<Collider2D>();
        if (col)
        {
            col.enabled = false;
        }
    }

    protected void HitWall(Collider2D z_collision)
    {
        if (_end || z_collision.tag != "Wall")
        {
            return;
        }
        BatServant bat = z_collision.GetComponent<BatServant>();
        PlayerZ_WallBody body = z_collision.GetComponent<PlayerZ_WallBody>();
        if (bat)
        {
            if (bat.DestroyTriger(_AttackAtribute))
            {
                SoundManager.Instance.PlaySe("se0033");
            }
        }
        else if (body)
        {
            body.PlayCounterSE();
            body.Damage(_AttackAtribute);
        }
        else
        {
            return;
        }
        if (!_Penetrate)
        {
            Break();
        }
    }

    public void RegistParent(GameObject z_obj)
    {
        _parent = z_obj;
    }

    /// <summary>
    /// z_dir is 1 or -1; the sprite is mirrored to match.
    /// </summary>
    public void setDirection(float z_dir)
    {
        _direction = z_dir;
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * ((z_dir < 0) ? -1.0f : 1.0f);
        transform.localScale = scale;
    }

    public void SetPosition(float z_x, float z_y)
    {
        transform.position = new Vector3(z_x, z_y, transform.position.z);
    }

    public void setLifeTime(float z_time)
    {
        _lifeTime = z_time;
    }

    /// <summary>
    /// Hit by the player's attack; true when the shot is destroyed by it. z_type follows
    /// EnemyActionE01.Damage but every type breaks a shot.
    /// </summary>
    public virtual bool Damage(int z_type, int z_attackID = -1)
    {
        if (_end || _Penetrate)
        {
            return false;
        }
        Break();
        return true;
    }
}
