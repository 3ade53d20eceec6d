/*
 * Runs a boss enemy, shown as "Hydra" on the battle UI, as a state machine stepped once per
 * FixedUpdate through the integer _algoMode. Mode 1 patrols and picks attacks. Mode 2 walks back
 * until the player is in front again. Each attack occupies a block of hundreds (100, 200, 300…900)
 * whose steps advance _algoMode by one and finish by returning to mode 1. timeLine queues a breath
 * from _breathTable every few seconds, and timeLineMove launches it only while patrolling. While
 * GameDirector._bossEventPlay is set, ReadyEvent replaces the whole update with an intro sequence
 * that ends by clearing that flag and setting up the life gauge.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//---------------------------
//=  ヒドラ
//---------------------------
public class EnemyActionB03 : EnemyActionE01
{
    /// <summary>
    /// urouro backs away while the horizontal gap is below _keepRangeNier, advances while it is
    /// above _keepRangeFar, and holds position in between; _keepRangeFar also bounds close-range
    /// detection in isTargetFind.
    /// </summary>
    [Header("=ヒドラ固有パラメータ=")]
    public float _keepRangeNier = 6.5f;//ヒドラのプレイヤー距離パラメータ
    public float _keepRangeFar = 7.5f;//ヒドラのプレイヤー距離パラメータ

    /// <summary>
    /// StressControll overwrites this each step with _keepRangeNier - 1, so the initial value is
    /// never read.
    /// </summary>
    private float _stressRangeNier = 5.0f;//ストレスパラメータ

    [Header("=ヒドラモーション操作パラメータ=")]
    public bool _motionKey;

    private int _lifeMax = 1;
    /// <summary>
    /// -1 faces toward smaller x and +1 toward larger x; the value is multiplied into movement
    /// speeds, spawn offsets and breath sweep direction.
    /// </summary>
    private int _workDirection = -1;

    /// <summary>
    /// 0 refreshes facing, 1 patrols, 2 walks back; the other values are attack steps, where the
    /// hundreds digit picks the attack and the units digit the step within it.
    /// </summary>
    private int _algoMode;                  //モードカウンタ
    private int _algoModeReturn;            //リターンモード
    private float _algoTime00;              //モード経過時間
    /// <summary>
    /// Accumulated in urouro; on reaching 2.5 s it fires a single-head breath and is reset to 1 or
    /// 0.
    /// </summary>
    private float _algoTime05;              //位置取り更新タイマ
    /// <summary>
    /// Per-step countdown that attack steps set and poll; FixedUpdate decrements it, and ReadyEvent
    /// does so while the intro runs.
    /// </summary>
    private float _localActionTime;         //モーションしてるときのタイマ
    private float _localActionTimeBase;     //モーションしてるときのタイマ
    private float _localActionCount;        //モーションしてるときのシーケンス

    /// <summary>
    /// While positive, urouro ignores detection by isTargetFind.
    /// </summary>
    private float _attack1CoolDown;
    private float _jumpTime;
    private float _jumpTimeMax;
    private float _jumpPower;
    private Vector3 _startPos;
    private Vector3 _targetPos;
    private float _flashTime;               //ダメージ演出
    private float _LifeGain;                //ゲージ描画用
    private Slider _lifeGage;               //ゲージ

    private float _stress;   //何度も連打されるとキレて突っ込んでくる
    /// <summary>
    /// Each trigger value is both the first step of an attack in _algoMode and an entry in
    /// _breathTable; (value - 300) / 100 maps the three full breaths to 0 fire, 1 ice, 2 lightning.
    /// </summary>
    private int ATTACK_TRIGER_00 = 100;     //AA(点線☆)
    private int ATTACK_TRIGER_01 = 200;    //AA(突進☆)
    private int ATTACK_TRIGER_02 = 300;     //ブレスファイヤ
    private int ATTACK_TRIGER_03 = 400;     //ブレスアイス
    private int ATTACK_TRIGER_04 = 500;     //ブレスエレキ
    private int ATTACK_TRIGER_05 = 600;     //ブレスファイヤ片方(プレイヤー振り向きなし)
    private int ATTACK_TRIGER_06 = 700;     //ブレスアイス片方(プレイヤー振り向きなし)
    private int ATTACK_TRIGER_07 = 800;     //ブレスエレキ片方(プレイヤー振り向きなし)
    private int ATTACK_TRIGER_08 = 900;     //必殺タックル

    private float _breathAngle = 0;
    private int _breathNumberCount = 0;
    private int _breathNumberCountMax = 0;
    
    private int _nextTriger = -1;
    /// <summary>
    /// StressControll resets this to 1 every step, and urouro starts the rush once _stress reaches
    /// it.
    /// </summary>
    private float _stressRimit = 0.5f;
    private float _stressCap = 1.0f;
    /// <summary>
    /// FireBreathProc caps _breathNumberCount at 30 and writes index _breathNumberCount, so indexes
    /// 0 to 30 are used, within the 32 entries.
    /// </summary>
    private float[] _breathAngleStock = new float[32];

    /// <summary>
    /// Start fills eight slots, but _useBreathMax limits the cycle to the first four.
    /// </summary>
    private int[] _breathTable;
    private int _useBreathCount;
    private int _useBreathMax;
    /// <summary>
    /// _breathMode is the index of the next queued breath; _breathModeLite copies it after a full
    /// breath ends and selects the single-head breath and the close-attack animation.
    /// </summary>
    private int _breathMode;
    private int _breathModeLite;
    /// <summary>
    /// Set when urouro starts the fire breath because of vertical distance; FireBreathProc reads it
    /// to skip IceEffectOff, then clears it.
    /// </summary>
    private bool _AAAtack;
    private GameObject _breathObj;
    /// <summary>
    /// Holds the animator speed during a lightning freeze; nonzero means a freeze is in progress,
    /// which Damage undoes on death.
    /// </summary>
    private float _animeSpeedResv;

    private int _ReadyEventSeq;
    private float _localEventTimer;
    private int _localEventCounter;
    /// <summary>
    /// 1 on any difficulty other than NORMAL, which stops urouro from answering a large vertical
    /// gap with the fire breath.
    /// </summary>
    private int _DiffMode;

    /// <summary>
    /// Startメソッド
    /// </summary>
    private void Start()
    {
        // Starting life is kept as the full-gauge value for UI_Proc.
        _lifeMax = _life;

        // The first mode-0 step reads this and moves to patrol.
        _algoModeReturn = 1;
        base.Start();
        _state = EN_STATE.ST_WALK;
        _director.GetStageObjManager()._orb.GetComponentInChildren<OrbControl>().OrbLock();

        _algoTime00 = 0;
        _algoTime05 = 0;

        // Queued order is fire, lightning, ice, lightning, then it repeats.
        _breathTable = new int[8];
        _breathTable[0] = ATTACK_TRIGER_02;
        _breathTable[1] = ATTACK_TRIGER_04;
        _breathTable[2] = ATTACK_TRIGER_03;
        _breathTable[3] = ATTACK_TRIGER_04;
        _useBreathMax = 4;

        _useBreathCount = 0;

        // During the intro, the gauge is set up later by ReadyEvent case 100 instead.
        if (!GameDirector._bossEventPlay) UI_SetUp();

        // Starting at 4 of the 7-second period queues the first breath after 3 s.
        _algoTime00 = 4;

        // Starting at 1 of 2.5 fires the first single-head breath after 1.5 s.
        _algoTime05 = 1;

        if (GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL) _DiffMode = 1;
    }

    /// <summary>
    /// 物理挙動はFixedUpdate！
    /// </summary>
    private void FixedUpdate()
    {
        // While the intro runs, it owns every step; FixedUpdate resumes only once ReadyEvent
        // returns false.
        if (ReadyEvent()) return;
        if (isPause()) return;

        //ダメージ演出
        flashWork();
        // The flash and gauge are updated before the progress-block check, so they keep animating
        // while the director holds the action.
        UI_Proc();

        //---
        //時間を止める処理があるので、アニメーター更新を許可する部分
        //有効タイミングは、処理ブロック中のみ
        //---
        if (_director.isProggressBlock()) return;
        AnimeUpdateCheck();

        //アニメーターの経過時間を消化
        if (_animeRange >= 0.0f) _animeRange -= Time.fixedDeltaTime;

        if (_localActionTime >= 0.0f) _localActionTime -= Time.fixedDeltaTime;


        //死亡状態からのブロック処理
        if (_state == EN_STATE.ST_DEATH)
        {
            // The death fade lowers alpha by 0.01 per fixed step, about 100 steps from opaque to
            // clear; nothing after this point runs once dead.
            if (_sprite)
            {
                Color col = _sprite.color;
                if (col.a > 0.0f) col.a -= 0.01f;
                if (col.a <= 0.0f) col.a = 0.0f;
                _sprite.color = col;
            }
            return;
        }

        if (_attack1CoolDown > 0.0f) _attack1CoolDown -= Time.fixedDeltaTime;
        

        // Stress and the breath timeline tick in every mode, so a breath queued during an attack
        // waits in _nextTriger until patrol resumes.
        StressControll();

        timeLine();

        //攻撃モーションに移行する前に、方向転換を必ずセットする。
        switch (_algoMode)
        {
            // Facing is fixed here before patrol; later modes never re-evaluate it.
            case 0:
                setWorkDirection();
                _algoMode = _algoModeReturn;
                break;

            //いらいら行程
            case 1:
                // urouro may already have switched to an attack or to mode 2; the queued breath is
                // launched only if it did not, so it cannot overwrite that choice.
                urouro();
                if (_algoMode != 1) break;
                timeLineMove();

                break;

            case 2:
                if (hideBack()) _algoMode = 1;
                break;

            // The close attack starts its animation and then waits 0.1 s before stepping.
            case 100:
                attackTriger();
                _localActionTime = 0.1f;
                _algoMode++;
                break;

            case 101:
                if (_localActionTime > 0.0f) break;

                if (_localActionCount == 0)
                {
                    // On the first active step, the current animation length becomes the remaining
                    // attack time.
                    _animeRange = _animater.GetCurrentAnimatorStateInfo(0).length; //ヒットストップ分引く
                    _animeRange -= Time.fixedDeltaTime;
                    _localActionCount++;
                }

                AttackColisionsProc();

                // The hit sound plays once, the first step _attackTriger is seen.
                if (_localActionCount == 1 && _attackTriger )
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0014");
                    _localActionCount++;
                }

                //アニメーションが終わっていたら１に戻す。
                if (_animeRange <= 0.0f)
                {
                    // A 4 s cooldown follows each close attack before detection can trigger again;
                    // CallReturn goes back to the mode stored by setModeCall.
                    _attack1CoolDown = 4.0f;
                    CallReturn();
                }


                break;

                //--------
                //突進
                //--------
            case 200:
                RushStart();
                break;

            case 201:
                RushDush();
                break;

            case 202:
                RushRun();
                break;

            case 203:
                RushEndWait();
                break;

            case 300:
                FireBreathSetUp();
                break;

            case 301:
                FireBreathProc();
                break;

            case 302:
                FireBreathEnd();
                // Only the full breaths (302, 402, 502) reset stress and update the single-breath
                // variant; the single-head blocks 600–802 do neither.
                StressReset();
                if (_AAAtack) break;
                _breathModeLite = _breathMode;
                break;

            case 400:
                ColdBreathSetUp();
                break;

            case 401:
                ColdBreathProc();
                break;

            case 402:
                ColdBreathEnd();
                StressReset();
                _breathModeLite = _breathMode;
                break;

            case 500:
                LightningBreathSetUp();
                break;

            case 501:
                LightningBreathProc();
                break;

            case 502:
                LightningBreathEnd();
                StressReset();
                _breathModeLite = _breathMode;
                break;

            case 600:
                FireBreathSetUp();
                break;

            case 601:
                FireBreathSingleProc();
                break;

            case 602:
                FireBreathEnd();
                break;

            case 700:
                ColdBreathSetUp();
                break;

            case 701:
                ColdBreathSingleProc();
                break;

            case 702:
                ColdBreathEnd();
                break;

            case 800:
                LightningBreathSetUp();
                break;

            case 801:
                LightningBreathSingleProc();
                break;

            case 802:
                LightningBreathEnd();
                break;

            case 900:
                UltimateTackleStart();
                break;

            case 901:
                UltimateTackleBegin();
                break;

            case 902:
                UltimateTackleRush();
                break;

            case 903:
                UltimateTackleWait();
                break;

            case 904:
                UltimateTackleBack();
                break;

            case 905:
                UltimateTackleEnd();
                break;
        }


    }

    //自分がどっち向いてるかセットする
    private void setWorkDirection()
    {

        // Equal x counts as the player being on the right, so the hydra faces +1.
        Vector3 vPlayerPos = _director._player.transform.position;
        Vector3 vMyPos = transform.position;
        if (vPlayerPos.x < vMyPos.x) _workDirection = -1;
        else _workDirection = +1;

        directionUpDate(_workDirection);


    }

    //並行移動しながら
    //一定範囲にプレイヤーが入ったら
    //振り向い→ブレス
    //引き返し
    //並行移動しながら
    //距離が離れたら振り向い

    //ゲージじゃなくて
    //一定間隔でずーっと攻撃してるのに引き返し
    //攻撃こなかったら再度並行移動しながら繰り返し

    bool isTargetFind(ref float z_vGap, float z_AAAtackRange)
    {
        // Returns true when the vertical gap reaches z_AAAtackRange whatever the horizontal
        // position, or when the player is within _keepRangeFar and on the facing side; z_vGap lets
        // the caller tell the two apart. Example: hydra at y 0, player at y 5, range 4 gives true
        // with gap 5.
        GameObject player = _director._player;
        Vector3 vMe = transform.position;
        Vector3 vTa = player.transform.position;
        float gapX;
        z_vGap = Mathf.Abs(vMe.y - vTa.y);

        {
            if(z_vGap >= z_AAAtackRange) return true;
        }

        gapX = Mathf.Abs(vMe.x - vTa.x);
        if (gapX < _keepRangeFar)
        {
            if (_workDirection < 0) { if (vTa.x < vMe.x) return true; }
            else { if (vTa.x > vMe.x) return true; }
        }
        return false;
    }

    bool urouro()
    {
        float gapX;
        Vector3 vTargetPos = _director._player.transform.position;  //出すとこだけ一時使用
        Vector3 vMyPos = transform.position;
        gapX = Mathf.Abs(vTargetPos.x - vMyPos.x);




       
        bool goRush = false;

        //逆向きプレイヤーモード
        if (_workDirection < 0)
        {
            // A player behind the hydra switches to mode 2 and ends the step before any attack
            // check.
            if (vTargetPos.x > vMyPos.x)
            {
                gapX = 0;
                _algoMode = 2;
                return false;
            }
            else if (vMyPos.x <= -6.5f) goRush = true;

        }
        else if (_workDirection > 0)
        {
            if (vTargetPos.x < vMyPos.x)
            {
                gapX = 0;
                _algoMode = 2;
                return false;
            }
            else if (vMyPos.x >= +6.5f) goRush= true;

        }

        if(goRush)
        {
            // The player has already been found in front or level, so this starts the tackle (900)
            // whenever goRush is set.
            if (vTargetPos.x <= vMyPos.x && _workDirection < 0 || vTargetPos.x >= vMyPos.x && _workDirection > 0)
            {
                setModeCall(ATTACK_TRIGER_08, _algoMode);
                return true;
            }
        }


            // The angle is measured clockwise from straight up from the head point: 0 up, 90
            // right, 180 down, 270 left.
            float angle = GetTargetAngle();


        //画面端張り付いてる時は首を回すだけで向きは変えない判定
        if (_workDirection < 0)
        {
            // Facing left, angles outside 150–315 zero gapX; facing right, angles outside 45–210
            // do the same. The hydra then treats the player as too close and backs off.
            if (angle >= 315 || angle < 150) gapX = 0;
        }
        if (_workDirection > 0)
        {
            if (angle <= 45 || angle > 210) gapX = 0;
        }


        float direMove = 0.0f;
       
        // Example with the defaults: gap 5 (< 6.5) gives -1.5 and backs away, gap 8 (> 7.5) gives
        // +1.0 and advances, and gap 7 leaves 0 and plays "wait".
        if (gapX < _keepRangeNier)
        {
            direMove = -1.5f;

        }
        else if (gapX > _keepRangeFar)
        {
            direMove = +1.0f;
        }

        // Multiplying by _workDirection makes a negative direMove always move away from the facing
        // side.
        float vx = direMove * moveSpeedNormal * _workDirection;
        LocalPysics(vx, 0);
        // The animation shows "walk" only if LocalPysics actually changed x, so being blocked
        // shows "wait".
        if (transform.position.x != vMyPos.x) animeSet("walk", "");
        else animeSet("wait", "");


        _algoTime05 += Time.fixedDeltaTime;
        // After reset to 1 the next single breath comes 1.5 s later; lightning resets to 0, which
        // restores the full 2.5 s.
        if (_algoTime05 >= 2.5f)
        {
            _algoTime05 = 1;

            if (_breathModeLite == 0) setModeCall(ATTACK_TRIGER_05, _algoMode);
            else if (_breathModeLite == 1) setModeCall(ATTACK_TRIGER_06, _algoMode);
            else if (_breathModeLite == 2)
            {
                _algoTime05 = 0;
                setModeCall(ATTACK_TRIGER_07, _algoMode);
            }
        }



        //見つかった！
        float gapY = 0;
        float range = 4.0f;
        // Later setModeCall calls in this method replace the mode chosen earlier, so the rush
        // overrides detection, and detection overrides the single breath.
        if (_attack1CoolDown <= 0.0f && isTargetFind(ref gapY,range))
        {

            // A large vertical gap answers with the fire breath, on NORMAL only, with a 5.2 s
            // cooldown; otherwise a player in front triggers the close attack.
            if (gapY >= range)
            {
                if (_DiffMode == 0)
                {
                    _attack1CoolDown = 5.2f;
                    setModeCall(ATTACK_TRIGER_02, _algoMode);   
                    _AAAtack = true;
                }
            }
            else setModeCall(ATTACK_TRIGER_00, _algoMode);

        }
        // Stress reaches the limit after about 1 s of the player staying close in front, which
        // starts the rush and clears stress.
        if (_stress >= _stressRimit)
        {
            StressReset();
            setModeCall(ATTACK_TRIGER_01, _algoMode);
        }

        return false;
    }

    bool hideBack()
    {


        // Walks backward, opposite the facing, without turning, until the player is at or in front
        // of the hydra's x; it then returns true and patrol resumes.
        animeSet("walk", "");

        float gapX;
        Vector3 vTargetPos = _director._player.transform.position;  //出すとこだけ一時使用
        Vector3 vMyPos = transform.position;
        gapX = Mathf.Abs(vTargetPos.x - vMyPos.x);
        float gapY = Mathf.Abs(vTargetPos.y - vMyPos.y);

        float direMove = 0.0f;

        if (_workDirection < 0)
        {
            if (vMyPos.x < vTargetPos.x) direMove = -1.5f;
            else return true;
        }
        else if (_workDirection > 0)
        {
            if (vMyPos.x > vTargetPos.x) direMove = -1.5f;
            else return true;
        }

        float vx = direMove * moveSpeedNormal * _workDirection;
        LocalPysics(vx, 0);

        return false;

    }

    void timeLine()
    {
        // Example: with _useBreathCount 0, fire (300) is queued and the count becomes 1, so
        // _breathMode becomes (500 - 300) / 100 = 2, lightning. The wrap uses _useBreathMax, so
        // only four entries cycle.
        _algoTime00 += Time.fixedDeltaTime;
        if (_algoTime00 >= 7.0f)
        {
            _algoTime00 = 0;

            //順入れと逆入れチェックを同時に行う
            _nextTriger = _breathTable[_useBreathCount];
            _useBreathCount++;
            _useBreathCount %= _useBreathMax;
            _breathMode = (_breathTable[_useBreathCount] - ATTACK_TRIGER_02) / 100;
            // When the next breath is fire or lightning, the timer restarts at 1 for a 6 s
            // interval; ice keeps the full 7 s.
            if (_breathMode == 0) _algoTime00 = 1.0f;
            if (_breathMode == 2) _algoTime00 = 1.0f;


        }
    }
    void timeLineMove()
    {
        if (_nextTriger != -1)
        {
            // Clearing the cooldown lets detection fire again right after the queued breath.
            _attack1CoolDown = 0;
            setModeCall(_nextTriger, _algoMode);
            _nextTriger = -1;
        }
    }

    /// <summary>
    /// Stores z_next for CallReturn and jumps to z_jump; the jump takes effect on the next
    /// FixedUpdate step.
    /// </summary>
    void setModeCall(int z_jump, int z_next)
    {
        _algoModeReturn = z_next;
        _algoMode = z_jump;
    }

    void CallReturn()
    {
        _algoMode = _algoModeReturn;
        _algoModeReturn = -1;
    }

    //攻撃、トリガーONにスイッチ
    //トリガー判定処理はプレイヤー単位のフレーム数だから１になる
    bool attackTriger()
    {
        // The close-attack animation follows the last full breath type: attack4 for fire, attack6
        // for ice, attack5 for lightning.
        if (_breathModeLite == 0) animeSet("attack4", "");
        else if (_breathModeLite == 1) animeSet("attack6", "");
        else if (_breathModeLite == 2) animeSet("attack5", "");

        _localActionTime = 0.8f;
        _localActionCount = 0;
        return true;
    }

    public override bool Damage(int z_attackType, int z_attackID)
    {
        if (_state != EN_STATE.ST_DEATH && _state != EN_STATE.ST_STUN)
        {
            //同一IDのチェック
            if (_hitID == z_attackID && z_attackID != -1) return false;
            _hitID = z_attackID;

            // Type 0 removes 1 life and any other type removes 3. Example: life 10 hit by type 1
            // leaves 7.
            _life -= 1;
            if(z_attackType != 0)
            {
                _life -= 1; ;
                _life -= 1;
            }



            if (_life <= 0)
            {
                _life = 0;
                // On death the separate orb is shown at (0, 6, 1) and the stage achievement
                // trigger is sent.
                OrbSepControl orb = _director.GetStageObjManager()._orbSep.GetComponentInChildren<OrbSepControl>();
                orb.transform.gameObject.SetActive(true);
                orb.SetPosition(0.0f, 6.0f, 1.0f);
                SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch(AchievementManager.TRIGER_0.ST1_BOOS);

                _state = EN_STATE.ST_DEATH;

                //リフレッシュフレームが入ってたら戻す
                if (_animeSpeedResv != 0)
                {
                    _animater.speed = _animeSpeedResv;
                    _animeSpeedResv = 0;
                }

                //死亡モーション
                animeSet("dead", "");
            }
            else
            {
                // Surviving hits start a 0.05 s flash handled by flashWork.
                _flashTime = 0.05f;
            }
            return true;
        }
        else return false;
    }

    /// <summary>
    /// The rush walks, records a target at x = ±13 on the facing side, runs at 16 units per second
    /// past it, waits 0.1 s, and returns to patrol.
    /// </summary>
    void RushStart()
    {
        animeSet("walk", "");
        _localActionTime = 1.5f;
        _localActionCount = 0;

        _algoMode++;
    }
    void RushDush()
    {

        _localActionTime = 0;

        if (_localActionTime <= 0)
        {
            Vector3 v = transform.position;
            _startPos = v;

            if (_workDirection < 0)
            {
                v.x = -13;
            }
            else
            {
                v.x = +13;
            }
            _targetPos = v;



            Transform tr = this.transform;
            _algoMode++; ;
        }


    }
    void RushRun()
    {

        Vector3 myV3 = transform.position;

        // Speed is fixed at 16 units per second regardless of moveSpeed.
        myV3.x += _workDirection * 16 * Time.fixedDeltaTime;
        transform.position = myV3;

        bool goEnd = false;
        if (_workDirection < 0)
        {
            if (myV3.x < _targetPos.x) goEnd = true;
        }
        else
        {
            if (myV3.x > _targetPos.x) goEnd = true;
        }

        if (goEnd)
        {
            _localActionTime = 0.1f;
            animeSet("wait", "");
            _algoMode++;
        }


    }

    void RushEndWait()
    {
        if (_localActionTime <= 0)
        {
            _algoMode = 0;
            _algoMode = 1;
            animeSet("wait", "");
            
        }


    }

    //============================================================================
    //ダメージ演出の描画制御
    //============================================================================
    void flashWork()
    {
        // While _flashTime runs, the material is desaturated and its value set to
        // GameDirector._FlashValue; on expiry both return to 1.
        if (_flashTime > 0.0f)
        {
            _flashTime -= Time.fixedDeltaTime;

            SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
            Material m = sr.material;

            if (_flashTime <= 0.0f)
            {
                _flashTime = 0.0f;
                m.SetFloat("_Sat", 1.0f);
                m.SetFloat("_Val", 1.0f);
            }
            else
            {
                m.SetFloat("_Sat", 0.0f);
                m.SetFloat("_Val", GameDirector._FlashValue);
            }

        }
    }


    //============================================================================
    //UIの描画制御
    //============================================================================
    void UI_SetUp()
    {
        // The gauge is zeroed and _LifeGain starts at 1000, so at full life the next UI_Proc jumps
        // it to full. During the intro _LifeGain starts at 0 and fills 10 per step, about 100
        // steps.
        GameObject goB = _director.GetBattleUI();
        goB.SetActive(true);
        _lifeGage = goB.GetComponentInChildren<Slider>();
        goB.GetComponentInChildren<TextMeshProUGUI>().text = "Hydra";
        _LifeGain = 1000.0f;
        if (GameDirector._bossEventPlay) _LifeGain = 0.0f;
        _lifeGage.value = 0.0f;
    }

    void UI_Proc()
    {
        // Integer division: life 7 of 15 gives 7000 / 15 = 466. This only runs once UI_SetUp has
        // assigned _lifeGage, since FixedUpdate returns earlier while the intro is active.
        float rate = _life * 1000 / _lifeMax;

        // _LifeGain moves toward the rate by at most 10 per step and never overshoots, so damage
        // drains the gauge smoothly.
        if (_LifeGain < rate)
        {
            _LifeGain += 10.0f;
            if (_LifeGain > rate) _LifeGain = rate;
        }
        if (_LifeGain > rate)
        {
            _LifeGain -= 10.0f;
            if (_LifeGain < rate) _LifeGain = rate;
        }

        _lifeGage.value = _LifeGain / 1000.0f;
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    /// <param name="collision"></param>

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only during the ice breath (modes 400–499) does touching a "Wall"-tagged collider
        // destroy a BatServant or damage a PlayerZ_WallBody.
        if (_algoMode >= 400 && _algoMode < 500)
        {
            if (_state == EN_STATE.ST_DEATH) return;
            if (collision.tag == "Wall")
            {
                BatServant bat = collision.GetComponent<BatServant>();
                if (bat)
                {
                    bat.DestroyTriger(1);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                }
                PlayerZ_WallBody wbody = collision.GetComponent<PlayerZ_WallBody>();
                if (wbody)
                {
                    wbody.Damage(1);
                }
            }
        }
    }

    /// <summary>
    /// The full fire breath plays attack1 and advances to FireBreathProc, which waits for
    /// _attackTriger.
    /// </summary>
    void FireBreathSetUp()
    {
        animeSet("attack1", "");
        _localActionTime = 1.5f;
        _localActionCount = 0;

        _algoMode++;
    }

    bool FireBreathProc()
    {
        Vector3 vMyPos = this.transform.position;
        // Breath origin is the head point: 6 units ahead on the facing side and 6.5 up, the same
        // point GetTargetAngle measures from.
        Vector2 PosBr = new Vector2(vMyPos.x + 6 * _workDirection, vMyPos.y + 6.5f);


        GameObject breathObj = _director.GetEnemyObject(3);

        if (_localActionCount == 0 && _attackTriger)
        {
            float AngT = GetTargetAngle(); 

            Vector3 vTargetPos = _director._player.transform.position;  //出すとこだけ一時使用

            if (_workDirection < 0)
            {
                // The aim starts 30° ahead of the player and is clamped to the facing half
                // (210–330 facing left, 30–150 facing right). If the player is behind the head
                // point, it snaps to the upper or lower limit depending on height.
                _breathAngle = AngT - 30;
                if (_breathAngle < 180 + 30) _breathAngle = 180 + 30;
                if (_breathAngle > 360 - 30) _breathAngle = 360 - 30;
                if (vTargetPos.x > PosBr.x)
                {
                    if(vTargetPos.y >= PosBr.y) _breathAngle = 360 - 30;
                    else _breathAngle = 180 + 30;
                    ;
                }


            }
            else
            {
                _breathAngle = AngT + 30;
                if (_breathAngle > 180 - 30) _breathAngle = 180 - 30;
                if (_breathAngle < 0 + 30) _breathAngle = 0 + 30;
                if (vTargetPos.x < PosBr.x)
                {
                    if(vTargetPos.y >= PosBr.y) _breathAngle = 0 + 30;
                    else _breathAngle = 180 - 30;
                    ;
                }

            }


            _localActionCount = 1;
            _breathAngleStock[0] = _breathAngle;
            _localActionTimeBase = 0.2f;
            _localActionTime = _localActionTimeBase;
            _breathNumberCount = 0;

            if(!_AAAtack)  _director.IceEffectOff();
            _AAAtack = false;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("bless");
        }

        // Growth phase: for 0.2 s each step adds one stored angle (up to 30) and spawns one bullet
        // per stored angle, newest first. The angle turns 60° over the 0.2 s window, rising facing
        // left and falling facing right.
        if (_localActionCount == 1)
        {
            if (_localActionTime >= 0f)
            {
                _breathNumberCount++;
                if (_breathNumberCount >= 30)_breathNumberCount = 30;

                for (int i = 0; i < _breathNumberCount; i++)
                {
                    EnemyBulletBreath bs = Instantiate(breathObj).GetComponent<EnemyBulletBreath>();
                    bs.setDirection(_workDirection);
                    bs.SetPosition(PosBr.x, PosBr.y);
                    bs.SetAngle(_breathAngleStock[_breathNumberCount - 1 - i], 32);
                    bs.RegistParent(this.gameObject);
                }

                _breathAngle += _workDirection* -1 * 1 * 60 * Time.fixedDeltaTime / _localActionTimeBase;
                while (_breathAngle >= 360 ) _breathAngle -= 360;
                while (_breathAngle < 0 ) _breathAngle += 360;
                _breathAngleStock[_breathNumberCount] = _breathAngle;
                _breathNumberCountMax = _breathNumberCount;
            }
            else
            {
                // Shrink phase: each step drops one bullet from the fan; at zero it advances the
                // mode and returns true, which ReadyEvent also relies on.
                _breathNumberCount--;
                for (int i = 0; i < _breathNumberCount; i++)
                {
                    EnemyBulletBreath bs = Instantiate(breathObj).GetComponent<EnemyBulletBreath>();
                    bs.setDirection(_workDirection);
                    bs.SetPosition(PosBr.x, PosBr.y);
                    bs.SetAngle(_breathAngleStock[_breathNumberCount - 1 - i], 32);
                    bs.RegistParent(this.gameObject);
                }

                if (_breathNumberCount == 0)
                {
                    _algoMode++;
                    return true;
                }

            }
        }




        return false;
    }

    float GetTargetAngle()
    {
        Vector3 vMyPos = this.transform.position;
        Vector2 PosBr = new Vector2(vMyPos.x + 6 * _workDirection, vMyPos.y + 6.5f);


        Vector3 vTa = _director._player.transform.position;
        float vx = vTa.x - PosBr.x;
        float vy = vTa.y - PosBr.y;

        // Atan2(vx, vy) gives clockwise-from-up degrees. Example: player straight left of the head
        // gives -90, wrapped to 270.
        float angle = Mathf.Atan2(vx, vy) * Mathf.Rad2Deg;

        while (angle >= 360) angle -= 360;
        while (angle < 0) angle += 360;

        return angle;
    }

    void FireBreathEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        _algoMode = 1;
        animeSet("wait", "");
    }

    /// <summary>
    /// Aims straight at the player, with no 30° lead, inside the same clamped half, and fires one
    /// bullet of breath type 2 before moving on.
    /// </summary>
    void FireBreathSingleProc()
    {
        Vector3 vMyPos = this.transform.position;
        Vector2 PosBr = new Vector2(vMyPos.x + 6 * _workDirection, vMyPos.y + 6.5f);

        GameObject breathObj = _director.GetEnemyObject(3);

        if (_localActionCount == 0 && _attackTriger)
        {
            float AngT = GetTargetAngle();

            Vector3 vTargetPos = _director._player.transform.position;  //出すとこだけ一時使用

            if (_workDirection < 0)
            {
                _breathAngle = AngT;
                if (_breathAngle < 180 + 30) _breathAngle = 180 + 30;
                if (_breathAngle > 360 - 30) _breathAngle = 360 - 30;
                if (vTargetPos.x > PosBr.x)
                {
                    if (vTargetPos.y >= PosBr.y) _breathAngle = 360 - 30;
                    else _breathAngle = 180 + 30;
                    ;
                }



            }
            else
            {
                _breathAngle = AngT;
                if (_breathAngle > 180 - 30) _breathAngle = 180 - 30;
                if (_breathAngle < 0 + 30) _breathAngle = 0 + 30;
                if (vTargetPos.x < PosBr.x)
                {
                    if (vTargetPos.y >= PosBr.y) _breathAngle = 0 + 30;
                    else _breathAngle = 180 - 30;
                    ;
                }

            }

            _localActionCount = 1;

            _breathNumberCount = 0;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
        }

        if (_localActionCount == 1)
        {
            EnemyBulletBreath bs = Instantiate(breathObj).GetComponent<EnemyBulletBreath>();
            bs.setDirection(_workDirection);
            bs.SetPosition(PosBr.x, PosBr.y);
            bs.SetAngle(_breathAngle, 20);
            bs.RegistParent(this.gameObject);
            bs.BreathType(2);

            
            _algoMode++;
        }
    }

    void ColdBreathSetUp()
    {
        animeSet("attack3", "");
        _localActionTime = 1.5f;
        _localActionCount = 0;

        _algoMode++;
    }

    void ColdBreathProc()
    {

        // The ice breath waits for _attackTriger, then fires along a fixed lower diagonal: 210
        // facing left, 150 facing right.
        if (_localActionCount == 0 && _attackTriger)
        {
            _localActionCount = 1;
            _breathAngle = 180 - _workDirection * 30;
            _localActionTime = 0.3f;
            _breathNumberCount = 0;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("ice05");
        }

        if (_localActionCount >= 1)
        {
            if (_localActionTime >= 0f)
            {
                Vector3 vMyPos = this.transform.position;

                if (_localActionCount == 1)
                {
                    GameObject breathObj = _director.GetEnemyObject(4);
                    EnemyBulletBreath bs = Instantiate(breathObj).GetComponent<EnemyBulletBreath>();
                    bs.setDirection(_workDirection);
                    bs.SetPosition(vMyPos.x + 4.5f * _workDirection, vMyPos.y + 5.5f);
                    bs.SetAngle(_breathAngle, 30);
                    bs.RegistParent(this.gameObject);
                    bs.BreathType(3);
                }
                // The increment, modulo and reset always leave the count at 1, so one bullet
                // spawns every step for 0.3 s.
                _localActionCount++;
                _localActionCount %= 2;
                if (_localActionCount == 0) _localActionCount = 1;
            }
            else
            {
                // When the ice spray ends, the director's ice effect is switched on; the next full
                // fire breath switches it off.
                _director.IceEffectOn();

                _algoMode++;
            }
        }

    }

    void ColdBreathSingleProc()
    {

        // Same fixed angle as the full ice breath, but only one bullet of breath type 1.
        if (_localActionCount == 0 && _attackTriger)
        {
            _localActionCount = 1;
            _breathAngle = 180 - _workDirection * 30;
            _localActionTime = 0.3f;
            _breathNumberCount = 0;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
        }

        if (_localActionCount == 1)
        {
            Vector3 vMyPos = this.transform.position;
            GameObject breathObj = _director.GetEnemyObject(4);
            EnemyBulletBreath bs = Instantiate(breathObj).GetComponent<EnemyBulletBreath>();
            bs.setDirection(_workDirection);
            bs.SetPosition(vMyPos.x + 4.5f * _workDirection, vMyPos.y + 5.5f);
            bs.SetAngle(_breathAngle, 20);
            bs.RegistParent(this.gameObject);
            bs.BreathType(1);

            _algoMode++;
        }

    }

    void ColdBreathEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        _algoMode = 1;
        animeSet("wait", "");
    }



    void LightningBreathSetUp()
    {
        animeSet("attack2", "");
        _localActionTime = 1.5f;
        _localActionCount = 0;

        _algoMode++;
    }

    void LightningBreathProc()
    {
        // The lightning starts on the first step without waiting for _attackTriger, spanning from
        // 7 units ahead and 6.5 up to the player's current position.
        if (_localActionCount == 0)
        {
            _localActionCount = 1;
            _localActionTime = 1.0f;

            Vector3 vMyPos = this.transform.position;       //発射位置
            Vector3 vTargetPos = _director._player.transform.position;  //出すとこだけ一時使用

            GameObject breathObj = _director.GetEnemyObject(5);
            EnemyBulletLightning bs = Instantiate(breathObj).GetComponent<EnemyBulletLightning>();
            bs.RegistParent(this.gameObject);
            bs.StartPositionSet(vMyPos.x + 7 * _workDirection, vMyPos.y + 6.5f, vTargetPos.x, vTargetPos.y);
        }

        if (_localActionTime <= 0)
        {
            // After 1 s the thunder sound plays and the animator is frozen for another 1 s, then
            // restored and the step advances.
            if (_localActionCount == 1)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("thunder01");
                _localActionTime = 1.0f;
                _localActionCount++;

                //３コマ送ってちびる
                _animeSpeedResv = _animater.speed;
                _animater.speed = 0.0f;
            }
            else if (_localActionCount == 2)
            {
                _animater.speed = _animeSpeedResv;
                _animeSpeedResv = 0;
                _algoMode++;
            }
        }
    }

    void LightningBreathSingleProc()
    {
        if (_localActionCount == 0)
        {
            _localActionCount = 1;
            _localActionTime = 1.0f;

            Vector3 vMyPos = this.transform.position;       //発射位置
            Vector3 vTargetPos = _director._player.transform.position;  //出すとこだけ一時使用

            GameObject breathObj = Instantiate(_director.GetEnemyObject(5));
            EnemyBulletLightning bs = breathObj.GetComponent<EnemyBulletLightning>();
            bs.RegistParent(this.gameObject);
            // The single bolt targets the player's x at fixed height -3.5 and is only released by
            // SingleTriger once _attackTriger arrives, followed by a 0.3 s freeze.
            bs.StartPositionSetSingle(vMyPos.x + 7 * _workDirection, vMyPos.y + 6.5f, vTargetPos.x, -3.5f);
            bs._AttackAtribute = 4; //攻撃用
            _breathObj = breathObj;
        }

        if (_localActionCount == 1 && _attackTriger)
        {
            _breathObj.GetComponent<EnemyBulletLightning>().SingleTriger();
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("thunder04");
            _localActionTime = 0.3f;
            _localActionCount++;

            //３コマ送ってちびる
            _animeSpeedResv = _animater.speed;
            _animater.speed = 0.0f;
        }
        else if (_localActionTime <= 0 && _localActionCount == 2)
        {
            _animater.speed = _animeSpeedResv;
            _animeSpeedResv = 0;
            _algoMode++;
        }
    }

    void LightningBreathEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        _algoMode = 1;
        animeSet("wait", "");
    }


    void UltimateTackleStart()
    {
        animeSet("walk", "");
        _localActionTime = 1.5f;
        _localActionCount = 0;

        _algoMode++;
    }

    void UltimateTackleBegin()
    {

        Vector3 myV3 = transform.position;

        // Backs away from the wall at twice moveSpeed until x passes ±2.5 (7.5 minus the 5
        // border).
        myV3.x -= moveSpeed * _workDirection * 2.0f * Time.fixedDeltaTime;

        float border = 5.0f;
        if (_workDirection < 0 && myV3.x > -7.5f + border)   _algoMode++;
        if (_workDirection > 0 && myV3.x < +7.5f - border)   _algoMode++;

        transform.position = myV3;
    }

    void UltimateTackleRush()
    {

        Vector3 myV3 = transform.position;

        // Charges at 16 units per second to x = ±14 and clamps there; _localActionTime is set to 1
        // each step, so the wait lasts 1 s after arrival.
        myV3.x += 16 * _workDirection * Time.fixedDeltaTime;
        if (_workDirection < 0 && myV3.x < -14)
        {
            myV3.x = -14;
            _algoMode++;
        }
        if (_workDirection > 0 && myV3.x > 14)  
        {
            myV3.x = 14;
            _algoMode++;
        }

        _localActionTime = 1;

        transform.position = myV3;
    }

    void UltimateTackleWait()
    {
        if (_localActionTime <= 0)
        {
            _algoMode++;
        }
    }

    void UltimateTackleBack()
    {

        Vector3 myV3 = transform.position;

        // Returns at 7 units per second toward x = 0 and stops exactly there.
        myV3.x -= 7 * _workDirection * Time.fixedDeltaTime;
        if (_workDirection < 0 && myV3.x > 0)
        {
            myV3.x = 0;
            _algoMode++;
        }
        if (_workDirection > 0 && myV3.x < 0)
        {
            myV3.x = 0;
            _algoMode++;
        }
        transform.position = myV3;
    }


    void UltimateTackleEnd()
    {
        _attackTriger = false;
        _algoMode = 0;
        _algoMode = 1;
        animeSet("wait", "");
    }


    void StressControll()
    {
        _stressCap = 1.5f;
        _stressRimit = 1f;
        _stressRangeNier = _keepRangeNier - 1f;

        Vector3 vMyPos = transform.localPosition;
        Vector3 vTa = _director._player.transform.localPosition;
        float gapX = Mathf.Abs(vMyPos.x - vTa.x);
        float gapY = Mathf.Abs(vMyPos.y - vTa.y);

        // Stress grows by the step time while the player is within _keepRangeNier - 1 horizontally
        // (5.5 by default), less than 4 vertically, and in front; otherwise it decays. It stays
        // within 0 to 1.5.
        if (_stressRangeNier >= gapX && gapY < 4.0f &&
            (_workDirection < 0 && vMyPos.x > vTa.x || _workDirection > 0 && vMyPos.x < vTa.x))
        {
            _stress += Time.fixedDeltaTime;
        }
        else _stress -= Time.fixedDeltaTime;
        if (_stress >= _stressCap) _stress = _stressCap;
        if (_stress <= 0.0f) _stress = 0.0f;
    }

    void StressReset()
    {
        _stress = 0.0f;
    }

    bool ReadyEvent()
    {
        if (!GameDirector._bossEventPlay) return false;
        // FixedUpdate returns before its own timer decrement while the intro runs, so
        // _localActionTime is counted down here for the fire breath.
        _localEventTimer += Time.fixedDeltaTime;
        if (_localActionTime >= 0.0f) _localActionTime -= Time.fixedDeltaTime;

        switch (_ReadyEventSeq)
        {
            case 0:
                // The placed position becomes the slide target; the hydra is moved to x = 23 and
                // will walk in from there.
                Vector3 v = transform.position;
                _targetPos.x = v.x;
                _targetPos.y = v.y;
                _startPos.x = 23;
                _startPos.y = v.y;
                v.x = _startPos.x;
                v.y = _startPos.y;
                transform.position = v;
                EXtileON();

                //アニメを歩きに合わせる
                animeSet("walk", "");
                _ReadyEventSeq++;
                break;

            case 1:
                if (_director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
                {
                    _localEventTimer = 0;
                    _director._player.GetComponent<Player>().StartEffect();
                    _ReadyEventSeq++;
                }
                break;

            //プレイヤーイベントシーケンス突入まで待ち
            case 2:
                // 1.5 s after the player's start effect, the entry begins.
                if (_localEventTimer >= 1.5f) _ReadyEventSeq = 10;
                break;


            //色つけとくる
            case 10:
                _localEventTimer = 0;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0027");
                _ReadyEventSeq++;
                break;

            case 11:
                if (_localEventTimer >= 1.5f)
                {
                    // The sprite is blacked out before the slide, then brought back to full color.
                    SetColors(0.0f);
                    _localEventTimer = 0;
                    _localEventCounter = 0;
                    _ReadyEventSeq++;
                }
                break;


            case 12:
                // Five heavy footsteps sound at 0.5, 1.0, 1.5, 2.0 and 2.5 s.
                if (_localEventCounter == 0 && _localEventTimer >= 0.5f ||
                    _localEventCounter == 1 && _localEventTimer >= 1.0f ||
                    _localEventCounter == 2 && _localEventTimer >= 1.5f ||
                    _localEventCounter == 3 && _localEventTimer >= 2.0f ||
                    _localEventCounter == 4 && _localEventTimer >= 2.5f)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
                    _localEventCounter++;
                }
                // Position is eased over 2.5 s and color over 2 s. Example: at 1.25 s, time is
                // 0.5, so x is halfway between 23 and the target.
                float time = Mathf.Clamp(_localEventTimer / 2.5f, 0, 1);
                float col = Mathf.Clamp(_localEventTimer / 2.0f, 0, 1);
                float screenX = (_targetPos.x - _startPos.x) * time + _startPos.x;

                Vector3 vmy = transform.position;
                vmy.x = screenX;
                transform.position = vmy;
                SetColors(col);

                if (time >= 1)
                {
                    _localEventTimer = 0;

                    animeSet("wait", "");

                    //ブレススタート
                    _ReadyEventSeq = 20;
                }
                break;


            case 20:
                if (_localEventTimer > 0.2f) _ReadyEventSeq++;
                break;

            case 21:
                // The intro reuses the full fire breath, which also advances _algoMode; case 100
                // resets it so normal play starts from mode 0.
                FireBreathSetUp();
                _ReadyEventSeq++;
                break;

            case 22:
                if (FireBreathProc())
                {
                    _localEventTimer = 0;
                    _localEventCounter = 0;
                    _ReadyEventSeq++;
                }
                break;

            case 23:
                // Tile columns 3, 2, 1, 0 are broken at 0.12 s intervals.
                if (_localEventCounter == 0 && _localEventTimer >= 0.0f ||
                _localEventCounter == 1 && _localEventTimer >= 0.12f ||
                _localEventCounter == 2 && _localEventTimer >= 0.24f ||
                _localEventCounter == 3 && _localEventTimer >= 0.36f)
                {
                    EXtileClash(3 - _localEventCounter);
                    _localEventCounter++;
                }

                if (_localEventTimer > 0.5f)
                {
                    _localEventTimer = 0;
                    _ReadyEventSeq = 100;
                }
                break;

            //通常モーションへの復帰処理
            case 100:
                if (_localEventTimer >= 0.5f)
                {
                    _attackTriger = false;
                    _algoMode = 0;
                    animeSet("wait", "");

                    // UI_SetUp runs while _bossEventPlay is still true, so the gauge fills from
                    // empty; clearing the flag hands control back to FixedUpdate from the next
                    // step.
                    UI_SetUp();
                    GameDirector._bossEventPlay = false;
                    _localEventTimer = 0;
                    _ReadyEventSeq++;
                }
                break;
        }
        return true;
    }

    void SetColors(float z_col)
    {
        // Alpha is kept; 0 gives a black silhouette and 1 the sprite's normal colors.
        Color col = _sprite.color;
        col.r = z_col;
        col.g = z_col;
        col.b = z_col;
        _sprite.color = col;
    }


    void EXtileON()
    {
        // Fills the player's soft tilemap with a stepped block pile: column -10 rows -4..-2,
        // column -9 rows -4..-1, column -8 rows -4..-3, column -7 row -4.
        UnityEngine.Tilemaps.Tilemap ti = _director._player.GetComponent<Player>()._softTile;
        TileManager tm = _director.GetTileManager();

        int v = 0;
        ti.SetTile(new Vector3Int(0 - 10 + v, -4, 0), tm._SoftBlock3[0]);
        ti.SetTile(new Vector3Int(0 - 10 + v, -3, 0), tm._SoftBlock3[0]);
        ti.SetTile(new Vector3Int(0 - 10 + v, -2, 0), tm._SoftBlock3[0]);

        v = 1;
        ti.SetTile(new Vector3Int(0 - 10 + v, -4, 0), tm._SoftBlock3[0]);
        ti.SetTile(new Vector3Int(0 - 10 + v, -3, 0), tm._SoftBlock3[0]);
        ti.SetTile(new Vector3Int(0 - 10 + v, -2, 0), tm._SoftBlock3[0]);
        ti.SetTile(new Vector3Int(0 - 10 + v, -1, 0), tm._SoftBlock3[0]);

        v = 2;
        ti.SetTile(new Vector3Int(0 - 10 + v, -4, 0), tm._SoftBlock3[0]);
        ti.SetTile(new Vector3Int(0 - 10 + v, -3, 0), tm._SoftBlock3[0]);

        v = 3;
        ti.SetTile(new Vector3Int(0 - 10 + v, -4, 0), tm._SoftBlock3[0]);

    }
    
    void EXtileClash(int z_line)
    {
        // Clears rows -4..-1 of column -10 + z_line and spawns four debris objects there;
        // ReadyEvent's 3, 2, 1, 0 clear columns -7 down to -10.
        UnityEngine.Tilemaps.Tilemap ti = _director._player.GetComponent<Player>()._softTile;
        ti.SetTile(new Vector3Int(0 - 10 + z_line, -4, 0), null);
        ti.SetTile(new Vector3Int(0 - 10 + z_line, -3, 0), null);
        ti.SetTile(new Vector3Int(0 - 10 + z_line, -2, 0), null);
        ti.SetTile(new Vector3Int(0 - 10 + z_line, -1, 0), null);


        for (int i = 0; i < 4; i++)
        {
            GameObject obj = Instantiate(_director.GetExObject(9));
            Vector3 v = obj.transform.position;
            v.x = 0 - 10 + z_line;
            v.y = -4 + i;
            obj.transform.position = v;
        }
        
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");

    }


}
