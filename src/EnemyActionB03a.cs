/*
 * Runs a boss enemy as a state machine advanced once per physics tick. While
 * GameDirector._bossEventPlay is set, ReadyEvent plays a scripted entrance and takes the whole
 * tick. After that, FixedUpdate updates the flash, the life gauge and the timers, then dispatches
 * on _algoMode. Mode 1 paces at a set distance from the player and starts attacks from several
 * sources: a 7-second breath timeline, a repeating single breath, proximity checks, a stress
 * build-up and an edge tackle. Each attack is a block of modes spaced by 100 whose steps advance
 * with _algoMode++. The helpers share _localActionTime, _localActionCount and the breath fields,
 * so only one attack sequence can run at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using TMPro;

// ボス敵行動クラス
public class EnemyActionB03a : EnemyActionE01
{
    // =[ ヒドラモーション操作パラメータ ]===========================================
    [Header("=ヒドラモーション操作パラメータ=")]
    public bool _motionKey = false;
    [Header("=ヒドラ固有パラメータ=")]

    public float _keepRangeNier = 6.5f;
    public float _keepRangeFar = 7.5f;
    /// <summary>
    /// StressControll overwrites this every tick with _keepRangeNier minus 1, which is 5.5 with the
    /// defaults, before reading it.
    /// </summary>
    private float _stressRangeNier = 5.0f;

    /// <summary>
    /// Life at spawn, copied from _life in Start. UI_Proc divides by it to scale the gauge, so it
    /// must not be zero.
    /// </summary>
    private int _lifeMax = 1;
    /// <summary>
    /// _algoMode selects the FixedUpdate case. _algoModeReturn holds the mode that CallReturn goes
    /// back to, and setModeCall stores it.
    /// </summary>
    private int _algoMode;          // アルゴリズムモード
    private int _algoModeReturn;    // アルゴリズムモードリターン

    /// <summary>
    /// Facing sign: -1 for left, 1 for right. It is used as a factor in moves, muzzle offsets and
    /// the breath sweep. Only setWorkDirection changes it, so during the entrance it still holds
    /// -1.
    /// </summary>
    private int _workDirection = -1;

    /// <summary>
    /// Entry modes for each attack. FixedUpdate has a case block at each value, and the attack's
    /// later steps sit at value+1, +2 and so on, reached through _algoMode++. timeLine turns a
    /// stored value back into a breath index by subtracting ATTACK_TRIGER_02 and dividing by 100.
    /// </summary>
    private int ATTACK_TRIGER_00 = 100;
    private int ATTACK_TRIGER_01 = 200;
    private int ATTACK_TRIGER_02 = 300;
    private int ATTACK_TRIGER_03 = 400;
    private int ATTACK_TRIGER_04 = 500;
    private int ATTACK_TRIGER_05 = 600;
    private int ATTACK_TRIGER_06 = 700;
    private int ATTACK_TRIGER_07 = 800;
    private int ATTACK_TRIGER_08 = 900;
    /// <summary>
    /// Attack queued by timeLine and started by timeLineMove on the next tick spent in mode 1. A
    /// value of -1 means nothing is pending.
    /// </summary>
    private int _nextTriger = -1;

    /// <summary>
    /// _algoTime00 drives the 7-second breath timeline, and _algoTime05 drives the repeating single
    /// breath in urouro.
    /// </summary>
    private float _algoTime00;
    private float _algoTime05;

    /// <summary>
    /// Countdown shared by every attack step. FixedUpdate lowers it by the fixed step while it is
    /// not negative. During the entrance ReadyEvent does the same, because FixedUpdate returns
    /// before its own decrement.
    /// </summary>
    private float _localActionTime;
    private float _localActionTimeBase;
    /// <summary>
    /// Step counter inside the current attack. It is a float but is only compared against small
    /// whole numbers.
    /// </summary>
    private float _localActionCount;

    /// <summary>
    /// Blocks urouro's proximity attacks while it is positive. timeLineMove sets it to 0 when it
    /// starts a queued attack.
    /// </summary>
    private float _attack1CoolDown;

    private float _jumpTime;
    private float _jumpTimeMax;
    private float _jumpPower;

    private Vector3 _startPos;//移動位置
    private Vector3 _targetPos;//移動位置

    private float _flashTime;               // フラッシュタイム

    private float _LifeGain;
    private Slider _lifeGage;// 耐久エネルギー

    /// <summary>
    /// Stress builds while the player stays close in front and starts the rush at _stressRimit.
    /// StressControll replaces the 0.5 and 1.0 initial limits with 1 and 1.5 on every tick.
    /// </summary>
    private float _stress = 0;
    private float _stressRimit = 0.5f;
    private float _stressCap = 1.0f;
    private float _breathAngle = 0;
    /// <summary>
    /// Angles, in degrees, that the fire sweep has passed through. Indexes reach at most 30 because
    /// _breathNumberCount is capped there, which fits the 32 entries.
    /// </summary>
    private float[] _breathAngleStock = new float[32];
    private int _breathNumberCount = 0;
    private int _breathNumberCountMax;

    /// <summary>
    /// Attack modes the timeline cycles through. _useBreathCount is the next index and wraps at
    /// _useBreathMax.
    /// </summary>
    private int[] _breathTable;
    private int _useBreathCount = 0;
    private int _useBreathMax;
    /// <summary>
    /// _breathMode is the breath index of the following table entry (0 fire, 1 cold, 2 lightning).
    /// _breathModeLite copies it when a timed breath ends, and that copy picks both the single
    /// breath and the close-attack animation.
    /// </summary>
    private int _breathMode = 0;
    private int _breathModeLite = 0;
    /// <summary>
    /// Set when urouro starts a fire breath because the player is 4 or more units away vertically.
    /// While it is set, FireBreathProc skips IceEffectOff, and FireBreathProc clears it when the
    /// breath starts.
    /// </summary>
    private bool _AAAtack = false;
    private GameObject _breathObj;
    /// <summary>
    /// Animator speed saved while a lightning attack freezes the animator. A non-zero value means a
    /// freeze is in progress, and Damage checks it to restore the speed before playing the dead
    /// animation.
    /// </summary>
    private float _animeSpeedResv;

    /// <summary>
    /// Step of the entrance sequence in ReadyEvent, with a timer and counter kept apart from the
    /// attack ones.
    /// </summary>
    private int _ReadyEventSeq;
    private float _localEventTimer;
    private int _localEventCounter;

    // Start is called before the first frame update
    void Start()
    {
        // Read before base.Start runs. UI_Proc scales the gauge by this value.
        _lifeMax = _life;

        // Mode 0 faces the player and then jumps to this return mode, so the boss begins by pacing
        // in mode 1.
        _algoModeReturn = 1;

        base.Start();

        _state = EN_STATE.ST_WALK;

        _director.GetStageObjManager()._orb.GetComponentInChildren<OrbControl>().OrbLock();

        _algoTime00 = 0.0f;
        _algoTime05 = 0.0f;


        // Only the first four of the eight slots are filled and _useBreathMax is 4, so the
        // timeline repeats fire, lightning, cold, lightning.
        _breathTable = new int[8];

        _breathTable[0] =  ATTACK_TRIGER_02;
        _breathTable[1] =  ATTACK_TRIGER_04;
        _breathTable[2] =  ATTACK_TRIGER_03;
        _breathTable[3] =  ATTACK_TRIGER_04;

        _useBreathMax = 0+4;
        _useBreathCount = 0;


        // When the entrance is playing, the gauge is set up at the end of ReadyEvent instead.
        if (GameDirector._bossEventPlay == false)
        {
            UI_SetUp();
        }

        // Starting at 4 places the first timed breath 3 seconds into active play. Starting
        // _algoTime05 at 1 places the first single breath 1.5 seconds in. Neither timer advances
        // during the entrance.
        _algoTime00 = 4f;
        _algoTime05 = 1f;
    }

    // ゲーム物理更新
    private void FixedUpdate()
    {
        // While the entrance flag is set, ReadyEvent owns the whole tick and everything below is
        // skipped, including the pause check, the timers and the gauge.
        if (ReadyEvent())
        {
            return;
        }


        if (isPause())
        {
            return;
        }

        flashWork();

        UI_Proc();

        // Flash and gauge animation keep running while progress is blocked, but animation checks,
        // timers and AI stop.
        if (_director.isProggressBlock())
        {
            return;
        }

        AnimeUpdateCheck();


        if (_animeRange >= 0.0f)
        {
            _animeRange -= Time.fixedDeltaTime;
        }

        if (_localActionTime >= 0)
        {
            _localActionTime -= Time.fixedDeltaTime;
        }

        // 死亡
        if (_state == EN_STATE.ST_DEATH)
        {
            // Death fades the sprite by 0.01 alpha per tick, about 100 ticks from full opacity,
            // and ends the tick before any AI runs.
            if (_sprite)
            {
                Color col = _sprite.color;

                if (col.a > 0)
                {
                    col.a -= 0.01f;
                }
                
                if (col.a <= 0)
                {
                    col.a = 0;
                }

                _sprite.color = col;
            }
            return;
        }

        if (_attack1CoolDown > 0.0f)
        {
            _attack1CoolDown -= Time.fixedDeltaTime;
        }

        //ストレス算出
        StressControll();

        //タイムライン
        timeLine();


        // Dispatch on the current mode. Attack blocks start at a multiple of 100 and step up by
        // one.
        switch (_algoMode)
        {
            // Reached at spawn and again when the entrance sets _algoMode to 0. This is the only
            // place the facing is recomputed.
            case 0:
                setWorkDirection();
                _algoMode = _algoModeReturn;
                break;
            // urouro may switch the mode itself. The queued timeline attack starts only if it did
            // not, so an attack urouro picks this tick runs first and the queued one stays
            // pending.
            case 1:
                urouro();
                if (_algoMode == 1)
                {
                    timeLineMove();
                }
                break;
            case 2:
                // Backs away until the player is no longer behind, then resumes pacing.
                if (hideBack())
                {
                    _algoMode = 1;
                }
                break;

            case 100:
                attackTriger();
                // attackTriger set a 0.8 s wait, but it is replaced here, leaving 0.1 s before the
                // follow-up step.
                _localActionTime = 0.1f;
                _algoMode++;
                break;
            case 100 + 1:
                if (_localActionTime <= 0.0f)
                {
                    // On the first step after the wait, the current animation clip's length
                    // becomes the remaining attack time.
                    if (_localActionCount == 0)
                    {
                        _animeRange = _animater.GetCurrentAnimatorStateInfo(0).length;
                        _animeRange -= Time.fixedDeltaTime;
                        _localActionCount++;
                    }
                    AttackColisionsProc();

                    // The hit sound plays once, on the first tick that _attackTriger is seen.
                    if (_localActionCount == 1)
                    {
                        if (_attackTriger)
                        {
                            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0014");

                            _localActionCount++;
                        }
                    }
                    // When the clip time runs out, a 4 s cooldown is set and control returns to
                    // the mode saved by setModeCall.
                    if (_animeRange <= 0)
                    {
                        _attack1CoolDown = 4f;
                        CallReturn();
                    }
                }
                break;

            case 200:
                RushStart();
                break;
            case 200 + 1:
                RushDush();
                break;
            case 200 + 2:
                RushRun();
                break;
            case 200 + 3:
                RushEndWait();
                break;

            case 300:
                FireBreathSetUp();
                break;
            case 300+1:
                FireBreathProc();
                break;
            case 300+2:
                FireBreathEnd();
                StressReset();
                // _breathModeLite copies _breathMode unless _AAAtack is still set here.
                // FireBreathProc clears that flag when the breath actually starts.
                if (!_AAAtack)
                {
                    _breathModeLite = _breathMode;
                }
                break;

            // 100刻み分けなのでCase分岐は100刻みになってる

            case 400:
                ColdBreathSetUp();
                break;
            case 400 + 1:
                ColdBreathProc();
                break;
            case 400 + 2:
                ColdBreathEnd();
                StressReset();
                _breathModeLite = _breathMode;
                break;

            // 100刻み分けなのでCase分岐は100刻みになってる

            case 500:
                LightningBreathSetUp();
                break;
            case 500 + 1:
                LightningBreathProc();
                break;
            case 500 + 2:
                LightningBreathEnd();
                StressReset();
                _breathModeLite = _breathMode;
                break;

            // 100刻み分けなのでCase分岐は100刻みになってる

            case 600:
                FireBreathSetUp();
                break;
            case 600+1:
                FireBreathSingleProc();
                break;
            case 600+2:
                FireBreathEnd();
                break;

            // 100刻み分けなのでCase分岐は100刻みになってる

            case 700:
                ColdBreathSetUp();
                break;
            case 700 + 1:
                ColdBreathSingleProc();
                break;
            case 700 + 2:
                ColdBreathEnd();
                break;

            // 100刻み分けなのでCase分岐は100刻みになってる

            case 800:
                LightningBreathSetUp();
                break;
            case 800 + 1:
                LightningBreathSingleProc();
                break;
            case 800 + 2:
                LightningBreathEnd();
                break;

            // 100刻み分けなのでCase分岐は100刻みになってる

            case 900:
                // Edge tackle: walk out, charge to the edge, wait, then return to the centre.
                UltimateTackleStart();
                break;
            case 900 + 1:
                UltimateTackleBegin();
                break;
            case 900 + 2:
                UltimateTackleRush();
                break;
            case 900 + 3:
                UltimateTackleWait();
                break;
            case 900 + 4:
                UltimateTackleBack();
                break;
            case 900 + 5:
                UltimateTackleEnd();
                break;
            default:
                break;
        }
    }





    /// <summary>
    /// Faces the player: -1 when the player is left of the boss, otherwise 1, so equal x counts as
    /// right. The result is passed to directionUpDate.
    /// </summary>
    private void setWorkDirection()
    {
        Vector3 myPos = _director._player.transform.position;
        Vector3 transPos = this.transform.position;
        if (myPos.x <transPos.x)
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
    /// Returns true when the player is at least z_AAAtackRange away vertically, or within
    /// _keepRangeFar horizontally on the side the boss faces. The vertical gap is written to z_vGap
    /// either way, so the caller can tell which case fired. Example: a gap of 5 with range 4
    /// returns true whatever the horizontal distance.
    /// </summary>
    bool isTargetFind(ref float z_vGap, float z_AAAtackRange)
    {
        GameObject plObj = _director._player;
        Vector3 myPos = this.transform.position;
        Vector3 plPos = plObj.transform.position;

        float h = Mathf.Abs(myPos.x - plPos.x);
        float v = Mathf.Abs(myPos.y - plPos.y);

        z_vGap = v;
        if (v >= z_AAAtackRange)
        {
            return true;
        }

        if (h < _keepRangeFar)
        {
            if (_workDirection < 0)
            {
                if (plPos.x < myPos.x)
                {
                    return true;
                }
            }
            if (_workDirection > 0)
            {
                if (plPos.x > myPos.x)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// One pacing tick. It checks, in order: player behind, edge tackle, keep-distance walk,
    /// repeating single breath, proximity attacks, stress rush. Each later setModeCall passes the
    /// current _algoMode, which may already be an earlier pick, as the return mode. Example: a
    /// single breath then a close attack in one tick runs the close attack, whose CallReturn then
    /// starts the breath. Returns true only when the tackle starts.
    /// </summary>
    bool urouro()
    {
        GameObject plObj = _director._player;

        Vector3 plPos = plObj.transform.position;
        Vector3 myPos = this.transform.position;

        float h = Mathf.Abs(plPos.x - myPos.x);
        float v = Mathf.Abs(plPos.y - myPos.y);

        bool lockAnchor = false;

        // A player behind the boss switches to mode 2 at once. Otherwise, reaching x 6.5 or beyond
        // on the facing side marks the edge.
        if (_workDirection < 0)
        {
            if (plPos.x > myPos.x)
            {
                h = 0;
                _algoMode = 2;
                return false;
            }
            if (myPos.x <= -6.5f)
            {
                lockAnchor = true;
            }
        }
        if (_workDirection > 0)
        {
            if (plPos.x < myPos.x)
            {
                h = 0;
                _algoMode = 2;
                return false;
            }
            if (myPos.x >= 6.5f)
            {
                lockAnchor = true;
            }
        }

        // At the edge with the player ahead, the tackle starts and the rest of the tick is
        // skipped.
        if (lockAnchor)
        {
            if (plPos.x <= myPos.x && _workDirection < 0)
            {
                setModeCall(ATTACK_TRIGER_08, _algoMode);//900
                return true;
            }
            if (plPos.x >= myPos.x && _workDirection > 0)
            {
                setModeCall(ATTACK_TRIGER_08, _algoMode);
                return true;
            }
        }
        // GetTargetAngle measures 0 up, 90 right, 180 down and 270 left. The player must lie in a
        // band on the facing side: 150 to 315 when facing left, 45 to 210 when facing right.
        // Outside it the gap is treated as 0, so the boss backs away.
        float vAng = GetTargetAngle();


        if (_workDirection < 0)
        {
            if (vAng >= 45 + 270 || vAng < 150)
            {
                h = 0;
            }
        }
        if (_workDirection > 0)
        {
            if (vAng <= 45 || vAng > 210)
            {
                h = 0;
            }

        }


        // -1.5 times the walk speed, multiplied by the facing, moves against the facing to back
        // off. 1.0 moves along it to close in. Inside the band sp stays 0.
        float sp = 0.0f;
        if (h < _keepRangeNier)
        {
            sp = -1.5f;
        }
        else if (h > _keepRangeFar)
        {
            sp = 1.0f;
        }
        


        float gravSpd = (sp * moveSpeedNormal) * _workDirection;
        LocalPysics(gravSpd, 0, false);



        // Compares x before and after LocalPysics to choose the walk or wait animation.
        if (this.transform.position.x != myPos.x)
        {
            animeSet("walk");
        }
        else
        {
            animeSet("wait");
        }


        // Single breath every 1.5 s: the timer restarts at 1 and fires at 2.5. The lightning
        // variant restarts at 0, so it repeats every 2.5 s.
        _algoTime05 += Time.fixedDeltaTime;
        if (_algoTime05 >= 2.5f)
        {
            _algoTime05 = 1;
            if (_breathModeLite == 0)
            {
                setModeCall(ATTACK_TRIGER_05, _algoMode);
            }
            else if (_breathModeLite == 1)
            {
                setModeCall(ATTACK_TRIGER_06, _algoMode);
            }
            else if (_breathModeLite == 2)
            {
                _algoTime05 = 0;
                setModeCall(ATTACK_TRIGER_07, _algoMode);
            }
        }


        // With sLen at 4, a vertical gap of 4 or more starts the full fire breath (mode 300) with
        // a 5.2 s cooldown. A player close ahead on roughly the same level gets the close attack
        // (mode 100), whose end sets a 4 s cooldown.
        float dyn = 0;
        float sLen = 4f;
        if (_attack1CoolDown <= 0)
        {
            if (isTargetFind(ref dyn, sLen))
            {
                if (dyn >= sLen)
                {
                    _attack1CoolDown = 1 + 4.2f;
                    setModeCall(ATTACK_TRIGER_02, _algoMode);
                    _AAAtack = true;
                }
                else
                {
                    setModeCall(ATTACK_TRIGER_00, _algoMode);
                }
            }

        }



        // Stress at the limit starts the rush and resets to 0, so the next rush needs a full new
        // build-up.
        if (_stress >= _stressRimit)
        {
            StressReset();
            setModeCall(ATTACK_TRIGER_01, _algoMode);

        }

        return false;
    }
    /// <summary>
    /// Passes LocalPysics a speed of 1.5 times the walk speed against the facing, without turning,
    /// while the player is behind. Returns true once the boss's x has reached the player's. Example
    /// facing left: boss at 2 and player at 3 moves the boss right each tick until its x is at
    /// least 3.
    /// </summary>
    bool hideBack()
    {
        animeSet("walk");

        GameObject plObj = _director._player;

        Vector3 plPos = plObj.transform.position;
        Vector3 thisPos = this.transform.position;

        float h = Mathf.Abs(plPos.x - thisPos.x);
        float v = Mathf.Abs(plPos.y - thisPos.y);
        float sp = 0.0f;


        if (_workDirection < 0)
        {
            if (thisPos.x < plPos.x)
            {
                sp = -1.5f;

            }
            else
            {
                return true;
            }
        }
        if (_workDirection > 0)
        {
            if (thisPos.x > plPos.x)
            {
                sp = -1.5f;

            }
            else
            {
                return true;
            }
        }

        float gravSpd = (sp * moveSpeedNormal) * _workDirection;

        LocalPysics(gravSpd, 0, false);

        return false;

    }
    /// <summary>
    /// Every 7 s of active ticks, queues the current table entry, advances the index modulo 4, and
    /// records the following entry's breath index in _breathMode. When that next breath is fire or
    /// lightning, the timer restarts at 1, making a 6 s gap. Example: index 0 queues 300, the index
    /// becomes 1, and (500 - 300) / 100 gives 2, so the next wait is 6 s.
    /// </summary>
    private void timeLine()
    {

        _algoTime00 += Time.fixedDeltaTime;

        if (_algoTime00 >= 7.0f)
        {
            _algoTime00 = 0;

            _nextTriger = _breathTable[_useBreathCount];
            _useBreathCount++;
            _useBreathCount %= _useBreathMax;

            _breathMode = (_breathTable[_useBreathCount] - ATTACK_TRIGER_02) / 100;
            if (_breathMode == 0)
            {
                _algoTime00 = 1.0f;
            }
            if (_breathMode == 2)
            {
                _algoTime00 = 1.0f;
            }
        }
    }

    /// <summary>
    /// Starts the queued attack from mode 1, clears its cooldown and empties the queue.
    /// </summary>
    void timeLineMove()
    {
        if (_nextTriger != -1)
        {
            _attack1CoolDown = 0;
            setModeCall(_nextTriger, _algoMode);
            _nextTriger = -1;
        }
    }

    /// <summary>
    /// Jumps to z_jump and remembers z_next for CallReturn.
    /// </summary>
    void setModeCall(int z_jump, int z_next)
    {
        _algoModeReturn = z_next;
        _algoMode = z_jump;

    }

    /// <summary>
    /// Restores the saved mode and clears it to -1. Each CallReturn therefore needs a fresh
    /// setModeCall before it, or _algoMode becomes -1, which no case handles.
    /// </summary>
    void CallReturn()
    {
        _algoMode = _algoModeReturn;
        _algoModeReturn = -1;
    }





    // =[ 攻撃モーション ]=======================================================
    bool attackTriger()
    {
        // Chooses the close-attack animation from _breathModeLite and resets the step counter.
        // FixedUpdate replaces the wait set here right after the call.
        if (_breathModeLite == 0)
        {
            animeSet("attack4");
        }
        else if (_breathModeLite == 1)
        {
            animeSet("attack6");
        }
        else if (_breathModeLite == 2)
        {
            animeSet("attack5");
        }

        _localActionTime = 0.8f;
        _localActionCount = 0;

        return true;
    }

    // ダメージ受付チェック
    override public bool Damage(int z_attackType, int z_attackID)
    {
        // Ignored while the boss is dead or stunned. A repeated attack id is rejected unless it is
        // -1, so one hit source damages once while id -1 always counts. Type 0 removes 1 life and
        // any other type removes 3. Example: life 2 hit by type 1 drops to -1 and clamps to 0,
        // which shows the separate orb object, reports achievement trigger 2 and plays the dead
        // animation.
        if (_state != EN_STATE.ST_DEATH && _state != EN_STATE.ST_STUN)
        {

            // 同じ攻撃IDを受け付けない
            if (_hitID == z_attackID)
            {
                if (z_attackID != -1)
                {
                    return false;
                }
            }

            _hitID = z_attackID;

            // ダメージ処理
            _life--;
            if (z_attackType != 0)
            {
                _life--;
                _life--;
            }

            if (_life <= 0)
            {
                _life = 0;

                OrbSepControl osp = _director.GetStageObjManager()._orbSep.GetComponentInChildren<OrbSepControl>();
                osp.transform.gameObject.SetActive(true);
                osp.SetPosition(0, 6, 1);

                SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch(2);

                // 死ぬ
                _state = EN_STATE.ST_DEATH;


                // A lightning freeze may have left the animator at speed 0, so its speed is
                // restored before the dead animation.
                if (_animeSpeedResv != 0.0f)
                {
                    _animater.speed = _animeSpeedResv;
                    _animeSpeedResv = 0;
                }


                animeSet("dead");
            }
            else
            {
                // ダメージモーション　フラッシュ
                _flashTime = 0.05f;
            }
            return true;
        }
        return false;
    }



    /// <summary>
    /// First rush step: walk animation and counter reset.
    /// </summary>
    void RushStart()
    {
        animeSet("walk");

        _localActionTime = 1.5f;
        _localActionCount = 0;
        _algoMode++;
    }
    /// <summary>
    /// Records the start position and sets the target x 13 units from the centre on the facing
    /// side, then moves to the run step.
    /// </summary>
    void RushDush()
    {
        _localActionTime = 0;

        if (_localActionTime <= 0.0f)
        {
            Vector3 pos = transform.position;
            _startPos = pos;

            if (_workDirection < 0)
            {
                pos.x = -7.5f - 5.5f;
            }
            else
            {
                pos.x = 7.5f + 5.5f;
            }
            _targetPos = pos;

            _algoMode++;
        }
    }
    /// <summary>
    /// Moves 16 units per second directly on the transform, without LocalPysics, until x passes the
    /// target, then waits 0.1 s. Example: from x 0 facing right with a 0.02 s step, each tick adds
    /// 0.32, so the run lasts about 41 ticks.
    /// </summary>
    void RushRun()
    {
        Vector3 vec = transform.position;
        vec.x += _workDirection * 16 * Time.fixedDeltaTime;
        transform.position = vec;

        bool isHit = false;
        if (_workDirection < 0)
        {
            if (vec.x < _targetPos.x)
            {
                isHit = true;
            }
        }
        else
        {
            if (vec.x > _targetPos.x)
            {
                isHit = true;
            }
        }

        if (isHit)
        {
            _localActionTime = 0.1f;
            animeSet("wait");
            _algoMode++;
        }
    }
    /// <summary>
    /// Ends the rush straight into mode 1 rather than through CallReturn.
    /// </summary>
    void RushEndWait()
    {
        if (_localActionTime <= 0.0f)
        {
            _algoMode = 1;
            animeSet("wait");
        }
    }


    /// <summary>
    /// Damage flash. While _flashTime counts down, the material's _Sat is 0 and its _Val is
    /// GameDirector._FlashValue. When the time expires, both go back to 1.
    /// </summary>
    void flashWork()
    {
        // フラッシュ
        if (_flashTime > 0.0f)
        {
            _flashTime -= Time.fixedDeltaTime;

            Material material = GetComponent<SpriteRenderer>().material;
            if (_flashTime <= 0.0f)
            {
                _flashTime = 0.0f;

                material.SetFloat("_Sat", 1.0f);
                material.SetFloat("_Val", 1.0f);
            }
            else
            {
                material.SetFloat("_Sat", 0.0f);
                material.SetFloat("_Val", GameDirector._FlashValue);
            }

        }
    }

    /// <summary>
    /// Shows the battle UI, sets its label and gauge, and starts the displayed fill at 1000. When
    /// the entrance flag is set, the fill starts at 0 and UI_Proc fills the bar from empty.
    /// ReadyEvent calls this while the flag is still set.
    /// </summary>
    void UI_SetUp()
    {
        GameObject ui = _director.GetBattleUI();
        ui.SetActive(true);

        _lifeGage = ui.GetComponentInChildren<Slider>();
        ui.GetComponentInChildren<TextMeshProUGUI>().text = "Hydra";

        _LifeGain = 1000;
        if(GameDirector._bossEventPlay == true)
        {
            _LifeGain = 0;
        }

        _lifeGage.value = 0.0f;

    }
    /// <summary>
    /// Moves the displayed value toward the life ratio by at most 10 per tick on a 0–1000 scale.
    /// The target uses integer division, so life 7 of 20 gives 350. Filling from 0 to 1000 takes
    /// 100 ticks.
    /// </summary>
    void UI_Proc()
    {
        float target = _life * 1000 / _lifeMax;
        //ゲージ増加演出　増加側
        if (_LifeGain < target)
        {
            _LifeGain += 10;
            if (_LifeGain > target)
            {
                _LifeGain = target;
            }
        }
        //ゲージ増加演出　減少側
        if (_LifeGain > target)
        {
            _LifeGain -= 10;
            if (_LifeGain < target)
            {
                _LifeGain = target;
            }
        }

        //ゲージ描画
        _lifeGage.value = _LifeGain / 1000;
    }

    /// <summary>
    /// Only during the cold breath modes 400 to 499 does touching a Wall-tagged object that has a
    /// BatServant call DestroyTriger(1) and play a hit sound.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (_algoMode >= 400 && _algoMode < 500)
        {
            if (collision.tag == "Wall")
            {
                BatServant battery = collision.GetComponent<BatServant>();

                if (battery)
                {
                    battery.DestroyTriger(1);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                }
            }
        }
    }

    /// <summary>
    /// Shared by the timed, single and entrance fire breaths: plays the attack animation, resets
    /// the counter and moves to the process step.
    /// </summary>
    void FireBreathSetUp()
    {
        animeSet("attack1");

        _localActionTime = 1.5f;
        _localActionCount = 0;
        _algoMode++;
    }
    /// <summary>
    /// Once _attackTriger is set, starts a sweep 30 degrees to one side of the player that turns 60
    /// degrees over 0.2 s, re-emitting bullets along every angle passed. After that time the fan
    /// shrinks by one angle per tick. Returns true and advances the mode on the tick the count
    /// reaches 0, which ReadyEvent relies on.
    /// </summary>
    bool FireBreathProc()
    {
        Vector3 pleyerPos = transform.position;
        // Muzzle point 6 units ahead and 6.5 up. GetTargetAngle uses the same offset.
        Vector2 targetFirePos = new Vector2(pleyerPos.x + 6f * _workDirection, pleyerPos.y + 6.5f);

        GameObject enemyFire = _director.GetEnemyObject(3);


        // ブレス開始
        if (_localActionCount == 0)
        {
            if (_attackTriger)
            {
                //現在位置から衝撃までのベクトルを取る

                float vAng = GetTargetAngle();

                Vector3 pPos = _director._player.transform.position;

                // Facing left, the start angle is clamped to 210–330 degrees. A player behind the
                // muzzle gets 330 when at or above it, otherwise 210. Facing right mirrors this
                // with 30–150.
                if (_workDirection < 0)
                {
                    _breathAngle = vAng - 30;
                    if (_breathAngle < 180+30)
                    {
                        _breathAngle = 180 + 30;
                    }
                    if (_breathAngle > 360-30)
                    {
                        _breathAngle = 360 - 30;
                    }
                    if(pPos.x > targetFirePos.x)
                    {
                        if (pPos.y >= targetFirePos.y)
                        {
                            _breathAngle = 360 - 30;
                        }
                        else
                        {
                            _breathAngle = 180 + 30;
                        }
                    }
                }
                else
                {
                    _breathAngle = vAng + 30;
                    if (_breathAngle > 180 - 30)
                    {
                        _breathAngle = 180 - 30;
                    }
                    if (_breathAngle < 000 + 30)
                    {
                        _breathAngle = 000 + 30;
                    }
                    if (pPos.x < targetFirePos.x)
                    {
                        if (pPos.y >= targetFirePos.y)
                        {
                            _breathAngle = 000 + 30;
                        }
                        else
                        {
                            _breathAngle = 180 - 30;
                        }
                    }
                }





                _localActionCount = 1;
                _breathAngleStock[0] = _breathAngle;
                _localActionTimeBase = 0.2f;
                _localActionTime = _localActionTimeBase;
                _breathNumberCount = 0;

                // A breath started by the vertical-gap check keeps the ice effect; other fire
                // breaths turn it off.
                if (!_AAAtack)
                {
                    _director.IceEffectOff();
                }
                _AAAtack = false;


                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("bless");
            }
        }

        // ブレス生成
        if (_localActionCount == 1)
        {
            // While time remains, each tick adds one angle, up to 30, and emits one bullet along
            // every stored angle, newest first.
            if (_localActionTime >= 0)
            {
                _breathNumberCount++;
                if (_breathNumberCount >= 30)
                {
                    _breathNumberCount = 30;
                }

                for (int i = 0; i < _breathNumberCount; i++)
                {
                    EnemyBulletBreath prefabBullet = Instantiate(enemyFire).GetComponent<EnemyBulletBreath>();
                    prefabBullet.setDirection(_workDirection);
                    prefabBullet.SetPosition(targetFirePos.x, targetFirePos.y);
                    prefabBullet.SetAngle(_breathAngleStock[-i + _breathNumberCount - 1], 32);
                    prefabBullet.RegistParent(this.gameObject);
                }

                // The sweep turns by -_workDirection times 60 degrees per 0.2 s. With a 0.02 s
                // step, that is 6 degrees per tick. Facing left from 240, it goes 246, 252 and so
                // on, crossing the aimed 270 halfway through.
                _breathAngle += _workDirection * -1 * 60 * Time.fixedDeltaTime / _localActionTimeBase;
                while (_breathAngle >= 360)
                {
                    _breathAngle -= 360;
                }
                while (_breathAngle < 0)
                {
                    _breathAngle += 360;
                }
                // The new angle is stored at the count's index and first used on the next tick.
                _breathAngleStock[_breathNumberCount] = _breathAngle;

                _breathNumberCountMax = _breathNumberCount;
            }
            else
            {

                // ブレス生成
                _breathNumberCount--;
                // After the sweep, each tick drops the newest angle and emits along the rest, so
                // the fan shrinks from its far end.
                for (int i = 0; i < _breathNumberCount; i++)
                {
                    EnemyBulletBreath prefabBullet = Instantiate(enemyFire).GetComponent<EnemyBulletBreath>();
                    prefabBullet.setDirection(_workDirection);
                    prefabBullet.SetPosition(targetFirePos.x, targetFirePos.y);
                    prefabBullet.SetAngle(_breathAngleStock[-i + _breathNumberCount - 1], 32);
                    prefabBullet.RegistParent(this.gameObject);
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

    /// <summary>
    /// Angle from the muzzle point to the player in degrees, 0 straight up and increasing
    /// clockwise, because Atan2 is given x before y. Example: a player 3 right and 3 below gives
    /// Atan2(3, -3) = 135. The loops fold the result into [0, 360).
    /// </summary>
    float GetTargetAngle()
    {
        //going Target

        Vector3 pleyerPos = transform.position;
        Vector2 workFirePos = new Vector2(pleyerPos.x + 6f * _workDirection, pleyerPos.y + 6.5f);
        Vector3 targetPos = _director._player.transform.position;

        float LenX = targetPos.x - workFirePos.x;
        float LenY = targetPos.y - workFirePos.y;
        float radAV = Mathf.Atan2(LenX, LenY);
        float radAngle = radAV * Mathf.Rad2Deg;

        for (; radAngle >= 360; radAngle -= 360) { }
        for (; radAngle < 0; radAngle += 360) { }

        return radAngle;
    }
    /// <summary>
    /// Clears _attackTriger, so the next attack must see a new trigger, and returns to pacing.
    /// </summary>
    void FireBreathEnd()
    {
        _attackTriger = false;

        _algoMode = 1;
        animeSet("wait");
    }

    /// <summary>
    /// Same aiming and clamping as FireBreathProc but without the 30 degree offset. It then fires
    /// one bullet of BreathType 2 and advances the mode in the same tick.
    /// </summary>
    void FireBreathSingleProc()
    {
        Vector3 pleyerPos = transform.position;
        Vector2 targetFirePos = new Vector2(pleyerPos.x + 6f * _workDirection, pleyerPos.y + 6.5f);

        GameObject enemyFire = _director.GetEnemyObject(3);
        // ブレス開始
        if (_localActionCount == 0)
        {
            if (_attackTriger)
            {
                //現在位置から衝撃までのベクトルを取る

                float vAng = GetTargetAngle();

                Vector3 pPos = _director._player.transform.position;

                if (_workDirection < 0)
                {
                    _breathAngle = vAng ;
                    if (_breathAngle < 180 + 30)
                    {
                        _breathAngle = 180 + 30;
                    }
                    if (_breathAngle > 360 - 30)
                    {
                        _breathAngle = 360 - 30;
                    }
                    if (pPos.x > targetFirePos.x)
                    {
                        if (pPos.y >= targetFirePos.y)
                        {
                            _breathAngle = 360 - 30;
                        }
                        else
                        {
                            _breathAngle = 180 + 30;
                        }
                    }
                }
                else
                {
                    _breathAngle = vAng ;
                    if (_breathAngle > 180 - 30)
                    {
                        _breathAngle = 180 - 30;
                    }
                    if (_breathAngle < 0 + 30)
                    {
                        _breathAngle = 0 + 30;
                    }
                    if (pPos.x < targetFirePos.x)
                    {
                        if (pPos.y >= targetFirePos.y)
                        {
                            _breathAngle = 0 + 30;
                        }
                        else
                        {
                            _breathAngle = 180 - 30;
                        }
                    }
                }


                _localActionCount = 1;
                _breathNumberCount = 0;

                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
            }
        }

        // ブレス生成
        if (_localActionCount == 1)
        {
            EnemyBulletBreath prefabBullet = Instantiate(enemyFire).GetComponent<EnemyBulletBreath>();
            prefabBullet.setDirection(_workDirection);
            prefabBullet.SetPosition(targetFirePos.x, targetFirePos.y);
            prefabBullet.SetAngle(_breathAngle, 20);
            prefabBullet.RegistParent(this.gameObject);
            prefabBullet.BreathType(2);

            _algoMode++;
        }


    }

    void ColdBreathSetUp()
    {
        animeSet("attack3");

        _localActionTime = 1.5f;
        _localActionCount = 0;
        _algoMode++;
    }
    /// <summary>
    /// After _attackTriger, fires along a fixed 150 degrees when facing right or 210 when facing
    /// left, for 0.3 s. The increment, modulo 2 and reset keep the counter at 1, so a bullet spawns
    /// every tick. When the time is up, the director's ice effect is turned on.
    /// </summary>
    void ColdBreathProc()
    {


        if (_localActionCount == 0)
        {
            if (_attackTriger)
            {
                _localActionCount = 1;
                _breathAngle = 180 - _workDirection * 30;
                _localActionTime = 0.3f;
                _breathNumberCount = 0;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("ice05");
            }
        }
        if (_localActionCount >= 1)
        {
            if (_localActionTime >= 0)
            {


                Vector3 pleyerPos = transform.position;

                GameObject enemyFire = _director.GetEnemyObject(4);

                // ブレス生成
                if (_localActionCount == 1)
                {
                    EnemyBulletBreath prefabBullet = Instantiate(enemyFire).GetComponent<EnemyBulletBreath>();
                    prefabBullet.setDirection(_workDirection);
                    prefabBullet.SetPosition(pleyerPos.x + 4.5f * _workDirection, pleyerPos.y + 5.5f);
                    prefabBullet.SetAngle(_breathAngle, 30);
                    prefabBullet.RegistParent(this.gameObject);
                    prefabBullet.BreathType(3);
                }
                _localActionCount++;
                _localActionCount %= 2;


                if (_localActionCount == 0)
                {
                    _localActionCount = 1;
                }
            }
            else
            {


                _director.IceEffectOn();
                _algoMode++;
            }
        }

    }

    /// <summary>
    /// One bullet of BreathType 1 along the fixed cold angle, after _attackTriger, advancing in the
    /// same tick.
    /// </summary>
    void ColdBreathSingleProc()
    {
        if (_localActionCount == 0)
        {
            if (_attackTriger)
            {
                _localActionCount = 1;
                _breathAngle = 180 - _workDirection * 30;
                _localActionTime = 0.3f;
                _breathNumberCount = 0;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
            }
        }
        if (_localActionCount == 1)
        {
            Vector3 pleyerPos = transform.position;
            GameObject enemyFire = _director.GetEnemyObject(4);

            // ブレス生成
            EnemyBulletBreath prefabBullet = Instantiate(enemyFire).GetComponent<EnemyBulletBreath>();
            prefabBullet.setDirection(_workDirection);
            prefabBullet.SetPosition(pleyerPos.x + 4.5f * _workDirection, pleyerPos.y + 5.5f);
            prefabBullet.SetAngle(_breathAngle, 20);
            prefabBullet.RegistParent(this.gameObject);
            prefabBullet.BreathType(1);

            _algoMode++;
        }

    }

    void ColdBreathEnd()
    {
        _attackTriger = false;

        _algoMode = 1;

        animeSet("wait");
    }



    void LightningBreathSetUp()
    {
        animeSet("attack2");

        _localActionTime = 1.5f;
        _localActionCount = 0;
        _algoMode++;
    }
    /// <summary>
    /// The first tick spawns the lightning, aimed from 7 ahead and 6.5 up toward the player's
    /// current position, without waiting for _attackTriger. After 1 s it plays the thunder sound
    /// and freezes the animator for another 1 s, saving its speed, then restores the speed and
    /// advances.
    /// </summary>
    void LightningBreathProc()
    {
        if (_localActionCount == 0)
        {
            _localActionCount = 1;
            _localActionTime = 1.0f;


            Vector3 pleyerPos = transform.position;
            Vector3 targetPos = _director._player.transform.position;

            GameObject enemyFire = _director.GetEnemyObject(5);

            EnemyBulletLightning ebl = Instantiate(enemyFire).GetComponent<EnemyBulletLightning>();
            ebl.RegistParent(this.gameObject);
            ebl.StartPositionSet(pleyerPos.x + 7f * _workDirection, pleyerPos.y +6.5f, targetPos.x, targetPos.y);

        }

        if (_localActionTime <= 0)
        {
            if (_localActionCount == 1)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("thunder01");
                _localActionTime = 1.0f;
                _localActionCount++;


                _animeSpeedResv = _animater.speed;
                _animater.speed = 0;
            }
            else if (_localActionCount == 2)
            {
                _animater.speed = _animeSpeedResv;
                _animeSpeedResv = 0;
                _algoMode++;
            }
        }


    }

    /// <summary>
    /// Spawns the lightning aimed at the player's x with y fixed at -3.5 and keeps it in
    /// _breathObj. On _attackTriger it fires the lightning, freezes the animator for 0.3 s, then
    /// restores the speed and advances.
    /// </summary>
    void LightningBreathSingleProc()
    {
        if (_localActionCount == 0)
        {
            _localActionCount = 1;
            _localActionTime = 1.0f;


            Vector3 pleyerPos = transform.position;
            Vector3 targetPos = _director._player.transform.position;

            GameObject enemyFire = _director.GetEnemyObject(5);

            
            _breathObj = Instantiate(enemyFire);
            EnemyBulletLightning ebl = _breathObj.GetComponent<EnemyBulletLightning>();
            
            
            ebl.RegistParent(this.gameObject);
            ebl.StartPositionSetSingle(pleyerPos.x + 7f * _workDirection, pleyerPos.y + 6.5f, targetPos.x, -3.5f);
            ebl._AttackAtribute = 4;
        }
        if (_localActionCount == 1)
        {
            if (_attackTriger)
            {
                _breathObj.GetComponent<EnemyBulletLightning>().SingleTriger();

                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("thunder04");
                _localActionTime = 0.3f;
                _localActionCount++;


                _animeSpeedResv = _animater.speed;
                _animater.speed = 0;
            }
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

        _algoMode = 1;

        animeSet("wait");
    }

    void UltimateTackleStart() 
    {
        animeSet("walk");

        _localActionTime = 1.5f;
        _localActionCount = 0;
        _algoMode++;
    }
    /// <summary>
    /// Walks away from the edge at twice moveSpeed, directly on the transform, until x passes 2.5
    /// from the centre on the facing side. Example facing left from -6.5: the boss moves right
    /// until x is above -2.5.
    /// </summary>
    void UltimateTackleBegin()
    {
        Vector3 vec = transform.position;
        vec.x -= moveSpeed * _workDirection * 2 * Time.fixedDeltaTime;

        float offset = 5;
        if (_workDirection < 0)
        {
            if (vec.x > -7.5f + offset)
            {
                _algoMode++;
            }
        }

        if (_workDirection > 0)
        {
            if (vec.x < 7.5f - offset)
            {
                _algoMode++;
            }
        }

        transform.position = vec;
    }
    /// <summary>
    /// Charges at 16 units per second to x ±14 and clamps there. _localActionTime is reset to 1 on
    /// every tick of the charge, so the following wait lasts 1 s from arrival.
    /// </summary>
    void UltimateTackleRush()
    {
        Vector3 vec = transform.position;
        vec.x += 16 * _workDirection * Time.fixedDeltaTime;

        if (_workDirection < 0)
        {
            if(vec.x < -14f)
            {
                vec.x = -14f;
                _algoMode++;

            }

        }
        if (_workDirection > 0)
        {
            if(vec.x > 14f)
            {
                vec.x = 14f;
                _algoMode++;

            }
        }
        _localActionTime = 1;

        transform.position = vec;
    }
    void UltimateTackleWait()
    {
        if (_localActionTime <= 0)
        {
            _algoMode++;
        }
    }
    /// <summary>
    /// Returns toward the centre at 7 units per second and stops exactly at x 0.
    /// </summary>
    void UltimateTackleBack()
    {
        Vector3 vec = transform.position;
        vec.x -= 7 * _workDirection * Time.fixedDeltaTime;

        if (_workDirection < 0)
        {
            if (vec.x > 0)
            {
                vec.x = 0;
                _algoMode++;
            }
        }
        if (_workDirection > 0)
        {
            if (vec.x < 0)
            {
                vec.x = 0;
                _algoMode++;
            }
        }

        transform.position = vec;
    }
    void UltimateTackleEnd()
    {
        _attackTriger = false;

        _algoMode = 1;
        animeSet("wait");
    }

    /// <summary>
    /// Adds the fixed step to stress while the player is within _keepRangeNier - 1 horizontally,
    /// less than 4 vertically and in front; otherwise it subtracts the step. Stress stays in [0,
    /// 1.5]. With the limit at 1, a player who stays close in front for 1 s from zero triggers the
    /// rush.
    /// </summary>
    void StressControll()
    {
        // These overwrite the field initializers every tick, so those initial values have no
        // effect.
        _stressCap = 1.0f + 0.5f;
        _stressRimit = 1f;

        _stressRangeNier = _keepRangeNier - 1f;

        Vector3 pleyerPos = transform.localPosition;
        Vector3 targetPos = _director._player.transform.localPosition;


        float hLength = Mathf.Abs(pleyerPos.x - targetPos.x);
        float vLength = Mathf.Abs(pleyerPos.y - targetPos.y);

        bool plusStress = false;
        if(_stressRangeNier >= hLength && vLength < 4f)
        {
            if (_workDirection < 0)
            {
                if (pleyerPos.x > targetPos.x)
                {
                    plusStress = true;
                }
            }
            else
            {
                if (pleyerPos.x < targetPos.x)
                {
                    plusStress = true;
                }
            }
        }
        

        if (plusStress)
        {
            _stress += Time.fixedDeltaTime;
        }
        else
        {
            _stress -= Time.fixedDeltaTime;
        }
        if (_stress >= _stressCap)
        {
            _stress = _stressCap;
        }

        if (_stress <= 0f)
        {
            _stress = 0;
        }
    }

    void StressReset()
    {
        _stress = 0;
    }

    /// <summary>
    /// Scripted entrance, one step per tick while GameDirector._bossEventPlay is set. It returns
    /// true whenever the flag is set, so FixedUpdate does nothing else. The boss walks in from x 23
    /// while fading in from black, fires a fire breath facing left, breaks the tile columns it
    /// placed, then hands over to mode 0 and clears the flag.
    /// </summary>
    bool ReadyEvent()
    {
        if(GameDirector._bossEventPlay == false)
        {
            return false;
        }

        _localEventTimer += Time.fixedDeltaTime;

        // FixedUpdate returns before its own countdown, so this keeps the fire breath's timer
        // running.
        if (_localActionTime >= 0.0f)
        {
            _localActionTime -= Time.fixedDeltaTime;
        }

        switch (_ReadyEventSeq)
        {
            // Remembers the placed position as the goal, moves the boss to x 23 and fills the tile
            // block.
            case 0:
                Vector3 vector = transform.position;
                _targetPos.x = vector.x;
                _targetPos.y = vector.y;

                _startPos.x = 15.0f + 8.0f;
                _startPos.y = vector.y;

                vector.x = _startPos.x;
                vector.y = _startPos.y;

                transform.position = vector;

                EXtileON();
                animeSet("walk");


                _ReadyEventSeq++;
                break;
            // Waits for the director's boss-ready state, then starts the player effect.
            case 1:

                if(_director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
                {
                    _localEventTimer = 0.0f;

                    _director._player.GetComponent<Player>().StartEffect();

                    _ReadyEventSeq++;
                }

                break;
            case 2:

                if(_localEventTimer >= 1.5f)
                {
                    _ReadyEventSeq = 10;
                }
                break;
            case 10:
                _localEventTimer = 0.0f;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0027");
                _ReadyEventSeq++;

                break;
            case 11:

                if (_localEventTimer >= 1.5f)
                {

                    SetColors(0);

                    _localEventTimer = 0.0f;
                    _localEventCounter = 0;
                    _ReadyEventSeq++;
                }
                break;
            case 12:

                // Heavyblow plays once at each of 0.5, 1.0, 1.5, 2.0 and 2.5 s as the counter
                // advances.
                if (
                    (_localEventCounter == 0 && _localEventTimer >= (0.5f)) ||
                    (_localEventCounter == 1 && _localEventTimer >= (0.5f * 2)) ||
                    (_localEventCounter == 2 && _localEventTimer >= (0.5f * 3)) ||
                    (_localEventCounter == 3 && _localEventTimer >= (0.5f * 4)) ||
                    (_localEventCounter == 4 && _localEventTimer >= (0.5f * 5))
                    
                    )
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
                    _localEventCounter++;
                }
                
                // range goes from 0 to 1 over 2.5 s and moves x from 23 toward the goal. Colour
                // reaches full brightness at 2 s. Example: at 1.25 s with a goal of 5, x is 23 +
                // (5 - 23) * 0.5 = 14.
                float range = Mathf.Clamp(_localEventTimer / (2.5f),0.0f,1.0f);

                float colors = Mathf.Clamp(_localEventTimer / (2.0f), 0.0f, 1.0f); ;

                float f = (_targetPos.x - _startPos.x) * range + _startPos.x;

                Vector3 vec = transform.position;
                vec.x = f;
                transform.position = vec;


                SetColors(colors);

                if (range >= 1.0f)
                {
                    _localEventTimer = 0.0f;
                    animeSet("wait");

                    _ReadyEventSeq = 20;
                }

                break;
            case 20:
                if(_localEventTimer > 0.2f)
                {
                    _ReadyEventSeq++;
                }
                break;
            // Steps 21 and 22 reuse the attack's fire breath. Both calls also advance _algoMode,
            // which step 100 overwrites.
            case 21:
                FireBreathSetUp();
                _ReadyEventSeq++;
                break;
            case 22:
                if(FireBreathProc())
                {
                    _localEventTimer = 0.0f;
                    _localEventCounter = 0;
                    _ReadyEventSeq++;
                }
                break;

            case 23:
                // Breaks columns 3, 2, 1 and 0, right to left, at 0, 0.1, 0.2 and 0.3 s, then
                // moves on after 0.5 s.
                if (_localEventCounter == 0 && _localEventTimer >= (0.1f * 0)
                    || (_localEventCounter == 1 && _localEventTimer >= (0.1f * 1)
                    || (_localEventCounter == 2 && _localEventTimer >= (0.1f * 2)
                    || (_localEventCounter == 3 && _localEventTimer >= (0.1f * 3)
                    ))))
                {
                    EXtileClash(3- _localEventCounter);
                    _localEventCounter++;
                }
                if (_localEventTimer > 0.5f)
                {
                    _localEventTimer = 0.0f;
                    _ReadyEventSeq = 100;
                }
                break;

            // Step 101 has no case, but clearing the flag makes ReadyEvent return false from the
            // next tick on.
            case 100:
                if (_localEventTimer >= 0.5f)
                {
                    _attackTriger = false;

                    _algoMode = 0;
                    animeSet("wait");

                    UI_SetUp();

                    GameDirector._bossEventPlay = false;
                    _localEventTimer = 0.0f;
                    _ReadyEventSeq++;
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Sets red, green and blue to one value and keeps alpha: 0 is black, 1 is full brightness.
    /// </summary>
    void SetColors(float z_col)
    {
        Color col = _sprite.color;
        col.r = z_col;
        col.g = z_col;
        col.b = z_col;
        _sprite.color = col;
    }
    /// <summary>
    /// Fills cells x -10 to -7, y -4 to -1 of the player's soft tilemap with the first soft block.
    /// EXtileClash later clears them one column at a time.
    /// </summary>
    void EXtileON()
    {
        Tilemap tileSoft = _director._player.GetComponent<Player>()._softTile;
        TileManager mana = _director.GetTileManager();

        for (int i = 0; i < 4; i++)
        {
            tileSoft.SetTile(new Vector3Int((-10+i), (-4), 0), mana._SoftBlock[0]);
            tileSoft.SetTile(new Vector3Int((-10+i), (-3), 0), mana._SoftBlock[0]);
            tileSoft.SetTile(new Vector3Int((-10+i), (-2), 0), mana._SoftBlock[0]);
            tileSoft.SetTile(new Vector3Int((-10+i), (-1), 0), mana._SoftBlock[0]);
        }
    }
    /// <summary>
    /// Clears column -10 + z_line for rows -4 to -1. It spawns four objects from GetExObject(0) at
    /// x -10 + z_line and y -4 to -1, using the cell numbers directly as world coordinates, and
    /// plays two sounds.
    /// </summary>
    void EXtileClash(int z_line)
    {
        Tilemap tileSoft = _director._player.GetComponent<Player>()._softTile;

        tileSoft.SetTile(new Vector3Int((-10 + z_line), (-4), 0),null);
        tileSoft.SetTile(new Vector3Int((-10 + z_line), (-3), 0), null);
        tileSoft.SetTile(new Vector3Int((-10 + z_line), (-2), 0), null);
        tileSoft.SetTile(new Vector3Int((-10 + z_line), (-1), 0), null);

        for (int i = 0; i < 4; i++)
        {
            GameObject crashObj = Instantiate(_director.GetExObject(0));
            Vector3 crashPos = crashObj.transform.position;
            crashPos.x = (-10 + z_line);
            crashPos.y = -4 + i;
            crashObj.transform.position = crashPos;

        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");

    }
    // EOF
}
