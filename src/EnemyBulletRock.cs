/*
 * A thrown rock projectile: after spawning, SetStartPosition sets its position, facing and launch
 * velocity, then each physics step moves it by that velocity, adds gravity and spins its child
 * sprite. Steps are skipped while paused or while the director blocks progress. The rock is
 * removed silently if its parent's damage check fails; leaving the play area instead spawns a
 * debris object, plays sounds and destroys it after a short delay. Trigger contacts with a
 * Wall-tagged BatServant call its DestroyTriger.
 */
using UnityEngine;

public class EnemyBulletRock : EnemyBullet
{
    Vector2 _powerVec;
    float _gravity;
    GameObject _spriteBase;

    private void Awake()
    {
        getDirector();
        _powerVec = new Vector2();
        // Velocity change per step, i.e. 40 units/s²; with a 0.02 s step, y speed drops by 0.8
        // each step.
        _gravity = -(2.0f * 20.0f * Time.fixedDeltaTime);
        _spriteBase = transform.GetChild(0).gameObject;
    }

    void Start()
    {
    }

    private void FixedUpdate()
    {
        if (isPause())
        {
            return;
        }

        if (_director.isProggressBlock())
        {
            return;
        }

        if (_end)
        {
            _destroyTime -= Time.fixedDeltaTime;
            if (_destroyTime < 0.0f)
            {
                Destroy(gameObject);
            }
            return;
        }
        // Removed at once, with no debris or sound.
        if ( _parent !=null && (_parent.GetComponent<EnemyActionE01>().isPlayerDamageValid() == false) )
        {
            Destroy(gameObject);
            return;
        }

        MainProc();
    }

    void MainProc()
    {
        MoveProc();

        Vector3 pos = transform.position;
        // Play-area box: x in [-15, 15], y in [-3, 24].
        if (pos.x < -15.0f || pos.x > 15.0f || pos.y < -3.0f || pos.y > 24.0f)
        {
            _end = true;
            _destroyTime = 0.1f;
            //落石の残り（壊れたような表現に）
            GameObject ds_rock = GameObject.Instantiate(_director.GetEnemyObject(11));
            Vector3 t_pos = ds_rock.transform.position;
            t_pos = pos;
            // Debris appears one unit above the exit point.
            t_pos.y += 1.0f;
            ds_rock.transform.position = t_pos;
            //爆発音
            SoundManager.Instance.PlaySe("hit01");
            SoundManager.Instance.PlaySe("break00");
        }
    }

    public void SetStartPosition(float z_dir,float z_x,float z_y,float z_power, float z_angle, bool z_gravityOn)
    {
        _direction = z_dir;
        _powerVec.x = z_power;
        _powerVec.y = 0.0f;
        // Rotates (power, 0) counterclockwise by the angle in degrees; power 10 at 90 gives (0,
        // 10), straight up.
        _powerVec = Quaternion.Euler(0.0f, 0.0f, z_angle) * _powerVec;
        Vector3 tpos = transform.position;
        tpos.x = z_x;
        tpos.y = z_y;
        transform.position = tpos;
        Vector3 scale = transform.localScale;
        // The direction becomes the x scale, so -1 mirrors the sprite.
        scale.x = _direction;
        transform.localScale = scale;
        if (!z_gravityOn)
        {
            _gravity = 0.0f;
        }
    }

    public void MoveProc()
    {
        Vector3 pos = transform.position;
        pos.x += _powerVec.x * Time.fixedDeltaTime;
        pos.y += _powerVec.y * Time.fixedDeltaTime;
        transform.position = pos;
        // Gravity is applied after moving, so it first affects the next step.
        _powerVec.y += _gravity;
        _spriteBase.transform.Rotate(new Vector3(0.0f, 0.0f, -5.0f));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        string tag = collision.tag;
        Debug.Log("Hit Rock To " + tag + " " + collision.gameObject.name);

        //壁
        if (tag == "Wall")
        {
            BatServant e = collision.GetComponent<BatServant>();
            if (e != null)
            {
                e.DestroyTriger(1);
                // The sound plays only for breakable targets.
                if (e.isUnbreakable() == false)
                {
                    SoundManager.Instance.PlaySe("se0033");
                }
            }
        }
    }
}
