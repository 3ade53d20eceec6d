/*
 * A short-lived hit probe built on AttackSeed. It destroys itself once its accumulated _time
 * reaches one physics step. Touching an Enemy-tagged collider runs a fixed order of component
 * checks that pass _uqID to the Damage calls, and a counted hit plays the hit sound once. Touching
 * a collider named Soft calls the inherited blockBaster and plays the break sound only if it
 * reports success.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ZashaAttack : AttackSeed
{
    public int _uqID = -1;
    /// <summary>
    /// Once set, later Enemy-tagged contacts skip the whole enemy branch, so this probe counts at
    /// most one enemy hit.
    /// </summary>
    bool _enemyHit = false;

    private void Awake()
    {
    }

    private void FixedUpdate()
    {

        // The check runs before the increment, so removal happens on the step after _time has
        // reached fixedDeltaTime.
        if ( _time >= Time.fixedDeltaTime)
        {
            Destroy(this.gameObject);
        }
        _time += Time.fixedDeltaTime;
    }



    private void OnTriggerEnter2D(Collider2D z_collision)
    {
        // A probe with no owner set ignores every contact.
        if ( _parent == null)
        {
            return;
        }
        if (z_collision.tag == "Enemy"&&(!_enemyHit))
        { 
            var enemy = z_collision.GetComponent<EnemyActionE01>();
            var bullet = z_collision.GetComponent<EnemyBullet>();
            var shield = z_collision.GetComponent<BulletShield>();
            var mapObject = z_collision.GetComponent<MapObject>();
            var head = z_collision.GetComponent<EnemyHead>();

            var eg = z_collision.GetComponent<EdgeColiderFromLaser>();
            var egb = z_collision.GetComponent<EnemyNormalWeapon>();
            if (head)
            {
                // When Damage returns false, handling stops here and neither the sound nor
                // _enemyHit is set.
                if (head.Damage(0, _uqID) == false)
                {
                    return;
                }
            }
            if (eg)
            {
                return;
            }

            // Shields, laser edges, map objects and normal-weapon colliders end the contact
            // silently and leave _enemyHit false. A head component is still damaged first, because
            // its check comes earlier.
            if (shield)
            {
                return;
            }
            else if (enemy)
            {
                if (enemy.Damage(0, _uqID) == false)
                {
                    return;
                }
                Debug.Log("enemy hit " + enemy._enName);

                // When isStunSound is true, the probe returns before playing its own hit sound and
                // without latching.
                if (enemy.isStunSound())
                {
                    return;
                }
            }
            if (bullet)
            {
                if (bullet.Damage(0, _uqID) == false)
                {
                    return;
                }
            }
            if (mapObject)
            {
                return;
            }
            if (egb)
            {
                return;
            }
            // Only contacts that passed every check above reach this point and latch the hit.
            _enemyHit =true;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
            return;
        }

        if (z_collision.name == "Soft")
        {
            if (!blockBaster())
            {
                return;
            }
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00");
        }
    }

}
