/*
 * Runs a mine enemy that fires a bouncing bullet on a cycle while something stands on it or
 * _fallAttack is set. Each fixed step the shared head processing may end the step, except in a
 * tutorial with _tutrialTriger00 set. Then a three-stage state machine starts the attack
 * animation, plays the sound, and spawns the bullet when the attack trigger is set; physics and
 * fall death run last.
 */
using UnityEngine;
using DG.Tweening;

//　機雷

public class EnemyActionE09 : EnemyActionE01
{
    [Header("=射撃用パラメータ=")]
    public float _BulletSpeed = 16f;
    public float _AttackInterval = 2f;
    public int _bulletBoundCount = 10;
    public bool _fallAttack;

    private GameObject _bulletObj;
    private float _localAttackTimer;
    private float _localActionTimer;
    private int _localState;

    private bool _fire = false;


    // 開始初期化
    private void Start()
    {
        // 親の初期化
        base.Start();
        // ローカルの初期化処理
        // コンポーネントの取得

        _bulletObj = _director.GetEnemyObject(15);
    }

    // 更新（固定フレームレートのみに対応した形）
    void FixedUpdate()
    {
        if(_director.isTutorial()) {
            if(_director._tutrialTriger00) {
                // チュートリアルの演出の場合共通処理をスルーしてアタック
            }else{
                // 共通処理（参照元で行われている）
                if(CommonHeadProc00("wait")){
                    return;
                }
            }
        }else{
            // 共通処理（参照元で行われている）
            if(CommonHeadProc00("wait")){
                return;
            }
        }

        // 乗ることで発動する仕組みにする
        _isGround = controller.collisions.below;

        // Contact above or below clears vertical speed before LocalPysics runs.
        if( (controller.collisions.above) || (controller.collisions.below)) {
            velocity.y = 0f;
        }

        // 乗られることで発動、自分から足場を殺すことは不可能なので問題なし（乗られたら発動する）
        if(controller.collisions.below ||
           _fallAttack) {
            //　タイマー処理
            TimerProc();

            // Timers only tick here, so the cooldown pauses while airborne. The attack timer
            // starts at 0, so the first contact fires at once; after that a new shot can start
            // _AttackInterval (2 s by default) after the previous one began.
            switch(_localState) {
                // 射撃（次発まで）処理
                case 0:
                // 次弾装填時間の存在が不要な可能性、プレイヤーと足場を共有していた場合、アニメ終了とともに弾が出るか出ないかの自由性が出せる
                if(_localAttackTimer <= 0f) {
                    _localAttackTimer = _AttackInterval;
                    animeSet("attack","");
                    _animeRange = 1.5f;
                    _fire = false;
                    _localState++;
                }
                break;

                case 1:
                // 射撃アニメ余韻処理
                if(_animeRange <= 0.6f) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(_attackSE,0);
                    _localState++;
                }
                break;

                case 2:
                // 射撃アニメ余韻処理
                if(_attackTriger) {
                    // _fire limits each cycle to one bullet even while the trigger stays set; it
                    // spawns 1 unit in front and 0.6 up.
                    if(!_fire) {
                        _fire = true;
                        Vector3 l_pos = transform.position;
                        var bullet = Instantiate(_bulletObj).GetComponent<EnemyBulletStone>();
                        bullet.setDirection(_direction);
                        bullet.SetPosition(l_pos.x + ((float)_direction * 1f) , l_pos.y + 0.6f);
                        bullet._speed = _BulletSpeed;
                        bullet.RegistParent(this.gameObject);
                        bullet.SetBoundCount(_bulletBoundCount);
                    }
                }
                // Ending the cycle clears the trigger and the tutorial flag, so a tutorial-forced
                // shot happens once.
                if(_animeRange <= 0f) {
                    _attackTriger = false;
                    animeSet("wait","");
                    _localState = 0;
                    _director._tutrialTriger00 = false;
                }
                break;
            }
        }

        LocalPysics(0f, velocity.y , false);

        FallenDeath();
    }

    // ローカル用タイマー処理
    private void TimerProc()
    {
        _localAttackTimer -= Time.fixedDeltaTime;
        if(_localAttackTimer < 0f) {
            _localAttackTimer = 0f;
        }
        _localActionTimer -= Time.fixedDeltaTime;
        if(_localActionTimer < 0f) {
            _localActionTimer = 0f;
        }
    }

}
