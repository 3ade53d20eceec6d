/*
 * A boss enemy controller ticked from FixedUpdate. While GameDirector._bossEventPlay is set,
 * ReadyEvent plays an intro sequence and blocks everything else. After that, a state machine keyed
 * on _algoMode takes over. Mode 0 faces the player and jumps to _algoModeReturn. Mode 1 roams to
 * hold a horizontal distance band and can branch into a tail strike or a parry. The hundreds
 * blocks (100, 200, 300, 400, 500) each run an attack as setup, then process, then end. timeLine
 * queues ranged attacks in _nextTriger on timers, and timeLineMove launches them only from mode 1.
 * Damage and head hits drive life, the hit flash, the life bar and the death fade.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rewired;
using DG.Tweening;

public class EnemyActionB04 : EnemyActionE01
{
    //メデューサ専用

    [Header("=メデューサ固有パラメータ=")]

    public float _keepRangeNier = 6.5f;         //最近保持距離
    public float _keepRangeFar = 7.5f;          //最遠保持距離

    [Header("=内部接合=")]

    public GameObject _body;                    //頭    
    /// <summary>
    /// Its bullet-found flag triggers the parry. Parry consumes the flag, and mode 0 clears it.
    /// </summary>
    public BulletSencer _sencer;                //飛び道具検知

    public TailControler _tails;                //尻尾メインコントローラー
    public EyeTrailControl _eyes;               //目リボンコントローラー

    /// <summary>
    /// Current state, matching the case labels in FixedUpdate. The attack routines step it with ++
    /// from setup to process to end.
    /// </summary>
    private int _algoMode;                      //アルゴモード
    /// <summary>
    /// Mode that case 0 jumps to. setModeCall stores the caller's mode here, so an attack that ends
    /// by setting mode 0 passes through case 0 and then resumes the caller.
    /// </summary>
    private int _algoModeReturn;                //戻り値

    //タイマーグ系
    private float _algoTime00;                  //アルゴ行動時間00
    private float _algoTime04;                  //アルゴ行動時間04
    private float _algoTime00next;              //アルゴ次行動時間00
    private float _algoTime01next;              //アルゴ次行動時間01
    private float _algoTime02next;              //アルゴ次行動時間02
    private float _algoTime03next;              //アルゴ次行動時間03
    private float _algoTime04next;              //アルゴ次行動時間04
    private float _algoTime05next;              //アルゴ次行動時間05
    private float _algoTime06next;              //アルゴ次行動時間06
    private float _algoTime07next;              //アルゴ次行動時間07
    private float _algoTime08next;              //アルゴ次行動時間08

    private float _localActionTime;             //各行動タイマー
    private float _localActionTimeBase;         //各行動タイマー原初
    private float _localActionCount;            //各行動カウンター
    private float _attack1CoolDown;             //各行動インターバル
    private float _jumpTime;                    //ジャンプタイマー
    private float _jumpTimeMax;                 //ジャンプタイマーMax
    private float _jumpPower;                   //ジャンプ力
    private Vector3 _startPos;                  //スタート座標
    private Vector3 _targetPos;                 //ターゲット座標

    private float _flashTime;                   //フラッシュ時間

    private int _lifeMax = 1;                   //スタートライフ
    private float _LifeGain;                    //ライフゲージ
    private Slider _lifeGage;                   //ライフゲージ参照

    /// <summary>
    /// Facing sign: -1 is left and +1 is right. It multiplies every forward offset and speed in
    /// this class.
    /// </summary>
    private int _workDirection = -1;            //向き

    /// <summary>
    /// Each trigger value is the setup case of its attack in FixedUpdate. The attack also occupies
    /// the next two values.
    /// </summary>
    private int ATTACK_TRIGER_00= 100;          //アタックトリガー0 ソニックブーム
    private int ATTACK_TRIGER_01= 200;          //アタックトリガー1 ダブルソニックブーム（仮）
    private int ATTACK_TRIGER_02= 300;          //アタックトリガー2 近距離アタック
    private int ATTACK_TRIGER_03= 400;          //アタックトリガー3 パリィ
    private int ATTACK_TRIGER_04= 500;          //アタックトリガー4 レーザーアタック

    /// <summary>
    /// Queued attack trigger; -1 means nothing is queued. timeLine fills it and timeLineMove
    /// consumes it.
    /// </summary>
    private int _nextTriger = -1;               //トリガー先読み用

    private int _breathNumberCount;             //ブレス個数通常
    private int _breathNumberCountMax;          //ブレス個数最大

    private float _animeSpeedResv;              //アニメーションスピード予約格納用
    //蛇
    private float _snakeTimer;                  //シャドウスネーク放出タイマー
    private float _snakeTimer2;                 //シャドウスネーク放出タイマー

    //目
    private EyeLaserControl _laser;             //目からレーザー
    private bool _headShot;                     //頭に撃った

    private float _seTimer;                     //SE発音タイマー

    /// <summary>
    /// Toggles between 0 and 1, so the timed ranged attack alternates between the single and the
    /// double shot.
    /// </summary>
    private int _action00count;                 //どっちのアクション00を実行するか
    private float _laserAngle;                  //レーザーの角度
    private float _laserAngleDirection;         //レーザーの回転方向


    public int GetAlgoMode()
    {
        return _algoMode;
    }


	// Use this for initialization
	void Start ()
    {
        // Captures the starting life before base.Start runs. UI_Proc divides by this value when it
        // builds the life ratio.
        _lifeMax = _life;

        // Mode 0 jumps to the value set here, so the first pass lands in roaming mode 1.
        _algoModeReturn = 1;            //デフォでアルゴターンを戻す
        base.Start();

        _state = EN_STATE.ST_WALK;

        // Fallbacks that take the renderer and animator from the separate body object when they
        // are not already assigned.
        if(_sprite == null)
        {
            _sprite = _body.GetComponent<SpriteRenderer>();
        }
        if(_animater == null)
        {
            _animater = _body.GetComponent<Animator>();
        }

        //redyのBGMを潰す
        _director.GetStageObjManager()._orb.GetComponentInChildren<OrbControl>().OrbLock();

        _algoTime00 = 0;
        _algoTime04 = 0;

        // During an intro event the life bar is set up later, in ReadyEvent's final stage, instead
        // of here.
        if (!GameDirector._bossEventPlay)
        {
            UI_SetUp();
        }

        //シーケンス作成
        _algoTime00 = 2.5f;
        _algoTime00next = 3.0f;
        _algoTime04next = 15f;

        // Only mode 0, the NORMAL difficulty, adds the second snake stream from CreateSnake2 in
        // FixedUpdate.
        _DiffMode = 0;

        if (GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL)
        {
            _DiffMode = 2;
        }
    }


    /// <summary>
    /// Recomputed every step in difficulty mode 0 from the current life.
    /// </summary>
    private float _SnakeInterval = 2.0f;

    void FixedUpdate ()
    {
        // ReadyEvent returns true for the whole intro, so no AI, damage display or timers run
        // until it hands over.
        if (ReadyEvent()) return;

        if (isPause()) return;

        // These three run even while the director blocks progress. Head hits, the hit flash and
        // the life bar therefore keep updating.
        HeadShot();
        flashWork();
        UI_Proc();
        

        if (_director.isProggressBlock()) return;

        AnimeUpdateCheck();

        // These countdowns stop once they pass zero, so they settle slightly below 0. The routines
        // test them with <= 0.
        if (_animeRange >= 0) _animeRange -= Time.fixedDeltaTime;
        if (_localActionTime >= 0) _localActionTime -= Time.fixedDeltaTime;


        // Death fade: body and tail alpha drop by 0.01 per fixed step, so a fully opaque sprite
        // clears in about 100 steps. The early return stops all AI after death.
        if (_state == EN_STATE.ST_DEATH)
        {
            if (_sprite)
            {
                Color rgba = _sprite.color;
                if (rgba.a > 0f)
                {
                    rgba.a -= 0.01f;
                }
                if (rgba.a <= 0)
                {
                    rgba.a = 0;
                }
                _sprite.color = rgba;
            }

            int tailMax = _tails.GetTailMax();
            for (int i = 0; i < tailMax; i++)
            {
                GameObject tail = _tails.GetTailBlock(i);
                Color rgba = tail.GetComponent<SpriteRenderer>().color;

                if (rgba.a > 0f)
                {
                    rgba.a -= 0.01f;
                }
                if (rgba.a <= 0)
                {
                    rgba.a = 0;
                }
                tail.GetComponent<SpriteRenderer>().color = rgba;
            }
            return;
        }

        if(_attack1CoolDown > 0f)
        {
            _attack1CoolDown -= Time.fixedDeltaTime;
        }

        if(_snakeTimer >= 0f) { _snakeTimer -= Time.fixedDeltaTime; }
        if(_snakeTimer2 >= 0f) { _snakeTimer2 -= Time.fixedDeltaTime; }

        // The timeline runs before the switch, so an attack queued this step can launch in the
        // same step through timeLineMove.
        timeLine();
        if (_DiffMode == 0)
        {
            // Snake interval grows with remaining life. At life 13 it is 1.0 + 4 × 0.225 = 1.9 s,
            // at life 5 it is 1.225 s, and at life 3 or less it is 1.0 s. The stream speeds up as
            // the boss weakens.
            _SnakeInterval = 1.0f;
            if (_life > 3) { _SnakeInterval += 0.225f; }
            if (_life > 6) { _SnakeInterval += 0.225f; }
            if (_life > 9) { _SnakeInterval += 0.225f; }
            if (_life > 12) { _SnakeInterval += 0.225f; }
            CreateSnake2(_SnakeInterval, 0.5f);
        }

        switch (_algoMode)
        {
            //行動入力受付
            case 0:
                // Clearing the sensor here drops bullets detected during an attack, so they cannot
                // trigger a parry afterwards.
                setWorkDirection();
                _sencer.BulletFindFlagOFF();
                _algoMode = _algoModeReturn;
                break;

            //念のための予備
            case 1:
                // urouro can switch _algoMode to 0 (player behind) or to a close-range attack. The
                // check below lets queued timed attacks launch only if it stayed in 1.
                urouro(); //いちいち間合いをとるのむりっす
                //AI制御
                CreateSnake(2.0f, 0.5f);

                if (_algoMode == 1)
                {
                    timeLineMove();
                }
                break;

          
            case 100:   //--ソニックブームセットアップ
                SonicBoomSetUp();
                break;
            case 101:
                SonicBoomProc();
                break;
            case 102:
                SonicBoomEnd();
                break;

            // The double shot reuses the single shot's setup, which advances 200 to 201.
            case 200:   //--ソニックブーム(ダブル)
                SonicBoomSetUp();
                break;
            case 201:
                DoubleSonicBoomProc();
                break;
            case 202:
                SonicBoomEnd();
                break;

            case 300:   //--尻尾アタックセットアップ
                TailAttackSetUp();
                break;
            case 301:
                TailAttackProc();
                break;
            case 302:
                TailAttackEnd();
                break;

           

            // The parry has no process stage: setup goes to 401, which waits for the tail motion
            // to finish.
            case 400:   //--しっぽパリィ
                TailParrySetUp();
                break;
            case 401:
                TailParryEnd();
                break;




            case 500:   //--目からビームセットアップ
                 EyeLaserSetUp();
                break;
            case 501:
                 EyeLaserProc();
                break;
            case 502:
                 EyeLaserEnd();
                break;
        }
    }

    /// <summary>
    /// Spawns a snake bullet when the shared countdown expires. Clamping first means a caller
    /// asking for a shorter interval, such as 1.2 s during the laser versus 2.0 s while roaming,
    /// applies immediately instead of waiting out a longer remaining count.
    /// </summary>
    private void CreateSnake(float z_popTime,float z_ofsX)
    {
        if (_snakeTimer > z_popTime) _snakeTimer = z_popTime;

        if (_snakeTimer > 0f) return;
        _snakeTimer = z_popTime;
        Vector3 pos = _body.transform.position;

        EnemyBulletSnake bullet = Instantiate(_director.GetEnemyObject(6)).GetComponent<EnemyBulletSnake>();
        bullet.setDirection(_workDirection);
        // Spawned 3 units above the body and z_ofsX ahead in the facing direction.
        bullet.SetPosition(pos.x + (_workDirection * z_ofsX), pos.y + 3.0f);
        bullet._speed = 5.5f;
        bullet.setLifeTime(6.0f);
        bullet.RegistParent(this.gameObject);
        bullet.SetSnakeMode(0);

    }
    /// <summary>
    /// Same spawning as CreateSnake but on its own countdown with snake mode 1, so this stream runs
    /// independently of the roaming and laser snakes.
    /// </summary>
    private void CreateSnake2(float z_popTime, float z_ofsX)
    {
        if (_snakeTimer2 > z_popTime) _snakeTimer2 = z_popTime;

        if (_snakeTimer2 > 0f) return;
        _snakeTimer2 = z_popTime;
        Vector3 pos = _body.transform.position;

        EnemyBulletSnake bullet = Instantiate(_director.GetEnemyObject(6)).GetComponent<EnemyBulletSnake>();
        bullet.setDirection(_workDirection);
        bullet.SetPosition(pos.x + (_workDirection * z_ofsX), pos.y + 3.0f);
        bullet._speed = 5.5f;
        bullet.setLifeTime(6.0f);
        bullet.RegistParent(this.gameObject);
        bullet.SetSnakeMode(1);

    }
    /// <summary>
    /// Advances the two attack timers. Timer 00 queues alternating single and double sonic booms;
    /// timer 04 queues the laser.
    /// </summary>
    private void timeLine()
    {
        _algoTime00 += Time.fixedDeltaTime;
        _algoTime04 += Time.fixedDeltaTime;

        if (_algoTime00 >= _algoTime00next)
        {
            // Timer 00 only queues when nothing is queued or a boom is queued (100 or 200). A
            // pending laser (500) is not replaced. If blocked, the timer keeps running and retries
            // every step.
            if (_nextTriger <= ATTACK_TRIGER_01)//どれかスタックしてなければ追加挙動を禁止
            {
                _algoTime00 = 0f;
                
                // A single shot makes the next boom due in 3 s; a double shot makes it due in 5 s.
                if (_action00count == 0) { _nextTriger = ATTACK_TRIGER_00; _algoTime00next = 3.0f; }
                else { _nextTriger = ATTACK_TRIGER_01; _algoTime00next = 5.0f; }

                _action00count++;
                _action00count %= 2;
            }
        }

        // The laser overrides whatever is queued. After the first at 15 s it repeats every 23 s.
        if (_algoTime04 >= _algoTime04next)
        {
            _algoTime04 = 0f;
            _nextTriger = ATTACK_TRIGER_04;            
            _algoTime04next = 23f;
        }
    }

    /// <summary>
    /// Launches the queued attack with the current mode (1) as the return target. Zeroing the
    /// cooldown lets a close-range tail strike be chosen again as soon as roaming resumes.
    /// </summary>
    private void timeLineMove()
    {
        if (_nextTriger != -1)
        {
            _attack1CoolDown = 0;
            setModeCall(_nextTriger, _algoMode);
            _nextTriger = -1;
        }
    }

    private void setModeCall(int z_jump, int z_next)
    {
        _algoModeReturn = z_next;
        _algoMode = z_jump;
    }

    //Callからの戻り値
    private void CallReturn()
    {
        _algoMode = _algoModeReturn;
        _algoModeReturn = -1;
    }

    //飛び道具パリィ
    private bool Parry()
    {
        if (_sencer.isBulletFind())
        {
            _sencer.BulletFindFlagOFF();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Roaming step. It always returns false; its effects are movement, animation and possible mode
    /// changes.
    /// </summary>
    private bool urouro()
    {
        //targetpos作成
        Vector3 _playerPos = _director._player.transform.position;
        Vector3 _myPos = this.transform.position;

        float vGap = 0;
        float hGap = Mathf.Abs(_playerPos.x - _myPos.x);
        float _angle = 0;
        float _ratio = 0.0f;

        vGap = Mathf.Abs(_playerPos.y - _myPos.y);

        // If the player is behind the current facing, it drops to mode 0 so the next step turns
        // around before any movement.
        if (_workDirection < 0)
        {
            if (_playerPos.x > _myPos.x)
            {
                hGap = 0.0f;
                _algoMode = 0;
                return false;
            }
        }
        else
        {
            if (_playerPos.x < _myPos.x)
            {
                hGap = 0.0f;
                _algoMode = 0;
                return false;
            }
        }

        // With the angle measured from a point 8 units above, a player within 45 degrees of
        // straight up counts as distance 0. That makes the enemy back away as if the player were
        // too close.
        _angle = GetTargetAngle();
        if (_workDirection < 0)
        {
            if (_angle >= 315 || _angle < 150)
            {
                hGap = 0f;
            }
        }
        if (_workDirection > 0)
        {
            if (_angle <= 45 || _angle > 210)
            {
                hGap = 0f;
            }
        }

        float workSpeed = 0.0f;

        //CEを横にいっぱいに広げた状態で、敵がいる時
        if (hGap < _keepRangeNier)
        {
            workSpeed = -1.5f;
        }
        else if (hGap > _keepRangeFar)
        {
            workSpeed = 1.0f;
        }

        float speed = workSpeed * moveSpeedNormal * _workDirection;

        LocalPysics(speed, 0f, false);

        //動いたか判定
        if (this.transform.position.x != _myPos.x)
        {
            animeSet("walk", "");

            // The tail plays "front" when moving in the facing direction and "back" when
            // retreating.
            if (_workDirection < 0 && speed < 0)
            {
                _tails.PlayMotion("front");
            }
            else if (_workDirection > 0 && speed > 0)
            {
                _tails.PlayMotion("front");
            }
            else
            {
                _tails.PlayMotion("back");
            }  
        }
        else
        {
            animeSet("wait", "");
            _tails.PlayMotion("wait");
        }


        if (Parry())
        {
            setModeCall(ATTACK_TRIGER_03, _algoMode);
        }

        float vGap2 = 0f;

        // The 6 s cooldown restarts whenever isTargetFind is true. That includes the case where
        // the vertical gap is 4 or more and no attack is chosen.
        if (_attack1CoolDown <= 0)
        {
            if (isTargetFind(ref vGap2, 4.0f))
            {
                _attack1CoolDown = 6.0f;

                if (vGap2 < 4.0f)
                {
                    setModeCall(ATTACK_TRIGER_02, _algoMode);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// While the player is on the side opposite the facing, it steps backward at 1.5× speed and
    /// returns false. It returns true once the player is no longer on that side.
    /// </summary>
    private bool hideBack()
    {
        animeSet("walk", "");
        //targetpos作成
        Vector3 _playerPos = _director._player.transform.position;
        Vector3 _myPos = this.transform.position;
        float range = Mathf.Abs(_playerPos.x - _myPos.x);
        float high = Mathf.Abs(_playerPos.y - _myPos.y);
        float workSpeed = 0.0f;

        if (_workDirection < 0)
        {
            if (_myPos.x < _playerPos.x)
            {
                workSpeed = -1.5f;               
            }
            else return true ;
        }
        else
        {
            if (_myPos.x > _playerPos.x)
            {
                workSpeed = -1.5f;               
            }
            else return true;
        }

        float speed = workSpeed * moveSpeedNormal * _workDirection;

        LocalPysics(speed, 0f, false);

        return false;
    }



    /// <summary>
    /// Shared setup for both sonic boom variants: it starts the attack animation and advances to
    /// the process mode.
    /// </summary>
    private void SonicBoomSetUp()
    {
        animeSet("attack1", "");
        _tails.PlayMotion("wait");
        _localActionCount = 0;
        _algoMode ++;
    }
    private void SonicBoomProc()
    {
        // The shot waits for the head object's _AttackTriger flag rather than a timer, so its
        // timing follows that flag.
        bool isAtackTriger = _body.GetComponent<EnemyHead>()._AttackTriger;

        switch (_localActionCount)
        {
            case 0:
                if (isAtackTriger)
                {
                    WaveShot();
                    SoundManager.Instance.PlaySe("Heavyblow");

                    // After the shot, 1.5 s recovery before the end stage.
                    _localActionTime = 1.5f;
                    _localActionCount++;

                }
                break;

            case 1:
                if (_localActionTime <= 0f)
                {
                    _algoMode++;
                }
                break;
        }
    }
    /// <summary>
    /// Two shots: the first on the head trigger, then 0.5 s, then the attack2 animation, then the
    /// second shot on the next trigger, then 1.5 s recovery.
    /// </summary>
    private void DoubleSonicBoomProc()
    {
        bool isAtackTriger = _body.GetComponent<EnemyHead>()._AttackTriger;

        switch (_localActionCount)
        {
            case 0:
                if (isAtackTriger)
                {
                    WaveShot();
                    SoundManager.Instance.PlaySe("Heavyblow");

                    _localActionTime = 0.5f;
                    _localActionCount++;

                }
                break;

            case 1:
                if (_localActionTime <= 0f)
                {
                    animeSet("attack2", "");
                    _localActionCount++;
                }
                break;

            case 2:
                if (isAtackTriger)
                {
                    WaveShot();
                    SoundManager.Instance.PlaySe("Heavyblow");
                    _localActionTime = 1.5f;
                    _localActionCount++;
                }
                break;
            case 3:
                if (_localActionTime <= 0f)
                {
                    _algoMode++;
                }
                break;
        }
    }
    /// <summary>
    /// Returning to mode 0 re-faces the player and then resumes _algoModeReturn.
    /// </summary>
    private void SonicBoomEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        animeSet("wait", "");
    }
    private void WaveShot()
    {
        Vector3 pos = this.transform.position;
        EnemyBullet bullet = Instantiate(_director.GetEnemyObject(8)).GetComponent<EnemyBullet>();
        bullet.setDirection(_workDirection);
        // The wave bullet starts 2 units ahead of the root and 0.4 below it.
        bullet.SetPosition(pos.x + (_workDirection * 2), pos.y - 0.4f);
    }



    /// <summary>
    /// The tail strike lasts 1.5 s wind-up, 0.3 s strike and 0.8 s recovery, 2.6 s in all.
    /// </summary>
    private void TailAttackSetUp()
    {
        animeSet("attack3", "");
        _tails.PlayMotion("attack_in");
        _localActionCount = 0;
        _localActionTime = 1.5f;
        _algoMode++;
    }
    /// <summary>
    /// Returns true on the step it finishes. ReadyEvent relies on this to reuse the strike during
    /// the intro. It also increments _algoMode there.
    /// </summary>
    private bool TailAttackProc()
    {
        switch (_localActionCount)
        {
            case 0:
                if (_localActionTime <= 0f)
                {
                    SoundManager.Instance.PlaySe("suburi");
                    _tails.PlayMotion("attack_go");
                    _localActionTime = 0.3f;
                    _localActionCount++;
                }
                break;

            case 1:
                if (_localActionTime <= 0f)
                {
                    _tails.PlayMotion("attack_out");
                    _localActionTime = 0.8f;
                    _localActionCount++;
                }
                break;

            case 2:
                if (_localActionTime <= 0f)
                {
                    _algoMode++;
                    return true;
                }
                break;
        }
        return false;
    }
    private void TailAttackEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        animeSet("wait", "");
    }


    //尻尾の付け根は無敵
    private void TailParrySetUp()
    {
        _tails.PlayMotion("parry");
        _localActionCount = 0;
        _localActionTime = 1.5f;
        _algoMode++;
    }
    /// <summary>
    /// Sets mode 0 and then increments it, so it resumes directly in mode 1 without the re-facing
    /// step of case 0.
    /// </summary>
    private void TailParryEnd()
    {
        if (_tails.isMotionFinish())
        {
            _attackTriger = false;
            _algoMode = 0;
            _algoMode++;
        }
    }



    //目からビーム
    private void EyeLaserSetUp()
    {
        animeSet("attack4", "");
        _tails.PlayMotion("attack_in");
        _localActionCount = 0;
        _localActionTime = 1.5f;
        _algoMode++;
    }
    /// <summary>
    /// Eye laser: spawns the beam on the head trigger, sweeps it for 8 s, then ends it and waits
    /// 0.3 s. A head hit aborts it at once.
    /// </summary>
    private void EyeLaserProc()
    {
        EnemyHead body = _body.GetComponent<EnemyHead>();
        Vector3 posBody = _body.transform.position;
        Vector3 posThis = this.transform.position;
        Vector3 posPlayer = _director._player.transform.position;

        //頭ショットしたら強制的にストップ
        if (_headShot)
        {
            if (_laser)
            {
                _laser.SetEndTimer(0.01f);
                _laser = null;
            }

            animeSet("wait", "");
            _tails.PlayMotion("wait");
            _algoMode++;
            return;
        }



        // While the player is below the root plus 1, snakes spawn every 1.2 s on the same
        // countdown that roaming uses.
        if (posPlayer.y < posThis.y + 1.0f)
        {
            CreateSnake(1.2f, 1.0f);
        }

        float timerMax = 8.0f;

        switch (_localActionCount)
        {
            case 0:
                if (body._AttackTriger)
                {
                    // Start angle is 190 facing left or 170 facing right. The sweep direction is
                    // the opposite of the facing sign, so the angle rises from 190 or falls from
                    // 170.
                    _laserAngle = 180 + (_workDirection * -10);

                    EyeLaserControl laser = Instantiate(_director.GetEnemyObject(7)).GetComponent<EyeLaserControl>();
                    laser.SetAngle(_laserAngle, posBody.x + (_workDirection * 0.9f), posBody.y + 3.4f);
                    laser.SetAwakeTimer(0.3f);
                    _laser = laser;

                    _seTimer = 0f;

                    _localActionTime = timerMax;
                    _localActionCount++;

                    _laserAngleDirection = _workDirection * -1;
                }
                break;

            case 1:
                //発音
                _seTimer -= Time.fixedDeltaTime;
                if(_seTimer <= 0f)
                {
                    SoundManager.Instance.PlaySe("laser");
                    _seTimer = 0.2f;
                }

                if (_localActionTime >= 0f)
                {
                    // The sweep rate is 160 / 8 = 20 degrees per second. A full 8 s turns the beam
                    // 160 degrees, from 190 to 350 or from 170 to 10.
                    _laserAngle += (Time.fixedDeltaTime * 160f / timerMax) * _laserAngleDirection;

                    float calcTensured = 0f;

                    if (_workDirection < 0)
                    {
                        // When the rising sweep crosses 270 while the player is below the eye
                        // height, the sweep reverses and swings back down. The window is one
                        // degree wide, and a step advances 20 × fixedDeltaTime degrees, so it is
                        // hit when a step is shorter than 1/20 s.
                        if (_laserAngle >= 270 && _laserAngle < 271f && _laserAngleDirection > 0f && posPlayer.y < posBody.y + 3.4f)
                        {
                            _laserAngleDirection = -1;
                        }

                        // The beam origin rises as the sweep goes on. Facing left at 190 it rises
                        // by 10/220 ≈ 0.045; at 350 it rises by 170/220 ≈ 0.77.
                        float work = _laserAngle - 180;
                        calcTensured = work / 220.0f;

                    }
                    else
                    {
                        if (_laserAngle > 89 && _laserAngle <= 90 && _laserAngleDirection < 0f && posPlayer.y < posBody.y + 3.4f)
                        {
                            _laserAngleDirection = 1;
                        }

                        float work = 180 - _laserAngle;
                        calcTensured = work / 220.0f;
                    }

                    _laser.SetAngle(_laserAngle, posBody.x + (_workDirection * 0.9f), posBody.y + 3.4f + calcTensured);
                }
                else
                {
                    float calcTensured = 0f;

                    if (_workDirection < 0)
                    {
                        float work = _laserAngle - 180;
                        calcTensured = work / 220.0f;
                    }
                    else
                    {
                        float work = 180 - _laserAngle;
                        calcTensured = work / 220.0f;
                    }

                    _laser.SetAngle(_laserAngle, posBody.x + (_workDirection * 0.9f), posBody.y + 3.4f + calcTensured);
                    _laser.SetEndTimer(0.3f);

                    _localActionCount++;
                    _localActionTime = 0.3f;

                    _laser = null;
                }
                break;

            case 2:
                if (_localActionTime <= 0f)
                {
                    animeSet("wait", "");
                    _tails.PlayMotion("wait");

                    _algoMode++;
                }
                break;
        }
    }
    /// <summary>
    /// Like the parry end, this leaves mode 1 directly.
    /// </summary>
    private void EyeLaserEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        _algoMode++;
    }



    //RUN全体
    private void setWorkDirection()
    {
        Vector3 _playerPos = _director._player.transform.position;
        Vector3 _myPos = this.transform.position;

        if (_playerPos.x < _myPos.x)
        {
            _workDirection = -1;
        }
        else
        {
            _workDirection = 1;
        }
        directionUpDate(_workDirection);
    }


    /// <summary>
    /// Atan2 takes (dx, dy), so 0 is straight up from the reference point and angles grow
    /// clockwise. A player level with it and to the right gives 90, and one to the left gives -90,
    /// which wraps to 270.
    /// </summary>
    private float GetTargetAngle()
    {
        Vector3 fromPos = this.transform.position;

        //自分のY+8あたりを基準にする

        Vector2 calcSoucePos = new Vector2(fromPos.x, fromPos.y + 8.0f);
        float worka;

        Vector3 toPos = _director._player.transform.position;

        worka = toPos.x - calcSoucePos.x;

        float calcer = toPos.y - calcSoucePos.y;

        float result = Mathf.Atan2(worka, calcer) * Mathf.Rad2Deg;

        while (result >= 360f)
        {
            result -= 360f;
        }
        while (result < 0)
        {
            result += 360f;
        }

        return result;
    }

    /// <summary>
    /// Writes the vertical gap through z_vGap. Returns true if that gap reaches z_AAAtackRange,
    /// whatever the side. Otherwise it returns true only when the player is ahead within
    /// _keepRangeFar.
    /// </summary>
    private bool isTargetFind(ref float z_vGap, float z_AAAtackRange)
    {
        Vector3 _playerPos = _director._player.transform.position;
        Vector3 _myPos = this.transform.position;

        float hGap = Mathf.Abs(_myPos.x - _playerPos.x);
        z_vGap = Mathf.Abs(_myPos.y - _playerPos.y);
                
        if (z_vGap >= z_AAAtackRange)
        {
            return true;
        }

        if (hGap < _keepRangeFar)
        {
            if (_workDirection < 0)
            {
                if (_playerPos.x < _myPos.x)
                {
                    return true;
                }
            }
            else
            {
                if (_playerPos.x > _myPos.x)
                {
                    return true;
                }
            }
        }

        return false;
    }

    //フラッシュ効果
    private void flashWork()
    {
        if (_flashTime > 0f)
        {
            int tailMax = _tails.GetTailMax();

            _flashTime -= Time.fixedDeltaTime;

            Material _am = _sprite.material;

            if (_flashTime <= 0f)
            {
                _flashTime = 0;

                _am.SetFloat("_Sat", 1.0f);
                _am.SetFloat("_Val", 1.0f);

                for(int i = 0; i < tailMax;i++)
                {
                    Material _amx = _tails.GetTailBlock(i).GetComponent<SpriteRenderer>().material;

                    _amx.SetFloat("_Sat", 1.0f);
                    _amx.SetFloat("_Val", 1.0f);
                }
            }
            else
            {
                _am.SetFloat("_Sat", 0f);
                _am.SetFloat("_Val", GameDirector._FlashValue);

                for (int i = 0; i < tailMax; i++)
                {
                    Material _amx = _tails.GetTailBlock(i).GetComponent<SpriteRenderer>().material;

                    _amx.SetFloat("_Sat", 0f);
                    _amx.SetFloat("_Val", GameDirector._FlashValue);
                }
            }
        }
    }

    //UI
    private void UI_SetUp()
    {
        GameObject bar = _director.GetBattleUI();

        bar.SetActive(true);
        _lifeGage = bar.GetComponentInChildren<Slider>();
        bar.GetComponentInChildren<TextMeshProUGUI>().text = "Medusa";

        _LifeGain = 1000;

        if (GameDirector._bossEventPlay)
        {
            _LifeGain = 0f;
        }

        _lifeGage.value = 0;
    }

    private void UI_Proc()
    {
        // Integer arithmetic before the float conversion. With life 7 of 15, 7000 / 15 gives 466,
        // so the bar targets 0.466.
        float lifeRatio = (_life * 1000) / _lifeMax;

        // The displayed value moves at most 10 per step toward the target, so filling from empty
        // to full takes 100 steps.
        if (_LifeGain < lifeRatio)
        {
            _LifeGain += 10f;
            if (_LifeGain > lifeRatio)
            {
                _LifeGain = lifeRatio;
            }
        }
        if (_LifeGain > lifeRatio)
        {
            _LifeGain -= 10f;
            if (_LifeGain < lifeRatio)
            {
                _LifeGain = lifeRatio;
            }
        }

        _lifeGage.value = _LifeGain / 1000.0f;
    }


    /// <summary>
    /// Ignored while dead or stunned. A repeated attack ID other than -1 is also ignored. The ID is
    /// passed to the head so it knows the current hit ID.
    /// </summary>
    public override bool Damage(int z_attackType , int z_attackID)
    {
        if(_state != EN_STATE.ST_DEATH && _state != EN_STATE.ST_STUN)
        {
            //前回と同じIDは無視する
            if (_hitID == z_attackID && z_attackID != -1) return false;
            _hitID = z_attackID;
            //ヘッド側に教える

            _body.GetComponent<EnemyHead>().SetHitID(_hitID);

            // A type 0 hit removes 1 life and any other type removes 3. At life 2, a type 1 hit
            // reaches -1, which is clamped to 0.
            _life --;            

            if (z_attackType != 0)
            {
                _life --;
                _life--;
            }

            if(_life <= 0)
            {
                _life = 0;

                //仮オーブセップ
                OrbSepControl sepControl = _director.GetStageObjManager()._orbSep.GetComponentInChildren<OrbSepControl>();
                sepControl.gameObject.SetActive(true);
                sepControl.SetPosition(0f, 6.0f, 1.0f);

                SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch(1);

                _state = EN_STATE.ST_DEATH;

                // Restores an animator speed stored in _animeSpeedResv, so the death animation
                // does not keep a changed speed.
                if(_animeSpeedResv != 0.0f)
                {
                    _animater.speed = _animeSpeedResv;
                    _animeSpeedResv = 0.0f;
                }

                // Tail and body collisions are switched off and any live laser is ended, so
                // nothing keeps hitting after death.
                _tails.AllCollisionsOff();
                this.GetComponent<BoxCollider2D>().enabled = false;

                if (_laser)
                {
                    _laser.SetEndTimer(0.1f);
                    _laser = null;
                }

                animeSet("dead", "");
            }
            else
            {
                // A non-lethal hit starts the 0.05 s flash handled by flashWork.
                _flashTime = 0.05f;
            }
            return true;
        }
        return false;
    }

    

    private void HeadShot()
    {
        // Cleared every step and set when the head takes damage, which stops the eye laser.
        _headShot = false;

        EnemyHead bodyInfo = _body.GetComponent<EnemyHead>();

        // The head's damage count becomes the attack type: 1 gives type 0 (1 life), and 2 or more
        // gives a 3-life hit.
        int work = bodyInfo.GetDamage();
        if(work > 0)
        {
            _headShot = true;
            bodyInfo.ResetDamage();
            Damage(work - 1, bodyInfo.GetHitID());
        }
    }


    int _ReadyEventSeq;
    float _localEventTimer;

    int _DiffMode;
    /// <summary>
    /// Intro sequence stepped by _ReadyEventSeq. It returns true on every step while _bossEventPlay
    /// is set, and false once FixedUpdate may run normally.
    /// </summary>
    private bool ReadyEvent()
    {
        if (!GameDirector._bossEventPlay) return false;
        

        _localEventTimer += Time.fixedDeltaTime;
        
        if(_localActionTime >= 0)
        {
            _localActionTime -= Time.fixedDeltaTime;
        }

        switch (_ReadyEventSeq)
        {
            // Spawns three objects at x = -2, 2 and 6, y = -4, and starts the boss and the front
            // background fully dark.
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    GameObject dummy = Instantiate(_director.GetExObject(6 + i));
                    Vector3 pst = dummy.transform.position;
                    pst.x = -2 + i * 4;
                    pst.y = -4.0f;
                    dummy.transform.position = pst;
                }               

                SetCorors(0.0f);
                _director.GetBGManager().SetFrontColors(0.0f);                


                _ReadyEventSeq++;
                break;

            case 1:
                // Waits for the director's boss-ready state, then restarts the event timer and
                // starts the player effect.
                if (_director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
                {
                   _localEventTimer = 0f;

                    _director._player.GetComponent<Player>().StartEffect();
                    _ReadyEventSeq = 10;
                }
                break;



            case 10:
                if (_localEventTimer >= 1.5f)
                {
                    SoundManager.Instance.PlayBgm(11, true, 0.0f);
                    _localEventTimer = 0f;
                    _ReadyEventSeq++;
                }
                break;

            case 11:
                // Feeds the elapsed time to the eye ribbons for 1 s, then moves to stage 40.
                _eyes.SetTimeRange(_localEventTimer);
                if (_localEventTimer >= 1.0f)
                {
                    _localEventTimer = 0f;
                    _ReadyEventSeq = 40;
                }
                break;

            case 12:
                if(_localEventTimer >= 1.0f)
                {
                    _localEventTimer = 0f;
                    _ReadyEventSeq = 40;
                }
                break;


            //起動
            case 40:
                _localEventTimer = 0f;
                _ReadyEventSeq++;
                break;


            case 41:
                {
                    // Front colour ramps at 1/1.5 per second, capped at 0.65. The stage moves on
                    // at 0.5, about 0.75 s in.
                    float _colTimer = Mathf.Clamp(_localEventTimer / 1.5f, 0f, 0.65f);
                    _director.GetBGManager().SetFrontColors(_colTimer);

                    if (_colTimer >= 0.5f)
                    {
                        _ReadyEventSeq = 50;
                    }

                }
                break;

            case 50:
                // Reuses the battle tail strike as part of the intro.
                TailAttackSetUp();
                _ReadyEventSeq++;
                break;

            case 51:
                if (TailAttackProc())
                {
                    _eyes.SetTimeRange(0f);

                    _localEventTimer = 0f;
                    animeSet("wait", "");
                    _tails.PlayMotion("wait");
                    _ReadyEventSeq = 60;
                }
                break;
           
            case 60:
                {
                    // The boss brightens from 0 to 1 over 2 s. The background continues from 0.65
                    // to 1, reaching it after about 0.525 s.
                    float _colTimer = Mathf.Clamp(_localEventTimer / 2.0f, 0f, 1.0f);
                    float _bgTimer = Mathf.Clamp(_localEventTimer / 1.5f + 0.65f, 0f, 1f);

                    SetCorors(_colTimer);
                    _director.GetBGManager().SetFrontColors(_bgTimer);

                    if(_colTimer >= 1.0f)
                    {
                        _ReadyEventSeq = 100;
                    }
                }
                break;
            
            case 100:
                if (_localEventTimer >= 0.5f)
                {
                    // Resets _algoMode, which the intro tail strike advanced. It sets up the bar
                    // while _bossEventPlay is still true, then clears the flag so the next step
                    // runs normal AI.
                    _algoMode = 0;
                    UI_SetUp();
                    GameDirector._bossEventPlay = false;                    

                    _localEventTimer = 0f;

                    _ReadyEventSeq++;
                }
                break;
            
        }

        return true;
    }

    /// <summary>
    /// Sets red, green and blue to the same grey level and keeps alpha unchanged. The tails get the
    /// same level.
    /// </summary>
    private void SetCorors(float z_c)
    {
        if (_sprite)
        {
            Color _col = _sprite.color;
            _col.r = z_c;
            _col.g = z_c;
            _col.b = z_c;
            _sprite.color = _col;
        }

        _tails.SetCurrentColor(z_c);
    }
}
