/*
 * Drives a walking or flying enemy as a state machine over EN_STATE, run once per physics step.
 * Each FixedUpdate first runs CommonHeadProc00, which handles pause, timers, the death fade, stun
 * and suck, and returns true when the rest of the step must be skipped. Otherwise normalProc picks
 * a speed from patrol, pursuit and attack rules, lets StearTurnProc reverse at walls or ledges,
 * moves through LocalPysics and the controller, then checks fall death and the idle or walk
 * animation. Damage, suckAction and trigger contacts change state between steps, sharing the
 * timers _stunTime, _animeRange, _attackInterval and _serchTime.
 */
using UnityEngine;
[RequireComponent (typeof(Controller2DEN))]

public class EnemyActionE01 : MonoBehaviour
{

    /// <summary>
    /// GetEnemyState casts these values to int, so their numbers are what callers see. SHADOW
    /// follows the shadow animation, STUN and SUCK hold the enemy until _stunTime runs out, and
    /// DEATH fades the sprite out and destroys the object.
    /// </summary>
    protected enum EN_STATE 
    {
        ST_SHADOW = 0,
        ST_WAIT = 1,
        ST_WALK = 2,
        ST_DEATH = 3,
        ST_STUN = 4,
        ST_SUCK = 5,
        // No state: never set by the base class.
        ST_NON = 6,
     }

    //=== 吸い込みアクション条件 ===
    protected int _key = 0;

    public string _enName = "";
    //-----------------
    public float jumpHeight = 4;
    public float timeToJumpApex = .4f;
    protected float accelerationTimeAirborne = .2f;
    protected float accelerationTimeGrounded = .07f;
    public float moveSpeed = 2f;
    public float moveSpeedNormal = 2f;
    public float moveSpeedMax = 2f;
    public int _life = 1;

    protected float gravity;
    protected float jumpVelocity;
    /// <summary>
    /// Carries vertical speed from one step to the next; LocalPysics overwrites x on every call.
    /// </summary>
    protected Vector3 velocity;
    protected float velocityXSmoothing;


    protected bool _isGround = true;

    public int _direction = 1;
    public bool _JumpMove = true;

    /// <summary>
    /// When false, the enemy walks off ledges instead of turning at them; walls still turn it.
    /// </summary>
    public bool _stareTurn = true;
    /// <summary>
    /// Seconds of pursuit after the last sighting; FindTarget refills _serchTime with this value.
    /// </summary>
    public float _serchTimeTarget = 2.0f;
    protected float _attackVelocity = 0.0f;
    protected float _serchTime = 0.0f;

    /// <summary>
    /// One countdown serves both stun or suck recovery and the death fade; _state decides which it
    /// means.
    /// </summary>
    protected float _stunTime = 0.0f;

    protected bool _umblera = false;
    protected int _turnCount =0;

    //=== アニメーションタイマー ===
    protected float _animeRange = 0;

    public string _attackSE = "";
    public string _stunSE = "";

    //=== 吸い込みアクション待防止用フリーズ ===
    protected float _suckStopTime = 0.0f;

    protected GameDirector _director;

    //=== 生成主 ===
    protected GameObject _GenerateParent = null;

    protected GameObject _Weapon = null;

    protected Controller2DEN controller;
    protected float _JumpVector = 0;

    protected Animator _animater = null;
    protected SpriteRenderer _sprite = null;

    /// <summary>
    /// CommonHeadProc00 clears this at the start of every step, and normalProc sets it again while
    /// an attack is playing.
    /// </summary>
    protected bool _isAttackMotion = false;

    public bool _flying = false;

    protected Vector2 _popPos;

    /// <summary>
    /// Cooldown after an attack animation ends. While an attack plays, _attackInterval is held at
    /// this value, so the countdown only begins once the attack is over.
    /// </summary>
    protected float _attackIntervalTarget = 0.05f;
    protected float _attackInterval = 0.0f;

    private int _typeID = 0;

    protected int _RaceType = 0;

    public float _fallDeathRange = 0.0f;
    public float _eyeSight = 10.0f;
    public float _attackRange = 0.0f;


    public bool _suckEnable = false;

    [HeaderAttribute("=通常状態では当たり判定がない=")]
    public bool _unTouchable=false;

    [HeaderAttribute("=不死身=")]
    public bool _immortal = false;

    [HeaderAttribute ("=攻撃用外部フラグ=")]
    public bool _attackTriger = false;

    [HeaderAttribute ("=炎で死ぬ=")]
    public bool _Cremation = false;


    [HeaderAttribute("=イベント用オブジェクト=")]
    public GameObject _EventObject = null;

    private int _EventPhase = 0;

    protected bool _popPointInit = false;

    /// <summary>
    /// While this is true, StearTurnProc returns false on its call without turning, and clears it.
    /// </summary>
    protected bool _isFirstLoop=true;

