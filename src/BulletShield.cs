/*
 * Shield trigger that reacts to what it touches: a wall-tagged collider with BatServant may be
 * destroyed by the shield's element, with a sound when that succeeds, and a wall-tagged player
 * body takes 2 damage. Any snake enemy bullet takes 100 damage whatever its tag.
 */
using UnityEngine;

public class BulletShield : MonoBehaviour
{
    public bool _PlayerHit = true;
    public bool _BulletCancel = true;
    public int _ShieldElement = 1;  //1:FIRE 2:ICE


    //SE
    public void emitSE()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0033");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Wall" )
        {
            //壁と接触・・・Iceのみ破壊
            BatServant _wall = collision.GetComponent<BatServant>();
            if (_wall)
            {
                if (_wall.DestroyTriger(_ShieldElement) == true)
                {
                    emitSE();
                }
            }

            PlayerZ_WallBody _player = collision.GetComponent<PlayerZ_WallBody>();
            if (_player)
            {
                _player.Damage(2);
            }
        }

        EnemyBulletSnake _enemy = collision.GetComponent<EnemyBulletSnake>();
        if (_enemy)
        {
            _enemy.Damage(100);
        }
    }




}
