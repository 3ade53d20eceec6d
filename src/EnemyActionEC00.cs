/*
 * Runs scripted end-credits enemies. Each FixedUpdate counts down the shared timers and then
 * dispatches on _enName to a state machine for one of seven named enemies, or to a generic
 * walk-and-attack routine for any other name. Each state machine advances _Phase and uses
 * _localActionTime as the countdown between phases. A "Sencer" child's EDCsencer decides when to
 * attack. Attacks spawn prefabs from the EndCreditDirector's _enemyBullets list by index, so
 * _endDirector must be set through RegistID or getEndtDirector before an attack runs.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyActionEC00 : EnemyActionE01
{
    /// <summary>
    /// Cooldown in seconds written to _attackTimer when an attack starts; CommonProc starts no new
    /// attack until it has counted down to zero.
    /// </summary>
    public float _srd_attackInterval = 0.2f;
    /// <summary>
    /// When false, CommonProc plays "wait" instead of "walk" but still moves the enemy by
    /// moveSpeed.
    /// </summary>
    public bool _walkEnable = true;
    //--プライベート変数--

    private float _localTimer;
    private float _attackTimer;
    /// <summary>
    /// Breath angle history, one entry per step, read newest-first. The count is capped at 30 and
    /// the write index reaches 30, so 32 slots are enough.
    /// </summary>
    private float[] _breathAngleStock = new float[32];

    /// <summary>
    /// In CommonProc, true fires one bullet per attack when the gate trigger opens; false runs
    /// AttackColisionsProc every step instead.
    /// </summary>
    public bool _useBullet = false;
    /// <summary>
    /// Assigned only if a child named "Sencer" exists; every enemy routine except the weaponless
    /// walk calls GetComponent&lt;EDCsencer&gt; on it.
    /// </summary>
    private GameObject _Sencer;
    private EndCreditDirector _endDirector;
    /// <summary>
    /// Id handed over in RegistID, returned by GetId and passed back to the director in
    /// ForceDestroyTriger.
    /// </summary>
    private int _edc_id;
    private EnemyActionGate _ActionGate;
    /// <summary>
    /// Armed when an attack starts and cleared when the bullet spawns, so a gate trigger that stays
    /// true for several steps still yields one bullet.
    /// </summary>
    private bool _bulletTriger;
    /// <summary>
    /// Dash speed for "dog": set to 20 on attack and reduced by 50 per second, so it reaches 0
    /// after 0.4 s while moving the enemy at _Power * _direction.
    /// </summary>
    private float _Power;
    /// <summary>
    /// State of whichever enemy routine runs; each Proc method gives the numbers its own meaning,
    /// and a value with no case leaves the enemy idle.
    /// </summary>
    private int _Phase;
    /// <summary>
    /// Decremented in FixedUpdate only while positive, so it stops at the first value at or below
    /// zero, which is what phases wait for.
    /// </summary>
    private float _localActionTime;
    /// <summary>
    /// Sweep duration that scales the breath's angular speed, so the full sweep covers 130 degrees
    /// whatever its length.
    /// </summary>
    private float _localActionTimeBase;
    /// <summary>
    /// Sub-stage inside an attack: breath start and end, laser stages, and whether the sword has
    /// been fired.
    /// </summary>
    private int _localActionCount;
    /// <summary>
    /// Number of breath shots per step: grows by one each step up to 30 during the sweep, then
    /// shrinks by one each step until zero.
    /// </summary>
    private int _breathNumberCount;
    private int _breathNumberCountMax;
    /// <summary>
    /// Current breath or laser angle in degrees.
    /// </summary>
    private float _breathAngle;

    //Harpy用
    private Vector2 _startPos;
    /// <summary>
    /// Start and target points for the eased move in HPproc01.
    /// </summary>
    private Vector2 _targetPos;
    /// <summary>
    /// Reset to false when HPproc02 builds the path and set to true by the sequence's final
    /// callback; Harpy phases 4 and 14 poll it.
    /// </summary>
    private bool _DOTweenFinish;
    //Medusa用
    private TailControler _tail;
    private EnemyHead _head;
    private EyeLaserControl _laser;

    /// <summary>
    /// Path sequence from HPproc02, killed once its finish flag is seen.
    /// </summary>
    private Sequence _seq;
    /// <summary>
    /// X position of the last spider spawn (or the start position), used to space spawns.
    /// </summary>
    private float _ActionPosX;



    /// <summary>
    /// Looks for the animator and sprite on this object first and then in its children. It takes an
    /// "Attack" child as the weapon and runs AttackColisionsProc once with _attackTriger false. The
    /// optional "Sencer" and EnemyActionGate lookups follow.
    /// </summary>
    private void Awake()
    {
        controller = GetComponent<Controller2DEN>();
        controller._flying = _flying;
        if (_animater == null)
        {
            _animater = GetComponent<Animator>();
        }
        if (_sprite == null)
        {
            _sprite = GetComponent<SpriteRenderer>();
        }
        if (_animater == null)
        {
            _animater = GetComponentInChildren<Animator>();
        }
        if (_sprite == null)
        {
            _sprite = GetComponentInChildren<SpriteRenderer>();
        }

        // The gate may sit on a child; when no gate exists, _attackTriger is never refreshed from
        // it.
        _ActionGate = GetComponent<EnemyActionGate>();
        if (_ActionGate == null)
        {
            _ActionGate = GetComponentInChildren<EnemyActionGate>();
        }

        Transform _tA = transform.Find("Attack");
        if (_tA)
        {
            _attackTriger = false;
            _Weapon = _tA.gameObject;
            AttackColisionsProc();
        }
        Transform _tS = transform.Find("Sencer");
        if (_tS)
        {
            _Sencer = _tS.gameObject;
        }

    }


    private void Start()
    {
    }
    void FixedUpdate()
    {
        // Timers are updated before dispatch, so every routine sees this step's values.
        // _localTimer is not clamped and is only read by StoneGolem phase 4.
        _localTimer -= Time.fixedDeltaTime;
        _attackTimer -= Time.fixedDeltaTime;
        if (_attackTimer < 0.0f)
        {
            _attackTimer = 0.0f;
        }
        if (_localActionTime > 0.0f)
        {
            _localActionTime -= Time.fixedDeltaTime;
        }

        // Names not listed here, including "dog", fall through to CommonProc.
        if (_enName == "Mino")
        {
            MinoProc();
        }
        else if (_enName == "Harpy")
        {
            HarpyProc();
        }
        else if (_enName == "Hydra")
        {
            HydraProc();
        }
        else if (_enName == "Medusa")
        {
            MedusaProc();
        }
        else if (_enName == "BronzeGolem")
        {
            BronzeGolemProc();
        }
        else if (_enName == "SpiderGenerator")
        {
            SpiderGeneratorProc();
        }
        else if (_enName == "StoneGolem")
        {
            StoneGolemProc();
        }
        else
        {
            CommonProc();
        }
    }

    /// <summary>
    /// Searches the scene for "Director" only while no director is cached, so one set by RegistID
    /// is kept.
    /// </summary>
    void getEndtDirector()
    {
        if (_endDirector == null)
        {
            var _go = GameObject.Find("Director");
            if (_go)
            {
                _endDirector = _go.GetComponent<EndCreditDirector>();
            }
        }
    }

    /// <summary>
    /// With no weapon it only walks. With a weapon, an attack starts when the cooldown is zero and
    /// the sensor has found a target. Walking resumes only once both the cooldown and any dash have
    /// run out, so the enemy stands still through the attack interval.
    /// </summary>
    void CommonProc()
    {
        string _WalkType = "walk";
        if (!_walkEnable)
        {
            _WalkType = "wait";
        }
        //例外:ウェポンが無い相手の場合は歩行.

        if (_Weapon == null)
        {
            animeSet(_WalkType);
            velocity.x = moveSpeed * _direction;
            velocity.y = 0;
            controller.Move(velocity * Time.fixedDeltaTime);
        }
        else
        {

            if (_attackTimer <= 0.0f)
            {

                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    animeSet("attack");

                    // Clears the detection so the same sighting does not start another attack
                    // after the cooldown.
                    _Sencer.GetComponent<EDCsencer>().FindReset();
                    _bulletTriger = true;
                    _attackTimer = _srd_attackInterval;
                    if (_enName == "dog")
                    {
                        _Power = 20.0f;
                    }
                }
            }

            if (_Power > 0.0f)
            {
                _Power -= Time.fixedDeltaTime * 50;
                if (_Power <= 0.0f)
                {
                    _Power = 0.0f;
                }
                velocity.x = _Power * _direction;
                // velocity.y keeps its previous value here, since only the walk branch zeroes it.
                controller.Move(velocity * Time.fixedDeltaTime);
            }
            if (_attackTimer <= 0.0f && _Power <= 0.0f)
            {
                animeSet(_WalkType);
                velocity.x = moveSpeed * _direction;
                velocity.y = 0;
                controller.Move(velocity * Time.fixedDeltaTime);
            }


            // The gate's flag replaces _attackTriger every step when a gate exists.
            if (_ActionGate)
            {
                _attackTriger = _ActionGate._AttackTriger;
            }

            if (_useBullet)
            {
                //スタンリリースで発射
                if (_bulletTriger && _attackTriger)
                {
                    _bulletTriger = false;

                    int _ID = 0;
                    if (_enName == "StoneGolem")
                    {
                        _ID = 4;
                    }
                    bulletCreate(_ID);
                }

            }
            else
            {
                //内部でダメージ発生
                AttackColisionsProc();
            }
        }
    }

    //強制削除
    public void ForceDestroyTriger()
    {
        // Removes this enemy's id from the director before destroying the object; expects
        // _endDirector to be set.
        _endDirector.RemoveEnemyObject(_edc_id);
        Destroy(gameObject);
    }

    /// <summary>
    /// Once stored, getEndtDirector no longer searches the scene.
    /// </summary>
    public void RegistID(EndCreditDirector z_dir, int z_id)
    {
        _endDirector = z_dir;
        _edc_id = z_id;
    }

    public int GetId()
    {
        return _edc_id;
    }

    /// <summary>
    /// Spawns _enemyBullets[z_id] facing _direction with speed 16 and penetration on. Id 4 spawns 1
    /// unit ahead and 0.6 up; every other id spawns 1 unit above the centre.
    /// </summary>
    void bulletCreate(int z_id = 0)
    {
        GameObject _go = _endDirector.GetObjects()._enemyBullets[z_id];
        float _speed = 32 / 2.0f;

        Vector3 _pos = transform.position;
        EnemyBullet _b_controller = Instantiate(_go).GetComponent<EnemyBullet>();
        _b_controller.setDirection(_direction);
        if (z_id == 4)
        {
            _b_controller.SetPosition(_pos.x + (_direction * 1.0f), _pos.y + 0.6f);
        }
        else
        {
            _b_controller.SetPosition(_pos.x, _pos.y + 1.0f);
        }
        _b_controller._speed = _speed;
        _b_controller._Penetrate = true;

        Debug.Log("shot !! ID:" + z_id);
    }

    void MinoProc()
    {
        //0:初期位置登録
        //1:歩行
        //2:攻撃終わり待ち
        //10:画面外まで移動
        //11:折り返し、再配置
        switch (_Phase)
        {

            case 0://初期location登録
                // Places the Mino at x = -25 when _direction is 0 or more, else +25, one unit
                // below the director's upper text line.
                getEndtDirector();
                float _minoUyIn = _endDirector.GetUpperTextLine();
                int _Direction = -25;
                if (_direction < 0)
                {
                    _Direction = 25;
                }
                Vector3 _minoPos = transform.position;
                _minoPos.x = _Direction;
                _minoPos.y = _minoUyIn - 1;
                transform.position = _minoPos;
                animeSet("walk");
                _Phase++;
                break;
            case 1://歩行
                // Phase 1 walks through the controller until the sensor finds a target, then plays
                // "attack2" for 1.5 s.
                velocity.x = moveSpeed * _direction;
                velocity.y = 0;
                controller.Move(velocity * Time.fixedDeltaTime);
                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    _localActionTime = 1.5f;
                    animeSet("attack2");
                    _Phase++;
                }
                break;
            case 2://攻撃終わり待ち
                if (_localActionTime <= 0.0f)
                {
                    _Phase = 10;
                }
                break;
            case 10://画面外まで移動
                // Moves at 40 units per second by writing the transform directly, without
                // controller.Move, until it is past the ±25 edge in its direction of travel.
                float _minoMove = 40 * _direction * Time.fixedDeltaTime;
                Vector3 _minoPos3 = transform.position;
                _minoPos3.x += _minoMove;
                transform.position = _minoPos3;
                if (_direction > 0)
                {
                    if (_minoPos3.x > 25)
                    {
                        _Phase++;
                    }
                }
                else if (_minoPos3.x < -25)
                {
                    _Phase++;
                }
                break;
            case 11:
                // Re-reads the text line each pass. Above 50 the routine parks in phase 100, which
                // has no case. Otherwise it re-enters from the edge it just left at the new line
                // height and turns round; e.g. after running right it starts at x = 25 moving
                // left.
                float _minoDown = _endDirector.GetUpperTextLine();
                if (_minoDown > 50)
                {
                    //出画面以上の為処理終了
                    _Phase = 100;
                    break;
                }
                Vector3 _minoPos2 = transform.position;
                _minoPos2.x = 25 * _direction;
                _minoPos2.y = _minoDown - 1;
                transform.position = _minoPos2;
                _direction *= -1;
                directionUpDate(_direction);
                _Phase = 10;
                break;

            default:
                break;
        }

    }

    void HarpyProc()
    {
        //0:行動開始待ち、地平線に向かって低空飛行
        //1:帰来待ち→終了で2へ

        switch (_Phase)
        {
            // Phases 0-4 and 10-14 run the same sweep. The Harpy rises at the screen side it faces
            // away from, pauses 0.2 s, follows a path past the lower text line and off to x = ±23,
            // then turns round. Phase 10 does not reset the animation to "walk".
            case 0://初期location登録.流れを作成
                HPproc00();
                animeSet("walk");
                break;
            case 1://行動終了待ち
                HPproc01();
                break;
            case 2://行動終了待ち
                if (_localActionTime <= 0.0f)
                {
                    _Phase++;
                }
                break;
            case 3://初期location登録.流れを作成
                HPproc02();
                animeSet("attack2");
                break;
            case 4://行動終了待ち
                if (_DOTweenFinish)
                {
                    //終了
                    _seq.Kill();
                    _direction *= -1;
                    directionUpDate(_direction);
                    _Phase = 10;
                    animeSet("walk");

                }
                break;

            case 10://初期location登録.流れを作成
                HPproc00();
                break;
            case 11://行動終了待ち
                HPproc01();
                break;
            case 12://行動終了待ち
                if (_localActionTime <= 0.0f)
                {
                    _Phase++;
                }
                break;
            case 13://初期location登録.流れを作成
                HPproc02();
                animeSet("attack2");
                break;
            case 14://行動終了待ち
                if (_DOTweenFinish)
                {
                    //終了
                    _seq.Kill();
                    _direction *= -1;
                    directionUpDate(_direction);
                    // After the second sweep it waits 0.3 s, then dives from (0, 10) to (0, -20)
                    // with the weapon active. Phase 21 ends in phase 22, which has no case.
                    _localActionTime = 0.3f;
                    _Phase = 20;//最初のループへ
                }
                break;

            case 20://行動終了待ち
                if (_localActionTime <= 0.0f)
                {
                    Vector3 pos_0 = transform.position;
                    pos_0.x = 0;
                    pos_0.y = 10;
                    transform.position = pos_0;
                    _Weapon.SetActive(true);
                    _localActionTime = 0.8f;
                    _startPos = pos_0;
                    pos_0.y = -20;
                    _targetPos = pos_0;
                    _Phase++;
                }

                break;
            case 21://行動終了待ち
                HPproc01();

                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Example: with _direction 1, the move starts at (-14, -19) and targets (-14, 3). It takes 0.8
    /// s and advances _Phase.
    /// </summary>
    void HPproc00()
    {
        Vector3 pos_0 = transform.position;
        pos_0.y = -19.0f;
        if (_direction > 0)
        {
            pos_0.x = -14;
        }
        else
        {
            pos_0.x = 14;
        }
        transform.position = pos_0;
        _startPos = pos_0;
        pos_0.y = 3;
        _targetPos = pos_0;
        _localActionTime = 0.8f;
        _Phase++;
    }
    /// <summary>
    /// Progress is t = (0.8 - remaining) / 0.8, clamped to 1 and eased as t * (2 - t). With 0.4 s
    /// remaining, t = 0.5 and the Harpy is 75% of the way. It finishes once the countdown reaches
    /// zero and then sets a 0.2 s pause.
    /// </summary>
    void HPproc01()
    {
        //終了判定
        float _jikan = (0.8f - _localActionTime) / 0.8f;
        if (_jikan > 1.0f)
        {
            _jikan = 1.0f;
        }
        _jikan = _jikan * (2-_jikan);

        float _x = ((_targetPos.x - _startPos.x) * _jikan) + _startPos.x;
        float _y = ((_targetPos.y - _startPos.y) * _jikan) + _startPos.y;
        Vector3 _pos = transform.position;
        _pos.x = _x;
        _pos.y = _y;
        transform.position = _pos;

        if (_jikan >= 1.0f)
        {
            _localActionTime = 0.20f;
            _Phase++;
        }
    }
    /// <summary>
    /// The path runs from the current position through two points. Facing right, the first is at
    /// the director's left text edge, 2 below the lower text line, and the second is at x = 23, 6
    /// below it; facing left uses the right edge and x = -23. _Phase advances at once, so the
    /// sequence is built only once.
    /// </summary>
    void HPproc02()
    {
        float _x1;
        float _y1 = _endDirector.GetDownerTextLine() - 2;
        float _x2;
        float _y2 = _endDirector.GetDownerTextLine() - 6;
        if (_direction > 0)
        {
            _x1 = _endDirector.GetLeftTextLine();
            _x2 = 23;
        }
        else
        {
            _x1 = _endDirector.GetRightTextLine();
            _x2 = -23;
        }


        Transform tw = transform;
        Vector3[] points = new Vector3[]
        {
            new Vector3(_x1, _y1, 0),
            new Vector3(_x2, _y2, 0),
        };

        Sequence _seqW = DOTween.Sequence();
        _DOTweenFinish = false;

        _seqW.Append(tw.DOPath(points, 1.0f, PathType.CatmullRom, PathMode.Full3D, 10));
        _seqW.AppendCallback(() => DOTweenFinish());

        _seq = _seqW;

        _Phase++;
    }

    void DOTweenFinish()
    {
        _DOTweenFinish = true;
    }



    void HydraProc()
    {
        //0:登場準備
        //1:歩行
        //2:攻撃->ブレス
        //3:終了&待ち
        //10:動き出し
        switch (_Phase)
        {
            // Places the Hydra at x = -25 when _direction is 0 or more, else +25, at y = -4; phase
            // 1 walks until the sensor finds a target.
            case 0://初期location登録。翻訳表示終了後に呼び出される
                getEndtDirector();
                int _hyDirection = -25;

                if (_direction < 0)
                {
                    _hyDirection = 25;
                }
                Vector3 _hPos = transform.position;
                _hPos.x = _hyDirection;
                _hPos.y = -4;
                transform.position = _hPos;
                animeSet("walk");
                _Phase++;
                break;
            case 1://歩行
                velocity.x = moveSpeed * _direction;
                velocity.y = 0;
                controller.Move(velocity * Time.fixedDeltaTime);

                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    // The 0.2 s set here delays the breath start in FireBreathProc; phase 3, set
                    // when the breath ends, has no case.
                    _localActionCount = 0;
                    _localActionTime = 0.2f;
                    animeSet("attack1");
                    _Phase++;
                }
                break;
            case 2://攻撃->ブレス
                FireBreathProc();
                break;
            case 10://攻撃終了、出番まで待機で戻す
                animeSet("walk");
                _Phase = 1;
                break;
        }
    }

    /// <summary>
    /// Fires from 6 units ahead and 6.5 up using bullet prefab 1. Once the starting delay has run
    /// out, the trigger is forced on and the sweep begins at 155 degrees facing right or 205 facing
    /// left.
    /// </summary>
    void FireBreathProc()
    {
        Vector3 _hPos = transform.position;
        Vector2 _bPos = new Vector2(_hPos.x + (_direction * 6), _hPos.y + 6.5f);
        GameObject _bBreath = _endDirector.GetObjects()._enemyBullets[1];
        if (_localActionTime <= 0.0f)
        {
            _attackTriger = true;
        }


        if (_localActionCount == 0 && _attackTriger)
        {
            //ブレス発射画面開始
            if (_direction > 0)
            {
                _breathAngle = 155;
            }
            else
            {
                _breathAngle = 205;
            }
            _localActionCount = 1;
            _breathAngleStock[0] = _breathAngle;
            _localActionTimeBase = 0.2f;
            _localActionTime = _localActionTimeBase;
            _breathNumberCount = 0;
        }
        // While the 0.2 s sweep runs, each step spawns _breathNumberCount shots along the stored
        // angles, newest first, then moves the angle by -direction * 650 degrees per second. With
        // a 0.02 s step that is 13 degrees per step, and 130 degrees in total, e.g. from 155 to
        // 25.
        if (_localActionCount == 1)
        {
            if (_localActionTime >= 0.0f)
            {

                _breathNumberCount++;
                if (_breathNumberCount >= 30)
                {
                    _breathNumberCount = 30;
                }
                //ブレス発射
                for (int a = 0; a < _breathNumberCount; a++)
                {
                    EnemyBulletBreath _b_controller = Instantiate(_bBreath).GetComponent<EnemyBulletBreath>();
                    _b_controller.setDirection(_direction);
                    _b_controller.SetPosition(_bPos.x, _bPos.y);
                    _b_controller.SetAngle(_breathAngleStock[_breathNumberCount - 1 - a], 16 * 2);
                    _b_controller.EndCredits();
                }

                _breathAngle += ((_direction * -1)) * 130 * Time.fixedDeltaTime / (_localActionTimeBase);
                // The count stops at 30, so this write index never passes 30.
                _breathAngleStock[_breathNumberCount] = _breathAngle;
                _breathNumberCountMax = _breathNumberCount;
            }
            else
            {
                // After the sweep, the count drops by one each step and only every third stored
                // angle is fired; the phase advances when the count reaches zero.
                _breathNumberCount--;
                //ブレス終了
                for (int a = 0; a < _breathNumberCount; a++)
                {
                    if ((a % 3) == 0)
                    {
                        EnemyBulletBreath _b_controller = Instantiate(_bBreath).GetComponent<EnemyBulletBreath>();
                        _b_controller.setDirection(_direction);
                        _b_controller.SetPosition(_bPos.x, _bPos.y);
                        _b_controller.SetAngle(_breathAngleStock[_breathNumberCount - 1 - a], 16 * 2);
                        _b_controller.EndCredits();
                    }
                }
                if (_breathNumberCount == 0)
                {
                    _Phase++;
                }
            }
        }
    }

    void MedusaProc()
    {
        //0:段取り、ポジション登録たー
        //1:歩行
        //2:ポジションにつく
        //3:ビーム
        //4:待機、とまり
        switch (_Phase)
        {
            case 0://初期location登録。翻訳表示終了後に呼び出される
                getEndtDirector();
                // Head and tail are taken from child order, so the Medusa prefab needs the head at
                // child 0 and the tail at child 1.
                _tail = transform.GetChild(1).gameObject.GetComponent<TailControler>();
                _head = transform.GetChild(0).gameObject.GetComponent<EnemyHead>();
                // Places the Medusa at x = -23 when _direction is 0 or more, else +23, at y = -5.
                int _medDirection = -23;

                if (_direction < 0)
                {
                    _medDirection = 23;
                }
                Vector3 _mPos = transform.position;
                _mPos.x = _medDirection;
                _mPos.y = -5;
                transform.position = _mPos;
                animeSet("walk");
                _tail.PlayMotion("walk");
                _Phase++;
                break;
            case 1://歩行
                velocity.x = moveSpeed * _direction;
                velocity.y = 0;
                controller.Move(velocity * Time.fixedDeltaTime);

                // On detection it halts for 0.5 s, then starts "attack4" and the tail's
                // "attack_in" before handing over to EyeLaserProc.
                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    _localActionCount = 0;
                    _localActionTime = 0.5f;//停止時間
                    animeSet("wait");
                    _tail.PlayMotion("wait");
                    _Phase++;
                }
                break;
            case 2://検出後の停止
                if (_localActionTime <= 0.0f)
                {
                    animeSet("attack4");
                    _tail.PlayMotion("attack_in");
                    _localActionCount = 0;
                    _localActionTime = 1.5f;
                    _Phase++;
                }
                break;
            case 3:
                EyeLaserProc();
                break;
            case 4://攻撃終了、おわって待機
                break;
        }
    }

    void EyeLaserProc()
    {
        // Head position is read every step, so the beam origin follows the head's motion.
        Vector3 _hPos = transform.GetChild(0).gameObject.transform.position;
        Vector3 _bPos = transform.position;
        float _limitTime = 2.0f;

        switch (_localActionCount)//メデューサビーム発射
        {
            case 0://頭位置の確定
                // Waits for the head's trigger, then spawns prefab 2 at 180 - 10 * direction
                // degrees (170 facing right), 0.9 ahead of and 3.4 above the head, with a 0.3 s
                // awake timer.
                if (_head._AttackTriger)
                {
                    _breathAngle = 180 + (_direction * -10);
                    GameObject _bBreath = _endDirector.GetObjects()._enemyBullets[2];
                    EyeLaserControl _eps = Instantiate(_bBreath).GetComponent<EyeLaserControl>();
                    _eps.SetAngle(_breathAngle, _hPos.x + (_direction * 0.9f), _hPos.y + 3.4f);
                    _eps.SetAwakeTimer(0.3f);
                    _laser = _eps;
                    //アングル作成
                    _localActionTime = _limitTime;//攻撃時間
                    _localActionCount++;
                }

                break;
            case 1:
                if (_localActionTime >= 0.0f)
                {
                    // Turns by -direction * 70 degrees per second, 140 degrees over the 2 s limit.
                    // The origin is raised by the angle's distance from 180 divided by 220; e.g.
                    // facing right after 1 s the angle is 100 and the lift is about 0.36.
                    _breathAngle += Time.fixedDeltaTime * 140 / _limitTime * _direction * -1.0f;
                    float height = 0.0f;
                    if (_direction < 0)
                    {
                        height = (_breathAngle - 180.0f) / 220.0f;
                    }
                    else
                    {
                        height = (180.0f - _breathAngle) / 220.0f;
                    }
                    _laser.SetAngle(_breathAngle, _hPos.x + (_direction * 0.9f), _hPos.y + 3.4f + height);

                }
                else//ブレス終了
                {
                    float height = 0.0f;
                    if (_direction < 0)
                    {
                        height = (_breathAngle - 180.0f) / 220.0f;
                    }
                    else
                    {
                        height = (180.0f - _breathAngle) / 220.0f;
                    }
                    _laser.SetAngle(_breathAngle, _hPos.x + (_direction * 0.9f), _hPos.y + 3.4f + height);
                    // Gives the beam a 0.2 s end timer and drops the reference; stage 2 then waits
                    // 0.3 s before returning to "wait" in phase 4.
                    _laser.SetEndTimer(0.2f);
                    _localActionCount++;
                    _localActionTime = 0.3f;
                    _laser = null;
                }
                break;
            case 2:
                if (_localActionTime <= 0.0f)
                {
                    animeSet("wait");
                    _tail.PlayMotion("wait");
                    _Phase++;
                }
                break;
        }


    }

    void BronzeGolemProc()
    {
        //0:登場準備
        //1:歩行
        //2:攻撃->剣発射
        //3:終了&待ち
        //10:動き出し
        switch (_Phase)
        {
            case 0://初期location登録
                getEndtDirector();
                // Places the golem at x = -20 when _direction is 0 or more, else +20, at y = -5.
                // After detection it plays "attack5a" for 0.8 s, fires once and stays in phase 3,
                // which has no case.
                int _hyDirection = -20;

                if (_direction < 0)
                {
                    _hyDirection = 20;
                }
                Vector3 _hPos = transform.position;
                _hPos.x = _hyDirection;
                _hPos.y = -5;
                transform.position = _hPos;
                animeSet("walk");
                _Phase++;
                break;
            case 1://歩行
                velocity.x = moveSpeed * _direction;
                velocity.y = 0;
                controller.Move(velocity * Time.fixedDeltaTime);

                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    _localActionCount = 0;
                    _localActionTime = 0.8f;
                    animeSet("attack5a");
                    _Phase++;
                }
                break;
            case 2://待ち時間。ぶき発射
                if (_localActionTime <= 0.0f)
                {
                    SwordVigor();
                    _Phase++;
                }
                break;
            case 10://攻撃終了、出番まで待機で戻す
                animeSet("walk");
                _Phase = 1;
                break;
        }
    }

    /// <summary>
    /// The _localActionCount check allows one sword per attack. It spawns prefab 3, 4.5 ahead and 3
    /// up, and passes the inherited _director.
    /// </summary>
    void SwordVigor()
    {
        Vector3 _hPos = transform.position;
        if (_localActionCount == 0)
        {
            GameObject _bBreath = _endDirector.GetObjects()._enemyBullets[3];
            EnemyBulletSwordVigor _EbS = Instantiate(_bBreath).GetComponent<EnemyBulletSwordVigor>();
            _EbS._director = _director;
            _EbS._parent = null;
            _EbS.SetPosition(_direction, _hPos.x + (_direction * 4.5f), _hPos.y + 3.0f);
            _localActionCount++;
        }

    }

    /// <summary>
    /// Starts at x = -20 when _direction is 0 or more, else +20, at y = 0, and records that x as
    /// the last spawn point.
    /// </summary>
    void SpiderGeneratorProc()
    {
        switch (_Phase)
        {
            case 0:
                getEndtDirector();
                int _hyDirection = -20;

                if (_direction < 0)
                {
                    _hyDirection = 20;
                }
                Vector3 _hPos = transform.position;
                _hPos.x = _hyDirection;
                _hPos.y = 0;
                _ActionPosX = _hyDirection;
                transform.position = _hPos;
                _Phase++;
                break;
            case 1:
                Vector3 _mPos = transform.position;
                // Time.deltaTime read inside FixedUpdate gives the fixed step, so this moves at
                // moveSpeed per second by writing the transform directly.
                _mPos.x += moveSpeed * _direction * Time.deltaTime;
                transform.position = _mPos;
                float _lineX = 3.2025f;

                // Every detection is reset, but a spider spawns only after the generator has moved
                // more than 3.2025 units past the last spawn. E.g. facing right from -20, the
                // first spawn happens once x is past -16.7975, placing the spider 3.2025 ahead.
                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    _Sencer.GetComponent<EDCsencer>().FindReset();
                    if ((_direction > 0) && (_ActionPosX < _mPos.x - _lineX))
                    {
                        CreateSpider(_mPos.x + _lineX);
                        _ActionPosX = _mPos.x;
                    }
                    if ((_direction < 0) && (_ActionPosX > _mPos.x + _lineX))
                    {
                        CreateSpider(_mPos.x - _lineX);
                        _ActionPosX = _mPos.x;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Spawns prefab 5 at height 10 above the given x.
    /// </summary>
    void CreateSpider(float z_x)
    {
        GameObject _go = _endDirector.GetObjects()._enemyBullets[5];
        EnemyCreditsSpider _cc = Instantiate(_go).GetComponent<EnemyCreditsSpider>();
        _cc.SetPosition(z_x, 10);

    }

    void StoneGolemProc()
    {
        switch (_Phase)
        {
            case 0:
                // Phase 1 only delays the walk by one step.
                animeSet("wait");
                Vector3 _sPos = _animater.transform.localPosition;
                _animater.transform.localPosition = _sPos;
                _Phase++;
                break;
            case 1://描画開始待ち
                _Phase++;
                break;
            case 2:
                // Walks at three times moveSpeed until the sensor finds a target.
                velocity.x = moveSpeed * _direction * 3;
                velocity.y = 0;
                controller.Move(velocity * Time.fixedDeltaTime);

                if (_Sencer.GetComponent<EDCsencer>().isFindTarget())
                {
                    _Phase++;
                }
                break;
            case 3:
                // Tweens the animator's object to local y = 0 with a bounce over 1 s; the 1.1 s
                // timer lets the tween finish before the attack.
                _animater.transform.DOLocalMoveY(0, 1.0f).SetEase(Ease.OutBounce);
                _localTimer = 1.1f;
                _Phase++;
                break;
            case 4:
                if (_localTimer <= 0.0f)
                {
                    _Phase = 10;
                }
                break;

            case 10:
                // Starts a single attack in the same way CommonProc does.
                animeSet("attack");
                _Sencer.GetComponent<EDCsencer>().FindReset();
                _bulletTriger = true;
                _attackTimer = _srd_attackInterval;
                _Phase++;
                break;
            case 11:
                //当たり判定用Gateを検出
                if (_ActionGate)
                {
                    // Waits for the gate trigger, fires bullet 4 once, then parks in phase 12,
                    // which has no case.
                    _attackTriger = _ActionGate._AttackTriger;
                }
                //スタンリリースで発射
                if (_attackTriger)
                {
                    _bulletTriger = false;

                    int _ID = 4;
                    bulletCreate(_ID);
                    _Phase++;
                }
                break;
        }
    }

}