    /// <summary>
    /// ID of the last accepted attack. Damage ignores a repeat of the same ID, except -1, which is
    /// never deduplicated.
    /// </summary>
    protected int _hitID = -1;

    protected int _butTurnID = -1;

    protected EN_STATE _state;

    private SoundManager _sound;

    /// <summary>
    /// Shared counter that gives each instance a sequential _enemyCheckID; that ID appears only in
    /// the debug logs shown.
    /// </summary>
    static int _GenemyCheckID = 0;
    private int _enemyCheckID = 0;

    private bool _animeUpdate = false;

    protected bool _seaing = false;
    protected string _animeName = "";
    protected float _animePlayingTime = 0;

    /// <summary>
    /// -1 means no speed is stored; any other value is the animator speed to restore when the pause
    /// ends.
    /// </summary>
    private float _pauseTime = -1;

    /// <summary>
    /// 0 aims at _director._player and 1 at _player2. Every isPlayerSerch2 call recomputes it, and
    /// isAttackRange reads it.
    /// </summary>
    private int _targetSide = 0;

    /// <summary>
    /// Degrees above horizontal that FindTarget still accepts on the facing side.
    /// </summary>
    protected float _eyeAngleUp = 5.0f;
    //=== 遠距離攻撃差異 ===
    public float _attackType = 1.0f;

    // 初期化
    protected void Start()
    {
        controller = GetComponent<Controller2DEN>();
        controller._flying = _flying;
        // Standard jump kinematics: with jumpHeight 4 and timeToJumpApex 0.4, gravity is
        // -(2*4)/0.16 = -50 and jumpVelocity is 50*0.4 = 20.
        gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;

        if (_animater == null)
        {
            _animater = GetComponent<Animator>();
        }

        if(_sprite==null){
           _sprite = GetComponent<SpriteRenderer>();
        }

        _key = 0;

        // An optional child named Attack is the weapon hitbox. It starts hidden because
        // _attackTriger is cleared before AttackColisionsProc syncs it.
        Transform wTarget = transform.Find("Attack");
        if(wTarget){
            _attackTriger = false;
            _Weapon = wTarget.gameObject;
            AttackColisionsProc();
        }

        _sound = SingletonMonoBehaviour<SoundManager>.Instance;
        _JumpVector = 0;
        _state = EN_STATE.ST_SHADOW;


        getDirector();
        _enemyCheckID = _GenemyCheckID;
        _GenemyCheckID++;
    }

    // 毎フレーム実行
    protected void FixedUpdate()
    {
        // A true result means pause, progress block, death, stun or suck already handled this
        // step.
        if(CommonHeadProc00())return;

        normalProc();
    }



    //==
    protected void normalProc()
    {
        // Vertical speed is cleared on floor or ceiling contact, so gravity starts again from zero
        // instead of building up.
        _isGround = controller.collisions.below;

        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }


        Vector2 directionalInput = Vector2.zero;
        directionalInput.y = 0;

        directionalInput.x = _direction;

        bool closeToTarget = false;

        // Patrol speed by default. It switches to moveSpeedMax while isPlayerSerch reports
        // pursuit, and only pursuit allows an attack below.
        float targetVelocityX = directionalInput.x * moveSpeed;


        if (isPlayerSerch()){
            targetVelocityX = directionalInput.x * moveSpeedMax;
            closeToTarget =  true;
        }

        if (_director.isTutorial())
        {
            targetVelocityX = 0;
        }


        // While an attack animation plays, horizontal speed is the lunge speed captured when the
        // attack started, shrinking by 5% each step (about 36% is left after 20 steps). If
        // _animeRange has run out, the animation is forced back to walk; otherwise the attack flag
        // stays set and the cooldown stays full.
        if (isInInterrutAction())
        {
            _attackVelocity *= 0.95f;
            targetVelocityX = _attackVelocity;

            if (_animeRange <= 0)
            {

                animeSet("walk");

            }
            else
            {
                _isAttackMotion = true;
                _attackInterval = _attackIntervalTarget;
            }
        }


        // An attack starts only when the cooldown has elapsed, the target is in range and being
        // pursued, and the animator is actually in walk. The current pursuit speed becomes the
        // lunge speed.
        if(_attackInterval <=0)
        if (isAttackRange() && closeToTarget){

            if(_animater.GetCurrentAnimatorStateInfo(0).IsName("walk")){ 
                _attackVelocity = targetVelocityX;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(_attackSE);

                // _attackType 1 uses the attack state and any other value uses attack1, matching
                // the states that isInInterrutAction checks.
                if (_attackType == 1.0f){
                    animeSet("attack");
                }else{
                    animeSet("attack1");
                }
                _isAttackMotion = true;
                _attackInterval = _attackIntervalTarget;
                }

        }

