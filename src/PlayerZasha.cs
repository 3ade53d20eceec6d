/*
 * Runs a second controllable character as a state machine over P2ST. Update samples the gamepad
 * into arrays, and FixedUpdate turns those samples into press edges, then runs state checks,
 * jumping, attacking and charging, rush travel, teleport, Controller2D movement, animation, wall
 * correction and position clamping, in that order. Position and facing come from the object named
 * "Player" on the first physics step after init. Respawn, teleport and exit all start a
 * BloodPointerFreeManager effect, and deadProc later moves the body to the director's player.
 * localInitialize must run before FixedUpdate, and its guard lets both Start and Activate call it.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class PlayerZasha : MonoBehaviour {
    //　Player２の処理
    public GameObject _master;

    /// <summary>
    /// Child objects switched on and off by state. _DrawBody carries the Animator and
    /// SpriteRenderer, _HitBody is active while the character can be hit, _AttackBody is shown only
    /// during RUSH, and _WallBody is shown while charging. _Shot is kept inactive and serves as the
    /// template that Instantiate clones.
    /// </summary>
    public GameObject _DrawBody;
    public GameObject _HitBody;
    public GameObject _AttackBody;
    public GameObject _WallBody;
    public GameObject _Shot;
    public GameObject _PlatFormer;

    public int _GamePadID=1;

    public BloodPointerFreeManager _blood;
    public ZashaCamera _camera;
    public ParticleSystem _soul;

    /// <summary>
    /// Read only once, in localInitialize, to derive gravity and jumpVelocity, so changing them
    /// after init has no effect. With the defaults 4.4 and 0.4: gravity = -(2*4.4)/0.16 = -55 and
    /// jumpVelocity = 55*0.4 = 22.
    /// </summary>
    [SerializeField]
    public float jumpHeight = 4.4f;
    [SerializeField]
    public float timeToJumpApex = 0.4f;

    /// <summary>
    /// SmoothDamp times for horizontal speed. The grounded value is shorter, so speed reaches its
    /// target faster on the ground than in the air. moveSpeed is the target speed in units per
    /// second at full stick.
    /// </summary>
    float accelerationTimeAirborne = .2f;
    float accelerationTimeGrounded = .07f;
    float moveSpeed = 7;
    /// <summary>
    /// The state decides which routine moves the body. normalPysics moves it only in NORMAL, JUMP,
    /// DEAD, ATTACK and TAME, and RushMove moves it in RUSH and BOUND.
    /// </summary>
    public enum P2ST
    {
        NORMAL,
        TAME,
        ATTACK,
        RUSH,
        DUSH,
        BOUND,
        SUMMON,
        JUMP,
        DEAD,
        REGENERATE,
        CALL,//動いているプレイヤーのいた地点へジャンプで帰ってくる
        EXIT,
    };
    /// <summary>
    /// Sign of the current horizontal input: -1, 0 or 1. _direction (facing) takes this value on
    /// the ground, and also when a jump or attack starts with the stick held.
    /// </summary>
    int _key;
    bool _isGround = true;

    float gravity;
    float jumpVelocity;

    Vector3 velocity;

    float velocityXSmoothing;

    /// <summary>
    /// Horizontal speed kept while airborne; each airborne step of normalPysics copies it into
    /// velocity.x.
    /// </summary>
    private float _JumpVector;
    /// <summary>
    /// Counts only jumps started in the air, and ground contact resets it. jumpAction requires it
    /// below 1, so at most one air jump happens between landings.
    /// </summary>
    private int _jumpCount;
    private int _dushCount;
    /// <summary>
    /// _boundCounter keeps BOUND for at least two steps even on the ground. _boundTimer blocks
    /// starting an attack during the first 0.3 s of a bounce.
    /// </summary>
    private int _boundCounter;
    private float _boundTimer;
    /// <summary>
    /// Cooldown between jumps; jumpAction sets it to 0.3 s and counts it down to zero.
    /// </summary>
    private float _jumpWait;

    int _direction = 1;//方向判定
    private float _dushPower;
    float _chargeTime;
    int _chargeLevel;
    /// <summary>
    /// 0 for a horizontal attack, 1 for an upward one. It is chosen from a vertical stick value
    /// above 0 when the attack starts, and it also picks the bounce type in Bound.
    /// </summary>
    float _attackV;
    float _attackTime;
    /// <summary>
    /// One shared countdown for DEAD (starts at 2 s), REGENERATE and CALL.
    /// </summary>
    float _deadTimer;
    /// <summary>
    /// Position at the start of the latest rush step. The rush ends by snapping the body back here.
    /// </summary>
    Vector3 _lastPos;

    /// <summary>
    /// Animator speed saved when pausing. -1 means no speed is saved.
    /// </summary>
    float _pauseTime=-1f;

    Controller2D controller;
    private BoxCollider2D _colider;

    //System
    private GameDirector _director;
    private Animator _animator;
    private SoundManager _sound;

    //Status
    private string _animeName;
    private float _animeTime;
    private float _attackTimer;
    private float _seTimer;//サウンドエフェクト再生間隔
    /// <summary>
    /// Counts down every unpaused step. While above zero it blocks hits and deadStart, and
    /// InvincibleAlpha draws the body at alpha 0.3.
    /// </summary>
    private float _invincibleTime;//無敵判定
    /// <summary>
    /// How long the attack button has been held; isAttackButton treats a hold under 0.17 s as a
    /// press.
    /// </summary>
    private float _trigerTimer;

    /// <summary>
    /// True until the first expiry of _deadTimer in REGENERATE or CALL, which moves the body to the
    /// player. After that, deadProc waits for the "wait" animation.
    /// </summary>
    private bool _regenerateSetup;

    private ZashaRushCollision _AttackCol;

    P2ST _state;
    /// <summary>
    /// Makes the first FixedUpdate after init copy the position and facing from _master.
    /// </summary>
    bool _firstActive;
    bool _isInit=false;
	// Use this for initialization
	void Awake () {
        // In PLAY_L mode the object turns off its camera and itself at once, passing true for the
        // camera's init flag.
        if( GameDirector._gameMode == GameDirector.GameMode.PLAY_L)
        {
            Disenable(true);
        }

        // Soul particles stay stopped until deadProc starts them during death.
        _soul.Stop();
    }
    void Start () {
        localInitialize ();
    }
	/// <summary>
	/// Returns at once after the first call. Otherwise it derives the jump physics, caches
	/// components, hides the attack, wall and shot bodies, and sets the normal collider (offset y
	/// 0.7, size 1.5 x 1.4). RushMove sets that same collider again on every step outside RUSH.
	/// </summary>
	void localInitialize()
    {
        if (_isInit)
        {
            return;
        }
        _isInit = true;
        gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;

        // The first child of _AttackBody must carry ZashaRushCollision; its _hitObj flag ends a
        // rush.
        _AttackCol = _AttackBody.transform.GetChild(0).gameObject.GetComponent<ZashaRushCollision>();
        controller = GetComponent<Controller2D>();
        _AttackBody.SetActive(false);
        _WallBody.SetActive(false);
        _Shot.SetActive(false);
        _animator = _DrawBody.GetComponent<Animator>();

        _sound = SoundManager.Instance;

        _colider = this.GetComponent<BoxCollider2D>();
        var z_offset = _colider.offset;
        z_offset.y= 0.7f;
        _colider.offset = z_offset;
        Vector2 zz_size = _colider.size;
        zz_size.x = 1.5f;
        zz_size.y = 1.4f;
        _colider.size = zz_size;

        // FixedUpdate, isPause and the respawn code all read _director, so an object named
        // "Director" with a GameDirector must exist before the first physics step.
        getDirector();
        _soul.Stop();

        _firstActive = true;
    }
	
	// Update is called once per frame
	void Update () {
        _GamePadID = 0;

        // Slots 0 to 4 hold Attack, Jump, Special, L and R, and axis slots 0 and 1 hold horizontal
        // and vertical. fixeInputUpdate does the press-edge detection at physics rate, from
        // whatever these arrays last held.
        _inputButtons[ 0 ] = InputEX.GetButton(_GamePadID, "Attack");
        _inputButtons[ 1 ] = InputEX.GetButton(_GamePadID, "Jump");
        _inputButtons[ 2 ] = InputEX.GetButton(_GamePadID, "Special");
        _inputButtons[ 3 ] = InputEX.GetButton(_GamePadID, "L");
        _inputButtons[ 4 ] = InputEX.GetButton(_GamePadID, "R");

        _inputAxis[ 0 ] = InputEX.GetAxisRaw(_GamePadID, "Horizontal");
        _inputAxis[ 1 ] = InputEX.GetAxisRaw(_GamePadID, "Vertical");
    }
	private void FixedUpdate()
	{
        // Runs once, on the first physics step after localInitialize sets the flag.
        if (_firstActive)
        {
            PositionSet();
            _firstActive = false;
        }
        // Edges are computed before the pause check. A button held through a pause therefore
        // counts as already held when play resumes, not as a new press.
        fixeInputUpdate();
        //効果音タイマー
        if (_seTimer>0f)
        {
            _seTimer-= Time.fixedDeltaTime;
        }


        // isPause also freezes the animator. DOPause and DOPlay pause and resume DOTween tweens on
        // this transform.
        if (isPause())
        {
            this.transform.DOPause();
            return;
        }
        this.transform.DOPlay();

        // A progress block, EXIT and SUMMON each stop all further work for the step. A tween that
        // is already playing keeps running.
        if (_director.isProggressBlock())
        {
            return;
        }
        if (_state== P2ST.EXIT)
        {
            return;
        }
        if (_state == P2ST.SUMMON)
        {
            return;
        }
        _animeTime += Time.fixedDeltaTime;

        // deadProc returns true for DEAD, REGENERATE and CALL, and those states skip all input and
        // movement below.
        if (deadProc())
        {
            return;
        }

        if ( _invincibleTime > 0f )
        {
            _invincibleTime -= Time.fixedDeltaTime;
        }

        
        // These collision flags describe the result of the previous controller.Move call.
        _isGround = controller.collisions.below;

        if (_isGround)
        {
            _jumpCount = 0;
            _dushCount = 0;
        }

        // Touching a ceiling or floor cancels vertical speed, but not in BOUND. That lets the
        // upward speed set by Bound survive a step that starts on the ground.
        if ( controller.collisions.above || controller.collisions.below)
        {
            if (_state != P2ST.BOUND)
            {
                velocity.y = 0;
            }
        }

        StateCheck();

        //入力
        Vector2 z_input = new Vector2(_inputAxis[ 0 ], _inputAxis[ 1 ]);

        //方向の補正
        if (_state != P2ST.RUSH)
        {
            // In RUSH, _key and facing are left as they are, so the rush keeps its direction.
            // Outside RUSH, facing follows the stick only on the ground.
            if (z_input.x < 0)
            {
                _key = -1;
            }
            if (z_input.x > 0)
            {
                _key = 1;
            }
            if (z_input.x == 0)
            {
                _key = 0;
            }
            if (_key != 0 && _isGround)
            {
                _direction = _key;
            }
        }

        // Target horizontal speed. In the air it becomes full speed times _key, so partial tilt
        // has no effect there. z_shotMoveX keeps the analog value and is passed to RushMove for
        // steering during BOUND.
        float z_limitX = z_input.x * moveSpeed;

        float z_shotMoveX = z_limitX;

        if (!_isGround)
        {
            z_limitX = _key * moveSpeed;
        }

        //ジャンプ
        jumpAction();
        //Bound アタック
        AttackAction2();
        //レイシュートの移動
        RushMove(z_shotMoveX);
        //テレポート
        Teleport();

        //Move Affect
        normalPysics(z_limitX);

        //アニメコントローラーの処理
        AnimeControl();

        // Runs after this step's move, so the velocity passed to player one comes from the current
        // step.
        PlatFormPysics();
        //無敵時間の処理
        InvincibleAlpha();
        //移動後の地形位置補正
        CheckWallUpDate();
        //リミットチェック
        RimitCheck();
    }

    /// <summary>
    /// Smooths velocity.x toward the given target, applies gravity and moves through Controller2D.
    /// It only acts in the listed states, and TAME forces the target to zero.
    /// </summary>
    void normalPysics(float z_velocityX)
    {
        if(_state==P2ST.NORMAL||_state==P2ST.JUMP||_state==P2ST.DEAD ||_state==P2ST.ATTACK||_state==P2ST.TAME)
        {
            if (_state == P2ST.TAME){
                z_velocityX = 0f;
            }
            //ジャンプの計算
            float z_targetVeloX = z_velocityX;

            velocity.x = Mathf.SmoothDamp(velocity.x, z_targetVeloX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

            if( _isGround)
            {
                // On the ground, the carried air speed becomes the average of the smoothed speed
                // and the target. Example: smoothed 3.5 and target 7 give _JumpVector 5.25. Values
                // under 0.1 are snapped to zero.
                _JumpVector = velocity.x;
                float z_jumpv = (velocity.x + z_velocityX) / 2f;
                _JumpVector = z_jumpv;
                if (Mathf.Abs(_JumpVector) < 0.1f)
                {
                    _JumpVector = 0;

                }

                if(_state==P2ST.ATTACK)
                {
                    // An attack on the ground stops horizontal motion after the smoothing step.
                    velocity.x = 0;
                }
            }else
            {
                // In the air, holding against the carried speed shrinks it by 5% per step: 7
                // becomes about 4.19 after 10 steps. With no carried speed, pressing a direction
                // gives a third of moveSpeed (7/3, about 2.33) and turns the facing.
                if((_JumpVector> 0&& _key<0)|| (_JumpVector < 0 && _key > 0))
                {
                    _JumpVector *= 0.95f;
                }else if (_JumpVector==0&& _key!=0&&_state!= P2ST.TAME)
                {
                    _JumpVector = (moveSpeed * _key)/3f;
                    _direction = _key;
                }
                velocity.x = _JumpVector;
            }

            bool z_isLand = controller.collisions.below;

            velocity.y += gravity * Time.fixedDeltaTime;

            if (!z_isLand&& controller.collisions.below)
            {
                if(!_firstLanding)
                {
                    _sound.PlaySe("landing");
                }
                _firstLanding = false;
            }

            // The only movement in these states. It also refreshes controller.collisions for the
            // next step.
            controller.Move(velocity * Time.fixedDeltaTime);
        }
    }
    //ダッシュの移動に関する計算
    void DushMove()
    {


    }
    /// <summary>
    /// A Special press in NORMAL, JUMP or BOUND starts a teleport. The body turns invisible and
    /// gets 1 s of invincibility, and a 0.5 s blood effect runs toward the director's player.
    /// deadProc then moves the body there in REGENERATE.
    /// </summary>
    void Teleport()
    {
        if (_state == P2ST.NORMAL || _state == P2ST.JUMP||_state==P2ST.BOUND)
        {//通常時
            if (_inputButtonsDown[ 2 ])
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0020");
                _state = P2ST.REGENERATE;
                Vector3 z_myPos = transform.position;
                _deadTimer = 1.0f;
                _deadTimer = 0.5f;//SP
                // The effect's start point is offset by facing. Facing -1 with the defaults gives
                // x - 0.3 and y + 0.7.
                _blood.BloodSet(z_myPos.x+ _respawnOffsetX*_direction, z_myPos.y+ _respawnOffsetY, _director._player, _deadTimer);
                _regenerateSetup = true;
                _invincibleTime = 1f;
                SetBodyAlpha(0f);
            }
        }
    }
    //レイシュートの動き
    void RushMove(float z_movePower)
    {
        // In RUSH the body moves 20 units per second, along its facing, or straight up when
        // _attackV is nonzero. A step counts as a stall when the body moved less than 19*dt since
        // the last step, for example after a clamp or wall correction. With dt 0.02 a free step
        // moves 0.4, and the stall threshold is 0.38.
        if (_state== P2ST.RUSH)
        {
            // The rush ends on a hit or on the third stall. "shothit" plays only for a stall
            // ending. The body returns to the last start position, the normal drawing is restored,
            // and Bound follows.
            if(_AttackCol._hitObj || _rushCounter>2)
            {
                if(!_AttackCol._hitObj)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                }
                transform.position = _lastPos;
                _AttackBody.SetActive(false);
                _DrawBody.SetActive(true);
                _state = P2ST.NORMAL;
                Bound();
            }
            else
            {
                Vector3 z_pos = transform.position;
                if(Vector3.Distance(z_pos,_lastPos)< 19*Time.fixedDeltaTime)
                {
                    _rushCounter++;
                }
                _lastPos = z_pos;
                if (_attackV == 0)
                {
                    z_pos.x += _direction * 20 * Time.fixedDeltaTime;
                }else
                {
                    z_pos.y += 20 * Time.fixedDeltaTime;
                }
                
                transform.position = z_pos;
            }

            // During RUSH the collider shrinks to 1 x 1 with offset y 1. Every other step restores
            // the normal shape.
            var z_offset = _colider.offset;
            z_offset.y = 1f;
            _colider.offset = z_offset;
            Vector2 zz_size = _colider.size;
            zz_size.x = 1;
            zz_size.y = 1f;
            _colider.size = zz_size;
        }else
        {
            var z_offset = _colider.offset;
            z_offset.y = 0.7f;
            _colider.offset = z_offset;
            Vector2 zz_size = _colider.size;
            zz_size.x = 1.5f;
            zz_size.y = 1.4f;
            _colider.size = zz_size;
        }

        // BOUND runs its own gravity and move. The analog input adds 60% of its speed for this
        // move only, then 3% stays in velocity.x. Full stick (7) adds 4.2 to the move and 0.21 per
        // step to the stored speed. Landing ends BOUND only after the two-step counter runs out.
        if(_state== P2ST.BOUND)
        {
            _boundTimer -= Time.fixedDeltaTime;
            if (_boundCounter > 0)
            {
                _boundCounter--;
            }
            if(_isGround&& _boundCounter<=0)
            {
                _state = P2ST.NORMAL;
            }
            velocity.y += gravity * Time.fixedDeltaTime;
            float zz_veloX = velocity.x;
            velocity.x += z_movePower *0.6f;
            controller.Move(velocity * Time.fixedDeltaTime);
            velocity.x = zz_veloX;

            velocity.x += z_movePower * 0.03f;
        }

    }
    //バウンドメソッド
    void Bound()
    {
        // A horizontal rush knocks the body back against its facing at moveSpeed/1.5 (about 4.67).
        // An upward rush has no horizontal speed and nudges the body down 0.2. Both rise at
        // jumpVelocity/1.5, about 14.67 with the defaults, and the smoothing state is reset so
        // SmoothDamp starts fresh afterwards.
        _isGround = false;
        if (_attackV != 0)
        {
            velocity.x = 0;
            Vector3 z_adjust = new Vector3(0f, -0.2f, 0f);
            transform.Translate(z_adjust);
        }
        else
        {
            _JumpVector = (_direction*(-1)) * (moveSpeed / 1.5f);
            velocity.x = _JumpVector;
        }
        
        velocity.y = jumpVelocity/1.5f ;
        velocityXSmoothing = 0;
        _state = P2ST.BOUND;
        _boundCounter = 2;
        _boundTimer = 0.3f;
        animeSetForce("bound");
    }
    void AnimeControl()
    {
        // Only NORMAL and TAME choose an animation here; other states set theirs when they start.
        // In TAME the name comes from ground or air, then _attackV, then charge level. In the air
        // only levels 0 and 1 have a clip, so any other level keeps the current animation.
        switch (_state)
        {
            case P2ST.NORMAL:
                if(_inputAxis[0]!= 0)
                {
                    animeSet("walk");
                }
                else
                {
                    animeSet("wait");
                }
                break;
            case P2ST.TAME:
                if (!_isGround)
                {
                    if (  _chargeLevel == 0 )
                    {
                        animeSet("tame3a");
                    }
                    if ( _chargeLevel == 1 )
                    {
                        animeSet("tame3b");
                    }
                }
                else
                {
                    if (  _attackV == 0 )
                    {
                        if (  _chargeLevel == 0 )
                        {
                            animeSet("tame1a");
                        }
                        if (  _chargeLevel == 1 )
                        {
                            animeSet("tame1b");
                        }
                        if (  _chargeLevel == 2 )
                        {
                            animeSet("tame1c");
                        }
                    }
                    else
                    {
                        if ( _chargeLevel == 0 )
                        {
                            animeSet("tame2a");
                        }
                        if ( _chargeLevel == 1 )
                        {
                            animeSet("tame2b");
                        }
                        if ( _chargeLevel == 2 )
                        {
                            animeSet("tame2c");
                        }
                    }
                }
                break;
            case P2ST.ATTACK:
                break;
            case P2ST.RUSH:
                break;
            case P2ST.DUSH:
                break;
            case P2ST.BOUND:
                break;
            case P2ST.SUMMON:
                break;
            case P2ST.JUMP:
                break;
            case P2ST.DEAD:
                break;
            default:
                break;
        }
        // Facing is applied after every step that gets this far.
        AffexctionDirection();
    }
    void StateCheck()
    {
        // Landing is the only thing that turns JUMP back into NORMAL.
        if(_state== P2ST.JUMP)
        {
            if (_isGround)
            {
                _state= P2ST.NORMAL;
            }
        }
    }
    void AffexctionDirection()
    {

        // The absolute value is taken first, so the sign of scale x alone shows facing and mirrors
        // every child body.
        Vector3 z_scaleBuf = transform.localScale;

        z_scaleBuf.x = Mathf.Abs(z_scaleBuf.x);
        if( _direction < 0)
        {
            z_scaleBuf.x *=-1;
        }
        transform.localScale = z_scaleBuf;
    }
    //被弾処理
    public void OnHitProc(Collider2D z_collision)
    {
        // Hits are ignored in DEAD, REGENERATE, SUMMON and CALL, and while invincible. Only
        // colliders tagged "Enemy" are handled.
        if(_state== P2ST.DEAD||_state== P2ST.REGENERATE||_state== P2ST.SUMMON||_state== P2ST.CALL)
        {
            return;
        }
        if(_invincibleTime>0)
        {
            return;
        }

        //敵や敵の弾と接触
        if (z_collision.tag == "Enemy")
        {
            // While charging, an enemy contact only plays the counter sound and does not kill.
            if (_state == P2ST.TAME)
            {
                PlayCounterSE();
            }
            else
            {
                EnemyActionE01 z_enmis = z_collision.GetComponent<EnemyActionE01>();
                if (z_enmis)
                {
                    if (z_enmis._unTouchable)
                    {
                        //消えてる奴に当たったら何もしない
                        return;
                    }
                    // An enemy kills only when its own check allows player damage. The "Dog" enemy
                    // also plays an extra sound first.
                    if (z_enmis.isPlayerDamageValid())
                    {
                        if (z_enmis._enName == "Dog")
                        {
                            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0018");
                        }
                        //デバッグ出力
                        Debug.Log("enemy state = " + z_enmis.GetEnemyState());
                        //敵の状態が　キャンセル可能以上の時のみ

                        deadStart();
                    }
                }
                else
                {
                    //シールドの判定
                    BulletShield z_shiele = z_collision.GetComponent<BulletShield>();
                    // For a collider without EnemyActionE01, a BulletShield whose _PlayerHit is
                    // false is ignored. Any other enemy-tagged collider kills.
                    if (z_shiele)
                    {
                        if(!z_shiele._PlayerHit)
                        {
                            return;
                        }
                    }

                    deadStart();
                }
            }
        }
    }
    /// <summary>
    /// Public entry to death. It does nothing while invincible or already dead, and otherwise
    /// starts a 2 s death timer at phase 0.
    /// </summary>
    public void deadStart()
    {
        //自機の無敵
        if (_invincibleTime> 0)
        {
            return;
        }
        if (_state == P2ST.DEAD)
        {
            return;
        }
        //SE
        _state = P2ST.DEAD;
        _deadTimer = 2.0f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0028");
        _deadPhase = 0;
        animeSet("dead");
    }
    //死亡判定
    int _deadPhase;
    /// <summary>
    /// Timeline of DEAD from 2.0 s: below 1.7 s (0.3 s in) the soul particles start once. Below 1.0
    /// s the alpha equals the time left, fading to 0. At 0, a stock of 0 or more switches to
    /// REGENERATE. With a negative stock the body stays in DEAD with the timer at or below zero.
    /// </summary>
    bool deadProc()
    {
        if (_state == P2ST.DEAD)
        {
            _deadTimer -= Time.fixedDeltaTime;
            switch (_deadPhase)
            {
                case 0:
                    if (_deadTimer < 1.7f)
                    {
                        _soul.Play();

                        _deadPhase++;
                    }
                    break;
                default:
                    break;
            }

            if (_deadTimer < 1.0f)
            {
                float z_alpha = _deadTimer;
                if (z_alpha < 0f)
                {
                    z_alpha = 0f;
                }
                SetBodyAlpha(z_alpha);
            }

            if (_deadTimer <= 0f)
            {
                //死亡状態からリスポーンへ
                if( GameDirector._playerStock >= 0)
                {
                    _state = P2ST.REGENERATE;
                    Vector3 z_myPos = transform.position;
                    _blood.BloodSet(z_myPos.x + _respawnOffsetX * _direction, z_myPos.y + _respawnOffsetY, _director._player, 1.0f);
                    transform.localScale = new Vector3(1, 1, 1);
                    // The death animation is set to its halfway point for the respawn wait, and
                    // the scale is reset to face right.
                    _animator.Play("dead", 0, 0.5f);
                    _soul.Stop();

                    _deadTimer = 1.0f;
                    // 2 s of invincibility starts here and counts down during REGENERATE. Once
                    // back in NORMAL, InvincibleAlpha shows whatever remains of it.
                    _invincibleTime = 2.0f;
                    _regenerateSetup = true;
                }

            }
            return true;
        }
        else if (_state == P2ST.REGENERATE|| _state == P2ST.CALL)
        {
            // REGENERATE and CALL have two phases. The first expiry moves the body to the player,
            // stops all motion, plays "call" and restores full alpha. On later steps the timer
            // stays expired, the body is centered between nearby walls, and it returns to NORMAL
            // once the animator reaches "wait".
            _deadTimer -= Time.fixedDeltaTime;
            if (_deadTimer <= 0f)
            {
                if(_regenerateSetup)
                {
                    _regenerateSetup = false;
                    //SE
                    Vector3 z_pos;
                    z_pos = _director._player.transform.position;
                    transform.position = z_pos;
                    _JumpVector = 0;
                    velocity.x = 0;
                    velocity.y = 0;
                    animeSet("call");

                    SetBodyAlpha(1f);

                }
                else
                {
                    CheckFrontAndBackWall();
                    if (isAnime("wait"))
                    { 
                        _state = P2ST.NORMAL;
                        animeSet("wait");
                        _JumpVector = 0;
                        velocity.x = 0;
                        velocity.y = 0;
                    }
                }
            }
            return true;
        }
        return false;
    }
    //ゲームディレクターを取得する
    void getDirector()
    {
        // Both lookups use object names. _master must carry a Player component, because
        // PositionSet and the attack code read it.
        GameObject z_direcotor = GameObject.Find("Director");
        if (z_direcotor)
        {
            _director = z_direcotor.GetComponent<GameDirector>();
        }
        _master = GameObject.Find("Player");
    }
    //位置情報をプレイヤー１から引き継ぐ
    void PositionSet()
    {
        //マスター情報取得
        Vector3 z_pos = _master.transform.position;

        transform.position = z_pos;
        // Copies player one's facing and applies it to the scale at once.
        _direction = _master.GetComponent<Player>().GetDirection();
        AffexctionDirection();
    }
    bool animeSet(string z_tag, string z_se = "")
    {
        // Restarts only when the animator is not already in that state, so calling this every step
        // does not replay the clip. _animeTime resets only when the name changes, and the sound
        // plays only when the clip starts.
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName(z_tag))
        {
            if (_animeName != z_tag)
            {
                _animeTime = 0;
            }
            _animeName = z_tag;
            _animator.Play(z_tag);
            if (z_se != "")
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(z_se);
            }

            return true;
        }
        return false;
    }
    //アニメの再生
    bool isAnime(string z_tag)
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName(z_tag))
        {
            return true;
        }
        return false;
    }
    //アニメの強制再生
    bool animeSetForce(string z_tag, string z_se = "")
    {
        // Always restarts the clip, even if it is already playing. Used for jump and bound, which
        // must replay.
        if (_animeName != z_tag)
        {
            _animeTime = 0;
        }
        _animeName = z_tag;
        _animator.Play(z_tag);
        if (z_se != "")
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(z_se);
        }
        return true;
    }
    //入力判定
    bool[] _inputButtons = new bool[ 8 ];
    /// <summary>
    /// Arrays hold eight slots, and the loops below use slots 0 to 4.
    /// </summary>
    bool[] _inputButtonsDown = new bool[ 8 ];
    bool[] _inputButtonsOld = new bool[ 8 ];
    float[] _inputAxis = new float[ 2 ];
    public void fixeInputUpdate()
    {
        // A "down" flag is true only on the physics step where a button is held and was not held
        // on the step before. Example: held on steps 5 to 9 gives down only on step 5.
        for (int i = 0; i < 5; i++)
        {
            _inputButtonsDown[ i ] = false;
        }
        for(int i=0;i< 5; i++)
        {
            if( _inputButtons[i] && !_inputButtonsOld[i] )
            {
                _inputButtonsDown[i] = true;
            }
        }
        for (int i = 0; i < 5; i++)
        {
            _inputButtonsOld[i] = _inputButtons[i];
        }

        // Hold time of the attack button; it resets to zero on the first step the button is up.
        if (_inputButtons[ 0 ])
        {
            _trigerTimer += Time.fixedDeltaTime;
        }
        else
        {
            _trigerTimer = 0;
        }

    }
    bool isAttackButton()
    {
        // True on the press step and while a hold is shorter than 0.17 s. With dt 0.02, the timer
        // reads 0.02 to 0.16 over the first eight held steps. So a held press still starts an
        // attack if the state allows one within that window.
        if ((_inputButtons[ 0 ]&& _trigerTimer<0.17f) || _inputButtonsDown[ 0 ])
        {//アタックボタンが押された
            return true;
        }
        return false;
    }
    protected bool isPause()
    {
        // The first paused step stores the animator speed and sets it to 0. The first unpaused
        // step restores it, with -1 marking that nothing is stored.
        if (_director.isPause())
        {
            //停止中とする
            if (_animator != null)
            {
                if (_pauseTime < 0)
                {
                    _pauseTime = _animator.speed;
                    _animator.speed = 0;
                }
            }
            return true;
        }
        else
        {
            if (_animator != null)
            {
                if (_pauseTime >= 0)
                {
                    _animator.speed = _pauseTime;
                    _pauseTime = -1;
                }
            }
        }
        return false;
    }
    void jumpAction()
    {
        // The 0.3 s cooldown counts down every step and stops at zero.
        _jumpWait -= Time.fixedDeltaTime;
        if(_jumpWait<0f)
        {
            _jumpWait = 0f;
        }
        // Allowed in NORMAL, JUMP, BOUND and DUSH. A ground jump does not count, and an air jump
        // raises the count, so only one air jump can follow.
        if (_inputButtonsDown[ 1 ] && _jumpCount <1 )
        {
            if (_state == P2ST.NORMAL || _state == P2ST.JUMP || _state == P2ST.BOUND || _state == P2ST.DUSH)
            {
                if (_jumpWait == 0f)
                {
                    animeSetForce("jump_tame");
                    if (!_isGround)
                    {
                        _jumpCount++;
                    }
                    velocity.y = jumpVelocity;
                    _isGround = false;
                    _state = P2ST.JUMP;
                    _sound.PlaySe("jump");
                    _jumpWait = 0.3f;
                    //方向の補正
                    if (_inputAxis[ 0 ] == 0)
                    {
                        // With no horizontal input, motion stops unless the director reports
                        // ice-burn, the controller is not on a bat, and no air jump has been used.
                        // Only in that case is the momentum kept.
                        if (!_director.isIceBurn() || (controller.isOnBat() || _jumpCount >= 1))
                        {
                            velocity.x = 0;
                            _JumpVector = 0;
                            _key = 0;
                        }

                    }
                    else
                    {
                        if (_inputAxis[ 0 ] < 0)
                        {
                            _key = -1;
                        }
                        if (_inputAxis[ 0 ] > 0)
                        {
                            _key = 1;
                        }
                        if (_inputAxis[ 0 ] == 0)
                        {
                            _key = 0;
                        }
                        if (_key != 0)
                        {
                            _direction = _key;
                        }
                    }

                    // A nonzero _key gives the full moveSpeed as air speed (plus or minus 7),
                    // which normalPysics applies while airborne.
                    if (_key != 0)
                    {
                        _JumpVector = moveSpeed * _key;
                    }
                }
            }

        }
    }
    /// <summary>
    /// Charge scheme: a press enters TAME with motion stopped. Holding raises the level at 0.5 s
    /// and again at 1.8333334 s. On release, level 0 returns to NORMAL, level 1 fires a ChargeBat
    /// and level 2 starts a rush. ATTACK ends after 0.5 s.
    /// </summary>
    void AttackAction()
    {
        //プレイヤーの攻撃入力
        if (_state == P2ST.NORMAL || _state == P2ST.JUMP || _state == P2ST.ATTACK||_state== P2ST.DUSH)
        {
            if (_inputButtonsDown[ 0 ])
            {

                //方向の補正
                if (_inputAxis[ 0 ] != 0)
                {
                    if (_inputAxis[ 0 ] < 0)
                    {
                        _direction = -1;
                    }
                    if (_inputAxis[ 0 ] > 0)
                    {
                        _direction = 1;
                    }
                }

                //溜めに入る
                _state = P2ST.TAME;
                _chargeTime = 0;
                _chargeLevel = 0;

                _attackV = 0;
                if (_inputAxis[ 1 ] > 0)
                {
                    _attackV = 1;
                }

                _HitBody.SetActive(false);
                _WallBody.SetActive(true);
                velocity.x = 0;
                velocity.y = 0;
                _JumpVector = 0;

                _key = 0;
            }
        }
        //プレイヤーの攻撃入力キープ
        if (_inputButtons[0] && _state == P2ST.TAME)
        {
            _chargeTime += Time.fixedDeltaTime;

            if (_chargeTime >= 0.5f && _chargeLevel==0)
            {
                _chargeLevel++;
            }
            if (_chargeTime >= 1.8333334f && _chargeLevel == 1)
            {
                _chargeLevel++;
            }
            velocity.x = 0;
            velocity.y = 0;
        }
        //アタックボタンのアップ判定
        if (!_inputButtons[0] && _state == P2ST.TAME)
        {
            _WallBody.SetActive(false);
            switch (_chargeLevel)
            {
                case 0:
                    _state = P2ST.NORMAL;
                    _HitBody.SetActive(true);
                    _WallBody.SetActive(false);
                    break;
                case 1:
                    _state = P2ST.ATTACK;
                    _attackTime = 0;
                    _HitBody.SetActive(true);
                    if (_attackV == 0)
                    {
                        animeSet("attack1");
                    }
                    if (_attackV == 1)
                    {
                        animeSet("attack2");
                    }
                    //チャージ弾の生成
                    Vector3 z_myPos = transform.position;
                    // The template is switched on so the clone starts active, then switched off
                    // again. Each shot takes player one's current attack ID, and the ID is then
                    // advanced.
                    _Shot.SetActive(true);
                    GameObject z_bat = Instantiate(_Shot);
                    if (_attackV == 0)
                    {
                        z_bat.transform.position = new Vector3(z_myPos.x, z_myPos.y + 1f, 0f);
                    }
                    else
                    {
                        z_bat.transform.position = new Vector3(z_myPos.x, z_myPos.y + 1.6f, 0f);
                    }
                    ChargeBat z_script_bat = z_bat.GetComponent<ChargeBat>();
                    z_script_bat.setDirection(_direction, _attackV);
                    z_script_bat._parent = _master.GetComponent<Player>();
                    z_script_bat.SetUQID(_master.GetComponent<Player>().GetAttackID());
                    _master.GetComponent<Player>().incAttackID();
                    _Shot.SetActive(false);

                    break;

                case 2:
                    _state = P2ST.RUSH;
                    _attackTime = 0;
                    _rushCounter = 0;
                    _AttackBody.SetActive(true);
                    _AttackCol.Setup(_master.GetComponent<Player>(), _direction, _attackV);
                    //アニメの開始
                    if (_attackV == 0f)
                    {
                        _AttackBody.GetComponent<Animator>().Play("shot");
                    }
                    else
                    {
                        _AttackBody.GetComponent<Animator>().Play("shot_up");
                    }

                    Vector3 z_pos = transform.position;
                    _lastPos = z_pos;

                    _DrawBody.SetActive(false);
                    _HitBody.SetActive(false);

                    break;

            }
        }

        //ステートの切り替わり
        if (_state == P2ST.ATTACK)
        {
            _attackTime += Time.fixedDeltaTime;
            if (_attackTime >= 0.5f)
            {
                _state = P2ST.NORMAL;
            }
        }
    }
    /// <summary>
    /// A press (see isAttackButton) in NORMAL, JUMP or DUSH, or in BOUND after its 0.3 s timer,
    /// starts a swing that spawns a HowlWave. Holding through the swing turns it into TAME.
    /// Releasing in TAME at charge level 1 starts a rush.
    /// </summary>
    void AttackAction2()
    {
        //プレイヤーの攻撃入力


        if (_state == P2ST.NORMAL || _state == P2ST.JUMP||_state== P2ST.DUSH|| (_state== P2ST.BOUND && _boundTimer<=0))
        {
            if (isAttackButton())
            {
                //方向の補正
                if (_inputAxis[ 0 ] != 0)
                {
                    if (_inputAxis[ 0 ] < 0)
                    {
                        _direction = -1;
                    }
                    if (_inputAxis[ 0 ] > 0)
                    {
                        _direction = 1;
                    }
                }

                // Horizontal speed stops unless the attack starts in a jump while airborne, where
                // momentum is kept.
                if (_isGround|| _state != P2ST.JUMP)
                {
                    velocity.x = 0;
                }
                //攻撃を開始
                _state = P2ST.ATTACK;
                _chargeTime = 0;
                _chargeLevel = 0;

                _attackV = 0;
                if (_inputAxis[ 1 ] > 0)
                {
                    _attackV = 1;
                }
                _HitBody.SetActive(true);
                _WallBody.SetActive(false);
                if (_attackV == 0)
                {
                    animeSet("attack1");
                }
                if (_attackV == 1)
                {
                    animeSet("attack2");
                }

                //サウンドエフェクト
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("suburi");

                HowlWave();
                _attackTime = 0f;

            }
        }
        //プレイヤーの攻撃入力キープ
        if (_inputButtons[0])
        {
            if(_state== P2ST.TAME||_state == P2ST.ATTACK)
            {
                // Charge time grows only while the button is held in TAME or ATTACK. Level 1 is
                // reached after 0.5 s of holding, and this path never raises it further.
                _chargeTime += Time.fixedDeltaTime;

                if (_chargeTime >= 0.5f && _chargeLevel == 0)
                {
                    _chargeLevel++;
                }

                if (_state == P2ST.TAME)
                {
                    velocity.y = 0;
                    if (!_isGround)
                    {
                        // Charging in the air holds the height and cuts the carried speed by 10%
                        // per step.
                        _JumpVector *= 0.9f;
                    }
                }

            }
        }

        //ステートの切り替わり
        if (_state == P2ST.ATTACK)
        {
            _attackTime += Time.fixedDeltaTime;
            if (_attackTime >= 0.2f)
            {
                // Both timers start at zero together and grow by the same dt, so they stay equal
                // only if the button was held on every step. Example with dt 0.02: held for 10
                // steps, both read 0.2 and the swing turns into TAME. Released once, the charge
                // falls behind and the swing ends at 0.48 s.
                if(_chargeTime == _attackTime)
                {
                    _state = P2ST.TAME;
                }else if (_attackTime >= 0.48f)
                {
                    _state = P2ST.NORMAL;
                }
            }
        }
        //チャージボタンのアップ判定
        if (!_inputButtons[0] && _state == P2ST.TAME)
        {
            _WallBody.SetActive(false);
            // Releasing below level 1 just returns to NORMAL. Level 1 hides the drawing and hit
            // bodies, sets up the rush collider for this direction and plays the shot animation.
            switch (_chargeLevel)
            {
                case 0:
                    _state = P2ST.NORMAL;
                    break;

                case 1:
                    _state = P2ST.RUSH;
                    _attackTime = 0;
                    _rushCounter = 0;
                    _AttackBody.SetActive(true);
                    _AttackCol.Setup(_master.GetComponent<Player>(), _direction, _attackV);
                    //アニメの開始
                    if (_attackV == 0f)
                    {
                        _AttackBody.GetComponent<Animator>().Play("shot");
                    }else
                    {
                        _AttackBody.GetComponent<Animator>().Play("shot_up");
                    }
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shot");

                    Vector3 z_pos = transform.position;
                    _lastPos = z_pos;

                    _DrawBody.SetActive(false);
                    _HitBody.SetActive(false);

                    break;

            }
        }

        // The wall body is shown only while charged (level above 0), in TAME or in a held ATTACK,
        // and the hit body is then hidden. In every other case the wall body is hidden.
        if((_state != P2ST.TAME && _state != P2ST.ATTACK) || (_state == P2ST.ATTACK && !_inputButtons[0]))
        {
            _WallBody.SetActive(false);
        }else
        {
            if (_chargeLevel > 0)
            {
                _WallBody.SetActive(true);
                _HitBody.SetActive(false);
            }
        }

        if (_state== P2ST.NORMAL)
        {
            // Any step that ends in NORMAL makes the hit body active again.
            _HitBody.SetActive(true);
        }
    }
    void HowlWave()
    {
        Vector3 z_myPos = transform.position;
        _Shot.SetActive(true);
        GameObject z_attack = Instantiate(_Shot);
        float z_x, z_y;
        bool z_topAttack=false;
        if (_attackV == 0f)
        {
            // A horizontal swing spawns 1.85 ahead at height +1. An upward swing spawns straight
            // above at +3 and is flagged as a top attack.
            z_x = transform.position.x + _direction * 1.85f;
            z_y = transform.position.y + 1f;
            z_topAttack = false;
        }else
        {
            z_x = transform.position.x;
            z_y = transform.position.y + 3.0f;
            z_topAttack = true;
        }
        z_attack.transform.position = new Vector3(z_x, z_y, 0f);
        ZashaAttack z_script_attack = z_attack.GetComponent<ZashaAttack>();
        z_script_attack._direction = _direction;
        z_script_attack._parent = _master.GetComponent<Player>();
        z_script_attack._topAttack = z_topAttack;
        z_script_attack._uqID = _master.GetComponent<Player>().GetAttackID();
        _master.GetComponent<Player>().incAttackID();

        //　非表示
        _Shot.SetActive(false);
    }
    //召喚とのやり取り
    public void SummonActive(int z_direct, int z_vDir = 0)
    {
        //死亡テレポート
        Vector3 z_pos = transform.position;
        // Hides every body and starts a 0.5 s blood effect toward the player. The caller supplies
        // the direction and vertical flag, which Bound later reads. In SUMMON, FixedUpdate returns
        // early until SummonRelease.
        _deadTimer = 0.5f;
        _blood.BloodSet(z_pos.x + _respawnOffsetX * _direction, z_pos.y + _respawnOffsetY, _director._player, _deadTimer);
        _DrawBody.SetActive(false);
        _AttackBody.SetActive(false);
        _WallBody.SetActive(false);
        _HitBody.SetActive(false);
        _direction = z_direct;
        _attackV = z_vDir;
        _state = P2ST.SUMMON;
    }
    public void SummonRelease(float z_x, float z_y)
    {
        // Places the body at the given point, shows the drawing and hit bodies, clears the jump
        // counts, then bounces using the _attackV stored by SummonActive.
        Vector3 z_pos = transform.position;
        z_pos.x = z_x;
        z_pos.y = z_y;
        transform.position = z_pos;
        _AttackBody.SetActive(false);
        _WallBody.SetActive(false);
        _HitBody.SetActive(true);
        _DrawBody.SetActive(true);
        _jumpCount = 0;
        _dushCount = 0;
        _isGround = false;
        Bound();
        AffexctionDirection();
    }
    //プレイヤーとの融合時に必要なデータ取得
    public float GetZashaPosY()
    {
        return transform.position.y;
    }

    /// <summary>
    /// Read in normalPysics to hold back the landing sound.
    /// </summary>
    bool _firstLanding = true;
    bool isPlayerOneOver()
    {
        // True only while the platform object is active in the hierarchy and the static
        // ZashaPlatform flag is set.
        if (_PlatFormer.activeInHierarchy && ZashaPlatform._onOverZasha)
        {
            return true;
        }
        return false;
    }
    void PlatFormPysics()
    {
        if (isPlayerOneOver())
        {
            // Passes this body's effective movement to player one's Player component while that
            // flag holds.
            Vector3 z_velo = controller.GetEffectiveVelocity();
            _director._player.GetComponent<Player>().PlatFormVelocity(z_velo);
        }
    }

    /// <summary>
    /// Number of stalled rush steps; three of them end the rush.
    /// </summary>
    int _rushCounter;
    void InvincibleAlpha()
    {
        // These states control alpha themselves, through deadProc, the teleport or SummonActive.
        // Otherwise alpha is 0.3 while invincible and 1 when not.
        if(_state== P2ST.REGENERATE)
        {
            return;
        }else if (_state== P2ST.CALL)
        {
            return;
        }else if (_state== P2ST.DEAD)
        {
            return;
        }else if (_state== P2ST.SUMMON)
        {
            return;
        }
        if (_invincibleTime > 0f)
        {
            SetBodyAlpha(0.3f);
        }else
        {
            SetBodyAlpha(1f);
        }
    }

    //プレイヤー1の取得
    public GameObject GetPlayerOne()
    {
        return _director._player;
    }

    void SetBodyAlpha(float z_alp)
    {
        // Changes only the alpha of the drawing body's sprite color, keeping its RGB.
        SpriteRenderer z_image = _DrawBody.GetComponent<SpriteRenderer>();
        Color z_tint = z_image.color;
        z_tint.a = z_alp;
        z_image.color = z_tint;
    }

    //防御音
    public void PlayCounterSE()
    {
        // Plays at most once every 0.05 s. FixedUpdate counts the timer down even while paused.
        if (_seTimer <= 0f)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0040");
            _seTimer = 0.05f;
        }
    }

    /// <summary>
    /// Offsets from the body's position to the start of the blood effect. X is multiplied by
    /// facing.
    /// </summary>
    [SerializeField]
    float _respawnOffsetY = 0.7f;
    [SerializeField]
    float _respawnOffsetX = 0.3f;


    private void CheckFrontAndBackWall()
    {
        // Casts 1.5 units left and right from 0.1 above the position, against the controller's
        // collision mask. A side with no hit counts as the full 1.5.
        Vector3 z_position = transform.position;
        z_position.y += 0.1f;
        //左側にレイを飛ばしてみる→自身の残り半分
        Vector3 z_directionLeft = Vector3.left;
        Vector3 z_directionRight = Vector3.right;
        float z_distality = controller.raycastOrigins.width;
        z_distality = 1.5f;
        LayerMask z_layerMask = controller.collisionMask;

        var z_hitLeft = Physics2D.Raycast(z_position, z_directionLeft, z_distality, z_layerMask);

        var z_hitRight = Physics2D.Raycast(z_position, z_directionRight, z_distality, z_layerMask);
        float z_leftD = z_distality, z_rightD = z_distality, z_halfD = z_distality / 2;
        if (z_hitLeft)
        {
            z_leftD = z_hitLeft.distance;
        }
        if (z_hitRight)
        {
            z_rightD = z_hitRight.distance;
        }

        //左側のほうが急に近くなった
        if (z_leftD <= z_halfD)
        {
            if (z_rightD >= z_halfD + (z_halfD - z_leftD))
            {
                Vector3 z_adjust = new Vector3(z_halfD - z_leftD, 0f, 0f);
                transform.Translate(z_adjust);
            }
            return;
        }
        else if (z_rightD <= z_halfD)
        {
            if (z_leftD >= z_halfD + (z_halfD - z_rightD))
            {
                Vector3 z_adjust = new Vector3(-(z_halfD - z_rightD), 0f, 0f);
                transform.Translate(z_adjust);
            }
            return;
        }
    }
    private void CheckWallUpDate()
    {
        // Wall centering runs only on steps where the effective horizontal movement is exactly
        // zero.
        if (controller.GetEffectiveVelocity().x == 0f)//かべに付着中とか
        {
            CheckFrontAndBackWall();
        }
    }
    //カメラサイズの変更メソット
    public bool isOutCameraEnable()
    {
        // False while dead with the timer expired, in REGENERATE or SUMMON, or during a progress
        // block. Otherwise true.
        if (_state== P2ST.DEAD && _deadTimer <= 0f || (_state== P2ST.REGENERATE ||_state== P2ST.SUMMON ||_director.isProggressBlock()))
        {//入力オフなど
            return false;
        }
        return true;

    }
    public bool isSeeing()
    {
        // Unlike isOutCameraEnable, any DEAD step counts as not seen.
        if( _state== P2ST.DEAD||_state== P2ST.REGENERATE||_state== P2ST.SUMMON || _director.isProggressBlock())
        {
            return false;
        }
        return true;
    }
    //カメラのInitとあわせてほか機能を無効化する
    public void Disenable(bool z_isInit=false)
    {
        // The camera is disabled first, then the GameObject, which stops Update and FixedUpdate.
        _camera.CameraDisenable(z_isInit);
        this.gameObject.SetActive(false);
    }
    public void Activate()
    {
        // Re-entry point. If player one's special shot is on, this enters SUMMON with that
        // direction. Otherwise it enters CALL, invisible with 2 s of invincibility, and deadProc
        // moves the body to the player after 0.2 s.
        localInitialize();
        if (Player._spShotON)
        {
            SummonActive((int)Player._spShotDirection);
        }else
        {
            transform.localScale = new Vector3(1, 1, 1);
            _animator.Play("dead", 0, 0.5f);
            _soul.Stop();

            _state = P2ST.CALL;
            _deadTimer = 0.2f;
            _regenerateSetup = true;
            _invincibleTime = 2.0f;
            SetBodyAlpha(0f);
        }
    }

    //EXIT離脱用
    public void ExitStart( float z_x, float z_y)
    {
        // Repeated calls in EXIT do nothing. The first call starts a 0.5 s blood effect to the
        // exit point and hides the body. From then on, FixedUpdate returns before any movement.
        if (_state == P2ST.EXIT)
        {
            return;
        }
        _ExitPos = new Vector2(z_x, z_y);
        Vector3 z_pos = transform.position;
        _blood.BloodSet(z_pos.x, z_pos.y, _ExitPos.x, _ExitPos.y,0.5f);
        SetBodyAlpha(0f);
        animeSet("wait");
        _state = P2ST.EXIT;
    }

    private Vector2 _ExitPos;

    //　移動リミットチェック
    void RimitCheck()
    {
        // Clamps the position to the box x from -15.25 to 15.25 and y from -4.0 to 24.6. A body at
        // (16, 30) ends at (15.25, 24.6).
        Vector3 z_pos = transform.position;
        if (z_pos.x < -15.25f)
        {
            z_pos.x = -15.25f;
        }
        if (z_pos.x > 15.25f)
        {
            z_pos.x = 15.25f;
        }
        if (z_pos.y < -4.0f)
        {
            z_pos.y = -4.0f;
        }
        if (z_pos.y > 24.6f)
        {
            z_pos.y = 24.6f;
        }
        transform.position= z_pos;
    }
}
