/*
 * A stationary enemy that fires bullets in its facing direction on a timer. Each step runs the
 * base head step first, except in the tutorial while the director's trigger flag is set. Then
 * comes a two-state loop. State 0 waits for the attack timer, starts the attack animation and sets
 * _animeRange to _attackTimeRange. State 1 spawns one bullet the first time _attackTriger is seen,
 * and returns to wait when _animeRange runs out. The loop advances only while grounded or with
 * _fallAttack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyActionE03 : EnemyActionE01
{
    [HeaderAttribute ("=射撃用パラメータ=")]

    public float _BulletSpeed = 16.0f;
    public float _AttackInterval = 2.0f;

    public float _attackTimeRange = 0.5f;

    public bool _fallAttack = false;

    GameObject _bulletObj;

    float _localAttackTimer = 0.0f;
    float _localActionTimer = 0.0f;

    int _localState = 0;

    bool _fire = false;

    int _frameCount = 0;

    static int _localIDcounter = 0;
    int _localID = 0;

    private void Start()
    {
        _localID = _localIDcounter;
        _localIDcounter++;
        base.Start();

        _bulletObj = _director.GetEnemyObject(1);
    }

    private void FixedUpdate()
    {

        if (_director.isTutorial() && _director._tutrialTriger00)
        {
        }
        else
        {
            if(CommonHeadProc00("walk"))return;
        }

        _isGround = controller.collisions.below;

        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }

        if (controller.collisions.below || _fallAttack)
        {

            TimerProc();

            switch (_localState)
            {
                //-------------
                case 0:
                    // In the tutorial, firing waits until the director's trigger flag is set;
                    // finishing an attack clears it again.
                    if (_director.isTutorial() && !_director._tutrialTriger00) break;
                    {
                        _frameCount++;

                        if (_localAttackTimer <= 0)
                        {
                            // The interval restarts as the attack begins. With _AttackInterval 2
                            // and _attackTimeRange 0.5, a new attack starts every 2 s of grounded
                            // time.
                            _localAttackTimer = _AttackInterval;
                            animeSet("attack");


                            _fire = false;
                            _animeRange = _attackTimeRange;

                            _localState++;
                        }
                    }
                    break;
                //-------------
                case 1:
                    if (_attackTriger)
                    {
                        if (!_fire)
                        {
                            _fire = true;

                            Vector3 wPos = transform.position;
                            GameObject wBullet = (GameObject)Instantiate(_bulletObj);

                            EnemyBullet wCompo = wBullet.GetComponent<EnemyBullet>();
                            wCompo.setDirection(_direction);
                            // The bullet starts one unit above the enemy's position and travels in
                            // _direction.
                            wCompo.SetPosition(wPos.x, wPos.y + 1f);
                            wCompo._speed = _BulletSpeed;

                            if (_attackSE.Length > 0)
                            {
                                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(_attackSE);
                            }
                        }
                    }

                    if (_animeRange <= 0)
                    {
                        _attackTriger = false;

                        animeSet("wait");
                        _localState = 0;
                        _director._tutrialTriger00 = false;
                        _frameCount = 0;
                    }
                    break;
                default:
                    break;
            }
        }


        // Horizontal speed is always 0, so the enemy only falls.
        LocalPysics(0, velocity.y);
        FallenDeath();
    }


    /// <summary>
    /// Both timers count down and clamp at zero, unlike the base class timers, which settle
    /// slightly negative.
    /// </summary>
    private void TimerProc() {

        float wTime = Time.fixedDeltaTime;

        _localAttackTimer -= wTime;
        if (_localAttackTimer < 0) _localAttackTimer = 0.0f;

        _localActionTimer -= wTime;
        if (_localActionTimer < 0) _localActionTimer = 0.0f;
    }


}