        // Syncs the weapon hitbox with _attackTriger. This class only ever clears that flag;
        // setting it happens elsewhere.
        AttackColisionsProc();


        // A turn that is blocked by an attack stops both the walk and the lunge for this step.
        bool isTarnProc = StearTurnProc(_isAttackMotion);

        if (isTarnProc)
        {
            targetVelocityX = 0;
            _attackVelocity = 0;
        }

        LocalPysics(targetVelocityX, velocity.y);



        // When the enemy dies from a fall, StateAnimation is skipped so the dead animation is not
        // replaced.
        if(FallenDeath())return;

        StateAnimation();

        _isFirstLoop = false;
    }

    /// <summary>
    /// z_returnAnime plays when a stun or suck ends. Pause returns before any timer ticks. The
    /// animator speed frozen by suckAction comes back once the state has left SUCK. A progress
    /// block also stops the timers. ShadowCheck runs only for enemies that are not dying, stunned
    /// or sucked.
    /// </summary>
    protected bool CommonHeadProc00(string z_returnAnime = "walk"){
        if (isPause()){
            return true;
        }

        FirstPosUpdate();

        // Cleared every step; normalProc sets it again if an attack is still playing.
        _isAttackMotion = false;

        //=== 吸い込みアクション待防止 ====
        _animePlayingTime += Time.fixedDeltaTime;

        if (_state!=EN_STATE.ST_SUCK)
        {
            if (_suckStopTime > 0)
            {
                _animater.speed = _suckStopTime;
                _suckStopTime = 0.0f;
            }
        }

        if(_director.isProggressBlock())
        {
            return true;
        }

        // Each timer stops once it drops below zero, so it settles slightly negative rather than
        // at exactly zero; callers test for <= 0.
        if (_animeRange >= 0)
        {
            _animeRange -= Time.fixedDeltaTime;
        }

        if (_attackInterval >= 0)
        {
            _attackInterval -= Time.fixedDeltaTime;
        }

        if(DeathWait())
        {
            return true;
        }

        // Stunned and sucked enemies have their weapon off and drive the tutorial event object.
        // When _stunTime reaches zero they return to WALK with z_returnAnime. A stunned enemy
        // still falls with no horizontal speed and can die from the fall; a sucked one does not
        // move.
        if(_state == EN_STATE.ST_STUN || _state == EN_STATE.ST_SUCK)
        {

            AttackColisionOff();
            EventAction_ON();
            _stunTime -= Time.fixedDeltaTime;

            if (_stunTime <= 0) {
                
                EventAction_OFF();
                _stunTime = 0;
                _state = EN_STATE.ST_WALK;
                animeSet(z_returnAnime);
            }

            if (_state == EN_STATE.ST_STUN)
            {
                _isGround = controller.collisions.below;

                if (controller.collisions.above || controller.collisions.below)
                {
                    velocity.y = 0;
                }
                LocalPysics( 0, velocity.y);
                FallenDeath();

                return true;
            }
            return true;
        }

        ShadowCheck();

        return false;
    }






    /// <summary>
    /// Acts only in the tutorial, only with an event object assigned, and not while a suck freeze
    /// holds the animator. Once the director reports trigger 18, the phase latches to 1 and the
    /// object stays hidden until EventAction_OFF resets it; before that it is shown.
    /// </summary>
    private void EventAction_ON()
    {
        if(_EventObject!=null){
            if(!_director.isTutorial())return;
            if(_suckStopTime>0)return;

            if(_director.GetEvenTrigerID()==18){
                _EventPhase = 1;
            }

            if(_EventPhase==0){
                _EventObject.SetActive(true);
            }else{
                _EventObject.SetActive(false);
            }

            
        }
    }
    private void EventAction_OFF()
    {
        if(_EventObject!=null)
        {
            if (!_director.isTutorial()) return;
            _EventPhase = 0;

            _EventObject.SetActive(false);
        }
    }
    /// <summary>
    /// Caps the death countdown at 0.5 s and uses it as sprite alpha: at _stunTime 0.25 the alpha
    /// is 0.25/0.5 = 0.5. After the countdown reaches zero, the object is destroyed once the dead
    /// animation is no longer current after more than 0.05 s of play, or once _animeRange has run
    /// out. The spawning enemy gets DeadCallBack first. Returns true on every step while dying.
    /// </summary>
    private bool DeathWait()
    {
        if (_state == EN_STATE.ST_DEATH)
        {
            AttackColisionOff();

            float myTime = 0.5f;

            if(_stunTime >= myTime){
                _stunTime = myTime;
            }


            _stunTime -= Time.fixedDeltaTime;
            if (_stunTime <= 0)
            {
                if ((!_animater.GetCurrentAnimatorStateInfo(0).IsName("dead") && _animePlayingTime > 0.05f )|| _animeRange <= 0)
                {
                    if (_GenerateParent){
                        _GenerateParent.GetComponent<EnemyActionE01>().DeadCallBack();
                    }

                    Destroy(gameObject);
                }
            }
            else
            {
                if (_sprite)
                {
                    float col = (_stunTime / myTime);
                    var spriteColor = _sprite.color;
                    spriteColor.a = (col);
                    _sprite.color = spriteColor;
                }
            }
            return true;
        }

        return false;
    }



    /// <summary>
    /// Sets horizontal speed outright and adds one step of gravity to the given vertical speed:
    /// with gravity -50 and a 0.02 s fixed step, each call adds -1. Flying enemies get no vertical
    /// motion, and _JumpVector keeps the horizontal speed only while grounded. Unless z_gravityOn
    /// is set, a downward speed is dropped when the move did not lower the position, so blocked
    /// falling does not build up speed.
    /// </summary>
    protected void LocalPysics(float z_targetSpeedX , float z_targetSpeedY , bool z_gravityOn = false){

        if (_isAttackMotion)
        {
            controller.AutoGainOff();
        }

        velocity.x =  z_targetSpeedX;
        if (_isGround)
        {
            _JumpVector = velocity.x;
        }
        velocity.y = z_targetSpeedY ;
        velocity.y += gravity * Time.fixedDeltaTime;

        if (_flying)
        {
            velocity.y = 0.0f;
        }

        directionUpDate(_direction);
        Vector3 wLast = transform.position;


        controller.Move(velocity * Time.fixedDeltaTime,false);
        BatTurnWatch();

        Vector3 wCurrent = transform.position;
        if (!z_gravityOn){
            if (velocity.y < 0 && wCurrent.y >= wLast.y)
                velocity.y = 0;
        }
    }


    /// <summary>
    /// Decides wall and ledge turns from the controller's sensor array. A turn is wanted when
    /// sensors 3 and 4 are both clear and _stareTurn is on, when sensor 1 or 2 is set, or when
    /// sensor 0 is clear and there is a horizontal collision while flying or grounded. Outside an
    /// attack, the direction flips and _turnCount becomes 4, which this same call drops to 3, so
    /// the next three calls skip detection. During an attack nothing flips; the method returns true
    /// instead.
    /// </summary>
    protected virtual bool StearTurnProc(bool z_isAttack)
    {
        bool isTernTrigerOut = false;
        bool[] sencer = controller.getSencer();
        controller.getStareRange();

        // 振り向きトリガーフラグ
        bool isTernTriger = false;

        if(_isFirstLoop)
        {
            _isFirstLoop=false;
            return false;
        }

        if(_turnCount ==0)
        {

            //***
            // 条件１： 直前に足元が無く、振り向き可能
            if (!(sencer[3] || sencer[4]))
            {

                if (_stareTurn == true)
                {
                    isTernTriger = true;
                }

            }

            //***
            // 条件２： 正面が壁か崖
            if(sencer[1] || sencer[2]){
                isTernTriger = true;
            }else if(!sencer[0]){
                
                if(controller.collisions.holizonal){
                    if(_flying || controller.collisions.below)
                        isTernTriger = true;
                }

            }

        }



        if (isTernTriger){

            if (z_isAttack)
            {
                isTernTrigerOut = true;
            }
            else
            {
                _direction *= -1;
                _turnCount = 4;
            }
        }

        if (_turnCount > 0)
        {
            _turnCount--;
        }

        return isTernTrigerOut;
    }

    /// <summary>
    /// Counts one achievement step each time the controller reports a turn object whose ID differs
    /// from the last one counted. -1 means no object, and repeats of the same ID are ignored.
    /// </summary>
    protected void BatTurnWatch()
    {
        int wID = controller.GetTurnObjectID();

        if (wID != -1)
        {
            if(wID!=_butTurnID)
            {
                SingletonMonoBehaviour<AchievementManager>.Instance.BatShieldCountUp();
                _butTurnID = wID;
            }
        }
    }


    // 落差死判定
    protected bool FallenDeath(){
        
        // _fallDeathRange 0 disables fall death. The fall distance is made absolute and rounded
        // before the comparison: with a range of 3, a 3.6 fall rounds to 4 and kills, while a 3.4
        // fall rounds to 3 and does not. Immortal enemies are stunned for 2 s and the fall range
        // is reset instead. Returns true only on the step the stun or death begins.
        if (_fallDeathRange != 0)
        {
            float range = Mathf.Abs(controller.getFallRange());
            range = Mathf.Round(range);

            if (range > _fallDeathRange)
            {

                Debug.Log("== fall [" + _enemyCheckID + "] death == " + range);

                if (_immortal)
                {

                    if (_state != EN_STATE.ST_STUN)
                    {
                        _sound.PlaySe(_stunSE);
                        _attackTriger = false;
                        animeSet("dead");
                        _state = EN_STATE.ST_STUN;
                        _stunTime = 2.0f;

                        controller.FallRangeReset();

                        return true;
                    }
                }
                else
                {
                    if (_state != EN_STATE.ST_DEATH)
                    {
                        _sound.PlaySe(_stunSE);
                        _attackTriger = false;
                        _state = EN_STATE.ST_DEATH;
                        animeSet("dead");
                        Debug.Log("DEATH!! [" + _enemyCheckID + "]"+_animeRange);

                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Chooses wait or walk from the horizontal speed. This happens only outside SHADOW, only when
    /// no attack animation is playing, and only when grounded or flying; in the air the current
    /// animation is kept.
    /// </summary>
    protected void StateAnimation(){

        //== 基本行動
        if (_state != EN_STATE.ST_SHADOW)
        {
            if (!isInInterrutAction())
            {
                if (controller.collisions.below || _flying)
                {
                    if (velocity.x == 0)
                    {
                        animeSet("wait");
                    }
                    else
                    {
                        animeSet("walk");
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when layer 0 is in an attack state: attack for _attackType 1, or attack1 or attack2 for
    /// any other value.
    /// </summary>
    protected bool isInInterrutAction()
    {


        bool wTarget = false;


        if(_attackType ==1.0f)
        {
            if (_animater.GetCurrentAnimatorStateInfo(0).IsName("attack"))
            {
                wTarget = true;
            }
        }
        else{
            if ((_animater.GetCurrentAnimatorStateInfo(0).IsName("attack1")
                || _animater.GetCurrentAnimatorStateInfo(0).IsName("attack2"))){
                wTarget = true;
            }
        }


        return wTarget;
    }

    /// <summary>
    /// Starts a state only if it is not already current, so calling this every step does not
    /// restart it. On a change it resets _animePlayingTime, stores in _animeRange the length read
    /// right after Play, flags _animeUpdate, and plays z_se if one is given. Returns whether a
    /// change happened.
    /// </summary>
    protected bool animeSet(string z_tag,string z_se = "")
    {
        if (!_animater.GetCurrentAnimatorStateInfo(0).IsName(z_tag))
        {
            _animeName = z_tag;
            _animater.Play(z_tag);
            _animePlayingTime = 0;
            _animeRange = _animater.GetCurrentAnimatorStateInfo(0).length;
            _animeUpdate = true;

            if (z_se != ""){
                _sound.PlaySe(z_se);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Like animeSet, but always restarts the state from its beginning, even when that state is
    /// already playing.
    /// </summary>
    protected bool animeSetForce(string z_tag, string z_se = "")
    {
           _animeName = z_tag;

           _animater.Play(z_tag,0,0.0f);
           _animePlayingTime = 0;
           _animeRange = _animater.GetCurrentAnimatorStateInfo(0).length;
           _animeUpdate = true;
            if (z_se != ""){
                _sound.PlaySe(z_se);
            }

            return true;
    }

    protected void RefreshAnimeRange()
    {
        _animeRange = _animater.GetCurrentAnimatorStateInfo(0).length;
    }

    /// <summary>
    /// Re-reads the current state length once after a change flagged by animeSet or animeSetForce.
    /// </summary>
    protected void AnimeUpdateCheck()
    {
        if (_animeUpdate)
        {


            _animeRange = _animater.GetCurrentAnimatorStateInfo(0).length;
            _animeUpdate = false;
        }
    }

    /// <summary>
    /// Ties SHADOW to the shadow animation. While it plays, the state is SHADOW; once it ends, a
    /// SHADOW enemy moves to WAIT. Other states are left alone.
    /// </summary>
    private void ShadowCheck()
    {
        if (_animater.GetCurrentAnimatorStateInfo(0).IsName("shadow")){
            _state = EN_STATE.ST_SHADOW;
        }else{
            if(_state ==EN_STATE.ST_SHADOW)
               _state = EN_STATE.ST_WAIT;
        }

    }

    //===

    private void getDirector(){
        GameObject z_obj = GameObject.Find("Director");

        if(z_obj){
            _director = z_obj.GetComponent<GameDirector>();
        }
    }

    protected bool isPlayerSerch(){


        return isPlayerSerch2();
    }

    // 索敵
    public virtual void HateReset()
    {
        // Ends pursuit at once; Damage and suckAction both call this.
        _serchTime = 0.0f;
    }

    /// <summary>
    /// Returns whether the enemy is pursuing, not whether it sees a target right now. FindTarget
    /// refills _serchTime on each sighting and this call counts it down, so with _serchTimeTarget
    /// 2, pursuit lasts about 2 s after the last sighting, and 0 disables pursuit. A hidden first
    /// player cancels pursuit outright. _targetSide becomes 1 when only the second player is seen,
    /// or when both are seen and the second is closer.
    /// </summary>
    protected bool isPlayerSerch2()
    {
        _seaing = false;
        _targetSide = 0;

        if (_director._player.GetComponent<Player>().isHide())
        {
            _serchTime = 0;
            return false;
        }


        if(_eyeSight > 0.0f)
        {

            bool wSayaka = FindTarget(_director._player.transform.position);
            bool wTomomi = false;

            if (_director._player2.activeInHierarchy)
            {
                Vector3 z_vec = _director._player2.transform.position;
                if(_director._player2.GetComponent<PlayerZasha>().isSeeing())
                {
                    wTomomi = FindTarget(z_vec); 
                }
            }

            if (wTomomi)
            {
                if (!wSayaka)
                {
                    _targetSide = 1;
                }
                else
                {
                    Vector3 wSelf = transform.position;

                   float wDis0  = Vector3.Distance(wSelf ,_director._player.transform.position );
                   float wDis1  = Vector3.Distance(wSelf , _director._player2.transform.position);

                    if (wDis1 < wDis0)
                    {
                        _targetSide = 1;
                    }
                }
            }
        }



        if (_serchTime > 0)
        {
            _serchTime -= Time.fixedDeltaTime;

            if (_serchTime < 0)
            {
                _serchTime = 0.0f;
            }
            return true;
        }


        return false;
    }


    /// <summary>
    /// Sight test toward a point one unit above the given position. The eye sits at 3/4 of the
    /// collision height, or 7/8 when that height is 2.5 or more, so a height of 2 puts the eye 1.5
    /// up. The test fails when the target is farther than _eyeSight or lies more than 1.1 below the
    /// enemy's own position.
    /// </summary>
    private bool FindTarget(Vector3 z_target)
    {
        bool wTarget = true;
        Vector3 wWatchPosition = transform.position;

        float wHeight = wWatchPosition.y;
        float wHeightTarget = z_target.y;
        z_target.y += 1;

        float wColisionHight = controller.getColisionHight();
        if (wColisionHight >= 2.5f)
        {
            wWatchPosition.y += (wColisionHight * 7.0f) / 8.0f;
        }
        else{
            wWatchPosition.y += (wColisionHight * 3.0f) / 4.0f;
        } 

        Vector3 wVec = z_target - wWatchPosition;

        //=== 検出範囲
        float wDis = Mathf.Abs(wVec.magnitude);
        if (wVec.magnitude > _eyeSight || (wHeight-1.1f) > wHeightTarget)
        {
            wTarget = false;
        }


        //=== 検出角度
        float wAngle = Mathf.Atan2(wVec.x, wVec.y) * Mathf.Rad2Deg;
        // Atan2(x, y) measures clockwise from straight up, so 90 is right and 270 is left. With
        // the default _eyeAngleUp of 5, the checks below leave 85 to 150 degrees when facing right
        // and 210 to 275 when facing left. For example, an offset of (3, -1) gives about 108
        // degrees, which a right-facing enemy can see.
        while (wAngle >= 360.0f)
        {
            wAngle -= 360.0f;
        }

        while (wAngle < 0.0f)
        {
            wAngle += 360.0f;
        }


        if (wAngle>270+_eyeAngleUp || wAngle <90 - _eyeAngleUp)
        {
            wTarget = false;
        }

        // 背中側
        if (wAngle >= 150 && wAngle <= 210)
        {
            wTarget = false;
        }

        // 振り向き基準のプチ反転
        if (_direction > 0 && wAngle >= 180)
        {
            wTarget = false;
        }

        if (_direction < 0 && wAngle <= 180)
        {
            wTarget = false;
        }

        // === 障害物判定 ===
        if (wTarget)
        {
            LayerMask wMask = controller.GetColisionMask();

            Vector3 wCstPos = wWatchPosition;
            Vector3 wDir = wVec.normalized;
            float wLay = wDis;


            RaycastHit2D wCollision = Physics2D.Raycast(wCstPos, wDir, wLay, wMask);

            if (wCollision)
            {

                Debug.DrawRay(wCstPos, wDir * wCollision.distance, Color.red);
                wTarget = false;
            }
            else
            {
                _seaing = true;

                Debug.DrawRay(wCstPos, wDir * wLay, Color.cyan);
                _serchTime = _serchTimeTarget;
            }
        }


        return wTarget;
    }

    // 攻撃レンジ
    protected bool isAttackRange(){


        // _attackRange 0 disables attacks. The target is the second player when _targetSide is set
        // and that player is active, otherwise the first. It must be within 2 units vertically,
        // within _attackRange horizontally, and strictly on the facing side. With a range of 3 and
        // the enemy facing right at x 10, a target at x 12 passes and one at x 8 fails.
        if(_attackRange == 0)return false;

        Vector3 wVec = _director._player.transform.position;

        if(_targetSide!=0)
        if (_director._player2.activeInHierarchy)
        {
            wVec = _director._player2.transform.position;
        }


        Vector3 wWatchPosition = transform.position;

        float wYDistance = wVec.y;
        float wXDistance = wVec.x;



        if (Mathf.Abs(wYDistance - wWatchPosition.y) > 2f)
        {
            return false;
        }

        float len = Mathf.Abs(wWatchPosition.x - wXDistance);

        if(len > _attackRange)
        {
            return false;
        }


        if(_direction > 0)
        {
            if(wXDistance >wWatchPosition.x){
                return true;
            }
        }else{
            if (wXDistance < wWatchPosition.x)
            {
                return true;
            }
        }


        return false;
    }


    /// <summary>
    /// Type 0 stuns for 2 s and costs one life unless the enemy is immortal. Type 2 is fire and
    /// acts only when _Cremation is set: it spawns director object 5 one unit above and dies within
    /// 0.5 s. Any other type stuns an immortal enemy for 2 s and kills the rest. Dead enemies
    /// ignore all hits, and stunned ones accept only type 1. The ID is recorded and the weapon
    /// switched off before the type is examined, even when the result is false.
    /// </summary>
    public virtual bool Damage(int z_attackType,int z_attackID)
    {
        if(_state == EN_STATE.ST_DEATH ||
           (_state ==EN_STATE.ST_STUN && z_attackType!=1)){
            return false;
        }


        if(_hitID == z_attackID && z_attackID != -1){
            return false;
        }

        _hitID = z_attackID;

        AttackColisionOff();


        if (z_attackType == 0)
        {

            _attackTriger = false;



            if(!_immortal){
                _life--;
            }






            _state = EN_STATE.ST_STUN;
            _stunTime = 2.0f;

            HateReset();

            _sound.PlaySe(_stunSE);
            animeSet("dead");

            return true;
        }
        //==炎の時は溶ける
        else if (z_attackType == 2){
                       if(_Cremation){

                        GameObject z_obj = GameObject.Instantiate(_director.GetExObject(5));
                        Vector3 wPos = transform.position;
                        Vector3 wOpPos = z_obj.transform.position;
                        wOpPos.x = wPos.x;
                        wOpPos.y = wPos.y + 1.0f;
                        z_obj.transform.position = wOpPos;

                        _sound.PlaySe("fire02");
                        _state = EN_STATE.ST_DEATH;
                        _stunTime = 0.5f;
                        animeSet("dead");
                return true;
            }
        }
        else
        {
            _attackTriger = false;
            if (_immortal){

                HateReset();
                _sound.PlaySe(_stunSE);

                _state = EN_STATE.ST_STUN;
                _stunTime = 2.0f;


            }else{

                _sound.PlaySe(_stunSE);
                _state = EN_STATE.ST_DEATH;
                _stunTime = 0.5f;
            }
            animeSet("dead");
            return true;

        }
        return false;
    }

    public bool isStunSound()
    {
        if (_stunSE.Length <= 0) return false;

        return true;
    }

    public bool isPlayerDamageValid()
    {
        if (_state == EN_STATE.ST_SHADOW ||
            _state == EN_STATE.ST_DEATH ||
            _state == EN_STATE.ST_STUN||
            _state == EN_STATE.ST_SUCK)
        {
            return false;
        }

        return true;
    }

    //

    public virtual bool suckAction(float z_stunTime){
        // Only enemies with _suckEnable that are neither sucked nor dead can be caught. The
        // animator is frozen and its speed kept in _suckStopTime, which CommonHeadProc00 or
        // SuckFreezeRelese restores. The head step releases the enemy to WALK after z_stunTime
        // seconds.
        if(_state!=EN_STATE.ST_SUCK && _state!=EN_STATE.ST_DEATH){
            if(_suckEnable == true){
                _state = EN_STATE.ST_SUCK;

                _suckStopTime = _animater.speed;
                _animater.speed = 0.0f;
                _stunTime = z_stunTime;
                AttackColisionOff();
                HateReset();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirrors the sprite by the sign of scale x; a direction of 0 leaves the scale unchanged.
    /// </summary>
    public virtual void directionUpDate(int z_dir){

        _direction = z_dir;

        Vector3 myScale = transform.localScale;
        if (_direction > 0)
        {

            myScale.x = Mathf.Abs(myScale.x);
        }
        else if (_direction < 0)
        {

            myScale.x = Mathf.Abs(myScale.x) * -1.0f;
        }

        transform.localScale = myScale;
    }

    /// <summary>
    /// DeathWait calls this on the spawning enemy when a child registered through
    /// RegistGenerateParent is destroyed; it is empty here.
    /// </summary>
    public virtual void DeadCallBack(){
    }

    public void RegistGenerateParent( GameObject z_obj){
        _GenerateParent = z_obj;
    }

    public void SetTypeID(int z_id) { 
        _typeID = z_id;
    }

    public int GetTypeId() {
        return _typeID;
    }

    public void AttackColisionsProc()
    {
        if(_Weapon){
        if(_attackTriger){
                _Weapon.SetActive(true);
            }else{
                _Weapon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike AttackColisionsProc, this also clears _attackTriger, but only when a weapon exists.
    /// </summary>
    private void AttackColisionOff()
    {
        if (_Weapon)
        {
            _Weapon.SetActive(false);
            _attackTriger = false;
        }
    }

    //========================




    public virtual void SetRaceType(int z_type){
        _RaceType = z_type;

    }

    /// <summary>
    /// Records the spawn point and moves there, with z forced to 0.
    /// </summary>
    public void SetFirstPos(float z_x,float z_y)
    {
        _popPos.x = z_x; _popPos.y = z_y;
        Vector3 wPos = transform.position;
        wPos.x = z_x; wPos.y = z_y; wPos.z = 0;
        transform.position = wPos;
    }

    /// <summary>
    /// Called on every step by CommonHeadProc00, but it records the current position as the spawn
    /// point only once.
    /// </summary>
    public virtual void FirstPosUpdate()
    {
        if (!_popPointInit)
        {
            _popPointInit = true;
            Vector3 wPos = transform.position;
            _popPos.x = wPos.x;
            _popPos.y = wPos.y;
        }
    }

    /// <summary>
    /// Freezes the animator while the director is paused. Its speed is stored in _pauseTime only
    /// once per pause and restored when the pause ends.
    /// </summary>
    protected bool isPause() {
        if (_director.isPause()) {
            if (_animater && _pauseTime<0) {
                _pauseTime = _animater.speed;
                _animater.speed = 0;

            }
            return true; 
        }
        else { 
            if (_animater && _pauseTime >= 0) {
                _animater.speed = _pauseTime;
                _pauseTime = -1;
            }
        }
        return false;
    }

    //=== 衝突 ===
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only enemies that can burn react to map objects. Types 0 and 1 deal fire damage, and
        // type 2 deals type 1 damage only while isFallen is true. Both use ID -1, so repeated
        // contacts are never deduplicated.
        if (_Cremation)
        {
            MapObject z_watch = collision.GetComponent < MapObject>();

            if (z_watch)
            {

                int wType = z_watch.GetObjectType();

                // 炎ダメージ

                if ((wType >= 0 && wType <= 1))
                {
                    Damage(2, -1);

                }else if(wType == 2)
                {
                    if (z_watch.isFallen() == true)
                    {
                        Damage(1, -1);
                    }
                }
            }
        }


    }

    /// <summary>
    /// Uses the first player only; true when that player lies strictly on the facing side.
    /// </summary>
    protected bool TargetDirectionMatch()
    {
        Vector3 wPosA = transform.position;
        Vector3 wPosB = _director._player.transform.position;

        if(_direction < 0 && wPosA.x > wPosB.x)return true;
        if (_direction > 0 && wPosA.x < wPosB.x) return true;

        return false;
    }

    /// <summary>
    /// z_range is a margin: true only when the first player is more than z_range below this enemy.
    /// </summary>
    protected virtual bool isTargetUnder(float z_range){
        Vector3 wPosA = transform.position;
        Vector3 wPosB = _director._player.transform.position;
        if(wPosA.y - z_range > wPosB.y)
        {
            return true;
        }
        return false;
    }

    protected virtual bool isTargetTop(float z_range)
    {
        Vector3 wPosA = transform.position;
        Vector3 wPosB = _director._player.transform.position;

        if (wPosA.y + z_range < wPosB.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 1 when the first player is at the same x or to the right.
    /// </summary>
    protected int GetTargetDirection(){

        Vector3 wPosA = transform.position;
        Vector3 wPosB = _director._player.transform.position;

        if (wPosA.x > wPosB.x)
        {
            return -1;
        }
        return 1;
    }

    public bool isUntachable(){
        return _unTouchable;
    }

    public bool isStun()
    {
        if (_state == EN_STATE.ST_STUN)
            return true;

        return false;
    }

    /// <summary>
    /// Restores the animator after a suck freeze and switches to dead; does nothing if no speed was
    /// stored.
    /// </summary>
    public void SuckFreezeRelese()
    {
        if (_suckStopTime > 0)
        {
            _animater.speed = _suckStopTime;
            _suckStopTime = 0.0f;

            animeSet("dead");
        }
    }

    public int GetEnemyState()
    {
        return (int)_state;
    }

    //==　検出されるときの条件
    public virtual bool isEnableSuckTarget(float z_direction)
    {
        // The catching direction must equal this enemy's facing. An enemy marked untouchable
        // qualifies only while stunned.
        if (_direction == z_direction){
            if (isUntachable() == false || isStun()){
                return true;
            }
        }

        return false;
    }
}
