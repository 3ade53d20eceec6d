/*
 * Handles contacts for the player's rush attack hitbox. Setup must run first: it stores the owner
 * Player, takes an attack ID from it and records the horizontal and vertical directions. Each
 * trigger contact is handled until one sets _hitObj, which stops all further handling.
 * Enemy-tagged colliders go through a fixed order of component checks, Soft blocks are broken
 * through blockBaster, and Hard blocks simply stop the rush. blockBaster clears every soft tile in
 * a box ahead of the rush and spawns an effect object at each cleared cell.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ZashaRushCollision : MonoBehaviour
{
    /// <summary>
    /// Set by the first contact that stops the rush. Only Setup clears it again.
    /// </summary>
    public bool _hitObj = false;

    int _uqID = -1;
    float _vDirection=0.0f;
    float _direction;
    Player _parent;
    int _hitCount = 0;
    public void Setup(Player z_pare, float z_dir,float z_dirV)
    {
        _hitObj = false;
        _parent = z_pare;

        // Reads the owner's current attack ID, then calls incAttackID. Every Damage call below
        // passes this ID.
        _uqID = _parent.GetAttackID();
        _parent.incAttackID();

        _direction = z_dir;
        _vDirection = z_dirV;
    }
    private void OnTriggerEnter2D(Collider2D z_collision)
    {
        if (_hitObj)
        {
            return;
        }

        if (z_collision.tag == "Enemy")
        {
            var enemy = z_collision.GetComponent<EnemyActionE01>();
            var bullet = z_collision.GetComponent<EnemyBullet>();
            var shield = z_collision.GetComponent<BulletShield>();
            var mapObject = z_collision.GetComponent<MapObject>();
            var head = z_collision.GetComponent<EnemyHead>();

            var eg = z_collision.GetComponent<EdgeColiderFromLaser>();

            var egb = z_collision.GetComponent<EnemyNormalWeapon>();

            if ( head)
            {
                // A head that refuses damage still plays the hit sound, but _hitObj stays false,
                // so later contacts are still handled.
                if( head.Damage(0,_uqID) == false)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                    return;
                }
            }
            if (eg)
            {
                return;
            
            }

            // A shield always stops the rush, and the shield plays its own sound effect instead of
            // the hit sound.
            if ( shield )
            {
                shield.emitSE();
                _hitObj = true;
                return;
            }
            else if (enemy)
            {
                if (enemy.Damage(0,_uqID) == false)
                {
                    return;
                }
                Debug.Log("enemy hit " + enemy._enName);

                // When isStunSound is true, the hit sound plays and the rush stops here, before
                // any bullet checks.
                if (enemy.isStunSound())
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                    _hitObj = true;
                    return;
                }
            }
            if (bullet)
            {
                if (bullet.Damage(0,_uqID) == false)
                {
                    return;
                }
            }
            // Map objects and normal-weapon colliders end handling without a sound and without
            // stopping the rush.
            if (mapObject)
            {
                return;
            }
            if (egb)
            {
                return;
            }
            // Reached after a successful Damage on a head, enemy or bullet, or for an Enemy-tagged
            // collider with none of the checked components.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
            _hitObj = true;
            return;
        }

        if (z_collision.name == "Soft")
        {
            // A Soft contact stops the rush whether or not any tile broke. The sound tells the two
            // cases apart.
            if (blockBaster() == true)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00");
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
            }
            _hitObj = true;
            return;
        }

        if (z_collision.name == "Hard")
        {



            // Hard blocks stop the rush at any height, but the hit sound only plays below y=25.
            if (transform.position.y < 25.0f)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
            }
            _hitObj = true;
            return;
        }

    }

    /// <summary>
    /// Only a positive _vDirection selects the upward box; zero or negative uses the horizontal
    /// offset. The variable named height is the half-width of the box, while the vertical
    /// half-extent is always 0.55. For example, with _direction=1 at (10.2, 5.0): cx=11.8 and
    /// cy=6.0, so x covers 11..12 and y covers 6..5, up to four cells. Moving up from the same
    /// point: cx=10.2 and cy=7.6, so x covers 9..10 and y covers 8..7.
    /// </summary>
    protected bool blockBaster()
    {
        Tilemap tilemap = _parent._softTile;

        float height = 0.55f;

        float xx = 0.0f;
        float yy = 0.0f;
        if (_vDirection>0)
        {
            height = 0.75f;
            yy = 2.6f;
        }
        else
        {
            xx = _direction * 1.6f;
            yy = 1.0f;
        }


        var cx = transform.position.x + xx;
        var cy = transform.position.y + yy;

        var left = cx - height;
        var up = cy + 0.55f;

        var right = cx + height;
        var down = cy - 0.55f;

        var ix = (int)Mathf.Floor(left);
        var iy = (int)Mathf.Floor(up);

        var ax = (int)Mathf.Floor(right);
        var ay = (int)Mathf.Floor(down);
        var isBreak = false;
        // Columns are scanned left to right and rows top to bottom. Each occupied cell is emptied
        // and gets a new copy of GetExObject(0) placed at the cell's integer coordinates.
        for (var x = ix; x <= ax; x++)
        {
            for (var y = iy; y >= ay; y--)
            {
                var key = new Vector3Int(x, y, 0);
                if (tilemap.GetTile(key))
                {
                    tilemap.SetTile(key, null);
                    GameObject puObject = (GameObject)Instantiate(_parent.GetGameDirector().GetExObject(0));
                    var ppp = puObject.transform.position;
                    ppp.x = x;
                    ppp.y = y;
                    puObject.transform.position = ppp;
                    isBreak = true;
                }
            }

        }

        // Returns true if at least one tile was removed.
        return isBreak;

    }
}
