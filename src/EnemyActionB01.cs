/*
 * Drives a boss enemy: a scripted entrance, then a fixed-step state machine that walks back and
 * forth and breaks off into timed attacks. FixedUpdate runs the entrance first and blocks
 * everything else until it clears GameDirector._bossEventPlay. After that it updates the damage
 * flash and life gauge, counts down timers, feeds timed attack requests into _nextTriger, and
 * dispatches on _algoMode. Attacks are entered through setModeCall, which remembers the mode to
 * resume in _algoModeReturn. Damage lowers _life, which both drives the gauge and unlocks the rush
 * attack once it falls below 14.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnemyActionB01 : EnemyActionE01
{
    /// <summary>
    /// State-machine code: 0 re-faces the player, 1 and 2 are the walk legs, and 100s, 200s, 300s
    /// and 400s are the body-blow, shock-wave, jump and rush sequences, each advanced by
    /// incrementing.
    /// </summary>
    int _algoMode;
    /// <summary>
    /// Mode that case 0 or CallReturn switches to next; the jump and rush sequences end by setting
    /// _algoMode to 0 instead of calling CallReturn.
    /// </summary>
    int _algoModeReturn;

    int _lifeMax = 1;
    int _workDirection = -1;

    int ATTACK_TRIGER_00 = 100; //体当たり
    int ATTACK_TRIGER_01 = 200; //衝撃波１
    int ATTACK_TRIGER_02 = 300; //ジャンプ
    int ATTACK_TRIGER_03 = 400; //突進
    /// <summary>
    /// Pending timed attack code, -1 when none; it is consumed only in walk modes 1 and 2.
    /// </summary>
    int _nextTriger = -1;
    float _algoTime00;
    float _algoTime01;
    float _algoTime02;

    float _localActionTime;
    float _localActionCount;

    //ジャンプ演出用
    float _jumpTime;
    float _jumpTimeMax;
    Vector3 _startPos;
    Vector3 _targetPos;

    //ダメージ演出用 フラッシュのために他のエネミーから複製してきた
    float _flashTime;

    //ゲージ演出用
    float _LifeGain;
    Slider _lifeGage;

    //ゲーム開始の演出を行うために
    int _ReadyEventSeq;
    float _localEventTimer;

    /// <summary>
    /// Nonzero disables the proximity body-blow in both walk legs; the timed attacks are
    /// unaffected.
    /// </summary>
    int _DiffMode;  //敵難易度０＝ノーマル   １＝ハード

    // Start is called before the first frame update
    void Start()
    {
        // _life is read before base.Start so the gauge ratio uses the starting life as 100%.
        _lifeMax = _life;
        // _algoMode starts at 0, so the first step faces the player and then enters walk mode 1.
        _algoModeReturn = 1;
        base.Start();
        _state = EN_STATE.ST_WALK;
        _director.GetStageObjManager()._orb.GetComponentInChildren<OrbControl>().OrbLock();

        _algoTime00 = 0.0f;
        _algoTime01 = 0.0f;
        _algoTime02 = 0.0f;

        if (GameDirector._bossEventPlay == false)
        {
            UI_SetUp();
        }

        //難易度チェック
        if (GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL)
        {
            _DiffMode = 1;
        }
    }

    /// <summary>
    /// The order matters: the entrance returns first, and pause returns before flash and gauge
    /// updates, but a progress block still lets the flash and gauge animate.
    /// </summary>
    private void FixedUpdate()
    {
        //イベント
        if (ReadyEvent() == true) { return; }

        if (isPause())
        {
            return;
        }

        flashWork();
        UI_Proc();

        //進行ブロック中は何もしない
        if (_director.isProggressBlock())
        {
            return;
        }
        if (_animeRange >= 0.0f)
        {
            _animeRange -= Time.fixedDeltaTime;

        }
        if (_localActionTime >= 0.0f)
        {
            _localActionTime -= Time.fixedDeltaTime;
        }
        if (_state != EnemyActionE01.EN_STATE.ST_DEATH)
        {
            timeLine();
            switch (_algoMode)
            {
                case 0: setWorkDirection(); _algoMode = _algoModeReturn; break;
                // If uroruoMae already switched to an attack, the mode check skips timeLineMove so
                // a queued timed attack cannot overwrite it.
                case 1: if(uroruoMae()==false) {  setModeCall(0, 2); }if (_algoMode != 1) break; timeLineMove(); break;
                case 2: if (uroruoUsiro() == false) {  setModeCall(0, 1); } if (_algoMode != 2) break; timeLineMove(); break;
                // This overrides the 0.8 s set by attackTriger, so the hit sound comes 0.4 s after
                // the wind-up begins.
                case 100: attackTriger(); _localActionTime = 0.4f; _algoMode++; break;  //攻撃開始前の溜め
                // _localActionCount makes the sound play once; the mode then waits for _animeRange
                // to run out before resuming the walk leg.
                case 101: if (_localActionTime <= 0.0f && _localActionCount == 0) { _localActionTime = 1.0f; SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow"); _localActionCount++; }  if (_animeRange > 0.0f) break; CallReturn(); break;
                case 200: attackTriger(); _localActionTime = 0.4f; _algoMode++; break;  //攻撃開始前の溜め
                // Same timing as the body-blow, but a single wave projectile is fired with the
                // sound.
                case 201: if (_localActionTime <= 0.0f && _localActionCount == 0) {SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow"); _localActionTime = 0.3f;  WaveShot(); _localActionCount++; } if (_animeRange > 0.0f) break; CallReturn(); break;

                case 300: JumpMoveStart(); _algoMode++; break;
                case 301: JumpMoveUp(); break;
                case 302: JumpWait(); break;
                case 400: RushStart(); break;
                case 401: RushDush(); break;
                case 402: RushRun(); break;
                case 403:
                    {
                        RushEndWait();
                    } break;

            }
        }
        else {
            // On death the sprite fades by 0.01 alpha per fixed step, so a fully opaque sprite
            // vanishes after 100 steps.
            if (_sprite)
            {
                Color col;
                col = _sprite.color;
                if (col.a > 0.0f)
                {
                    col.a -= 0.01f;
                }
                if (col.a <= 0.0f)
                {
                    col.a = 0.0f;
                }
                _sprite.color = col;
            }
        }
    }

    //こっち見て
    void setWorkDirection()
    {
        // Facing is decided only by the x position; the vertical position is ignored.
        GameObject player = _director._player;
        Vector3 eobj = this.transform.position;
        Vector3 p = player.transform.position;
        if (p.x < eobj.x)
        {
            _workDirection = -1;
        }
        else {
            _workDirection = 1;
        }
        directionUpDate(_workDirection);
    }

    //プレイヤー探索
    bool isTargetFind() {
        GameObject player = _director._player;
        Vector3 eobj = this.transform.position;
        Vector3 p = player.transform.position;
        //近ければOK
        float l = Mathf.Abs(eobj.x - p.x);
        if (l < 7)
        {
            if (l >= 3.1f)
            {
                if (_workDirection < 0)
                {//左向いているとき
                    if (p.x < eobj.x)
                    {
                        return true;
                    }
                }
                if (_workDirection > 0)
                {//右向いているとき
                    if (p.x > eobj.x)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    //うろうろ前進
    bool uroruoMae() {
        // The forward leg ends once the boss crosses x = 0 in its facing direction, and false
        // sends it through mode 0 to re-face the player before the other leg.
        LocalPysics(moveSpeedNormal * _workDirection, 0.0f,false);
        Vector3 eobj = this.transform.position;
        animeSet("walk");
        if (_workDirection < 0)
        {
            if (eobj.x < 0)
            {
                return false;
            }
        }
        else {
            if (eobj.x > 0)
            {
                return false;
            }
        }
        if (_DiffMode == 0 && isTargetFind())
        {
            // The current walk mode is stored as the return point, so the body-blow resumes the
            // same leg.
            setModeCall(ATTACK_TRIGER_00, _algoMode);
        }
        return true;
    }
    bool uroruoUsiro()
    {
        // The backward leg moves opposite to facing and ends past x = 15 or -15, for example
        // backing right while facing left until x > 15.
        LocalPysics(moveSpeedNormal * _workDirection * -1, 0.0f,false);
        animeSet("walk");
        Vector3 eobj = this.transform.position;
        if (_workDirection < 0)
        {
            if (eobj.x > 15)
            {
                return false;
            }
        }
        else {
            if (eobj.x < -15)
            {
                return false;
            }
        }
        if (_DiffMode == 0 && isTargetFind())
        {
            setModeCall(ATTACK_TRIGER_00, _algoMode);
        }
        return true;
    }

    //タイムライン
    void timeLine() {
        // All three timers keep running during attacks, so requests can pile up while an attack
        // plays.
        _algoTime00 += Time.fixedDeltaTime;
        _algoTime01 += Time.fixedDeltaTime;
        _algoTime02 += Time.fixedDeltaTime;

        if (_algoTime00 >= 4.0f)
        {//必殺技は
            // A request only replaces a pending one of equal or lower code. If it is blocked, the
            // timer is not reset and it retries every step.
            if (_nextTriger <= ATTACK_TRIGER_01)
            {
                _algoTime00 = 0.0f;
                _nextTriger = ATTACK_TRIGER_01;
            }
        }
        if (_algoTime01 >= 7.0f)
        {//必殺技
            if (_nextTriger <= ATTACK_TRIGER_02)
            {
                _algoTime01 = 0.0f;
                _nextTriger = ATTACK_TRIGER_02;
            }
        }
        // The rush is unconditional, so once life is under 14 it replaces any pending jump or wave
        // every 8 s.
        if (_life < 14)
        {
            if (_algoTime02 >= 8.0f)
            {//どりゃー
                _algoTime02 = 0.0f;
                _nextTriger = ATTACK_TRIGER_03;
            }
        }
    }

    //移動モードで動かせる
    void timeLineMove() {
        if (_nextTriger == -1) { return; }
        setModeCall(_nextTriger, _algoMode);
        _nextTriger = -1;
    }

    //特殊行動にジャンプする
    void setModeCall(int z_jump, int z_next) {
        _algoModeReturn = z_next;
        _algoMode = z_jump;

    }
    //もとのモードに復帰
    void CallReturn() {
        _algoMode = _algoModeReturn;
        // The return point is cleared here; the next walk leg sets a fresh one through
        // setModeCall.
        _algoModeReturn = -1;
    }

    bool attackTriger() {
        animeSet("attack1");
        _localActionTime = 0.8f;
        _localActionCount = 0;
        return true;
    }

    //需要なダメージ判定
    public override bool Damage(int z_attackType, int z_attackID)
    {
        if (_state != EN_STATE.ST_DEATH)
        {
            if (_state != EN_STATE.ST_STUN)
            {

                // An ID of -1 never counts as a repeat, so attacks without an ID can hit every
                // time; a repeated ID returns false without any damage.
                if (_hitID == z_attackID && (z_attackID != -1))
                {
                    return false;//多段ヒット防止に追加
                }
                _hitID = z_attackID;

                // A type 0 attack costs 1 life and any other type costs 3, for example 20 becoming
                // 17.
                _life--;
                if (z_attackType != 0)
                {
                    _life--;
                    _life--;//2回攻撃にしておこう
                }
                if (_life <= 0)
                {
                    _life = 0;
                    // On a kill the separate orb object is enabled and placed at (0, 6, 1) before
                    // the boss enters the death state, which stops all further damage.
                    OrbSepControl sc = _director.GetStageObjManager()._orbSep.GetComponentInChildren<OrbSepControl>();
                    sc.transform.gameObject.SetActive(true);
                    sc.SetPosition(0.0f, 6.0f, 1.0f);

                    //実績
                    SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)AchievementManager.TYPE.BOSS_MINOTAULUS_TRIGER);

                    _state = EN_STATE.ST_DEATH;
                    animeSet("dead");
                }
                else
                {//ダメージ演出
                    
                    // flashWork counts this down and shows the flash only while it is positive.
                    _flashTime = 0.05f;
                }

                return true;
            }
        }
        return false;
    }

    void JumpMoveStart() {
        animeSet("jump_tame");
    }
    //溜め終わったら移動する
    void JumpMoveUp() {
        // Waits until the animator has left the crouch state, then targets x = -14 or 14 by facing
        // at the same height over 1 s.
        if (_animater.GetCurrentAnimatorStateInfo(0).IsName("jump_tame") == false)
        {
            Vector3 p = this.transform.position;
            _startPos = p;
            if (_workDirection < 0)
            {
                p.x = -14.0f;
            }
            else
            {
                p.x = 14.0f;
            }
            _targetPos = p;
            _jumpTime = 1.0f;
            _jumpTimeMax = _jumpTime;

            _algoMode++;
        }
    }
    //優勝移動
    bool JumpWait()
    {
        _jumpTime -= Time.fixedDeltaTime;
        if (_jumpTime <= 0.0f) { _jumpTime = 0.0f; }
        // w rises from 0 to 1 as time runs out; x is a straight interpolation and y adds a sine
        // arc 10 units high. For example, at 0.5 s of 1 s from x 0 to 14, the boss is at x 7, 10
        // above the target height.
        float w = (1.0f - _jumpTime / _jumpTimeMax);
        float x = (_targetPos.x - _startPos.x) * w  + _startPos.x;
        float y = Mathf.Sin(w * Mathf.PI) * 10.0f;
        Vector3 p = this.transform.position;
        p.x = x;
        p.y = _targetPos.y + y;
        this.transform.position = p;

        if (_jumpTime <= 0.0f)
        {
            // Reaching mode 0 makes the boss face the player again before it resumes walking.
            _algoMode = 0;
            animeSet("wait");

            return true;
        }
        return false;
    }

    void RushStart() {
        animeSet("attack2");
        // The 1.5 s wind-up already counts as a rush mode, so wall contact breaks walls before the
        // dash starts.
        _localActionTime = 1.5f;
        _localActionCount = 0;
        _algoMode++;
    }
    //ラッシュ移動
    void RushDush() {
        if (_localActionTime <= 0.0f)
        {
            Vector3 p = this.transform.position;
            _startPos = p;
            if (_workDirection < 0)
            {
                p.x = -14.0f;
            }
            else
            {
                p.x = 14.0f;
            }
            _targetPos = p;
            _algoMode++;
        }
    }
    void RushRun()
    {
        Vector3 p = this.transform.position;
        // The rush runs at a fixed 16 units per second and stops once the boss passes the x target
        // of plus or minus 14; the rest of the target position is ignored.
        p.x += _workDirection * 16 * Time.fixedDeltaTime;
        this.transform.position = p;

        bool endFlg = false;
        if (_workDirection < 0)
        {
            if (p.x < _targetPos.x)
            {
                endFlg = true;
            }
        }
        else
        {
            if (p.x > _targetPos.x)
            {
                endFlg = true;
            }
        }
        if (endFlg)
        {
            _localActionTime = 0.1f;
            animeSet("wait");
            _algoMode++;
        }
    }
    void RushEndWait()
    {
        if (_localActionTime <= 0.0f)
        {
            _algoMode = 0;
            animeSet("wait");
        }
    }


    void WaveShot()
    {
        Vector3 p = this.transform.position;
        // The projectile spawns 3 units ahead of the boss in its facing direction and 0.4 units
        // below its position.
        GameObject eObj = GameObject.Instantiate(_director.GetEnemyObject(0));
        EnemyBullet  enemy = eObj.GetComponent<EnemyBullet>();
        enemy.setDirection(_workDirection);
        enemy.SetPosition(p.x + (_workDirection  * 3),p.y - 0.4f);
    }

    void flashWork()
    {
        //ダメージ蓄積一定ならフラッシュ
        if (_flashTime > 0.0f)
        {
            _flashTime -= Time.fixedDeltaTime;
            // Material properties go to zero saturation and the shared flash value while the timer
            // runs, and are restored to 1 on the step it expires.
            Material mateNew = GetComponent<SpriteRenderer>().material;
            if (_flashTime <= 0.0f)
            {
                _flashTime = 0.0f;
                mateNew.SetFloat("_Sat", 1.0f);
                mateNew.SetFloat("_Val", 1.0f);
            }
            else
            {
                mateNew.SetFloat("_Sat", 0.0f);
                mateNew.SetFloat("_Val", GameDirector._FlashValue);
            }
        }
    }

    void UI_SetUp() {
        GameObject battleUI = _director.GetBattleUI();
        battleUI.SetActive(true);
        _lifeGage = battleUI.GetComponentInChildren<Slider>();
        TextMeshProUGUI textName = battleUI.GetComponentInChildren<TextMeshProUGUI>();
        textName.text = "Minotaur";

        // The gauge starts empty at 0. Outside the entrance it fills from 1000 down toward the
        // actual ratio; when called by the entrance it counts up from 0.
        _LifeGain = 1000.0f;
        if (GameDirector._bossEventPlay)
        {
            _LifeGain = 0.0f;
        }
        _lifeGage.value = 0.0f;

    }

    void UI_Proc() {
        // Life maps onto a 0 to 1000 scale, for example 10 of 20 giving 500. The displayed value
        // steps 10 per fixed step toward it without overshooting, so a full sweep takes 100 steps.
        float l = (_life * 1000) / _lifeMax;
        if (_LifeGain < l)
        {
            _LifeGain += 10.0f;
            if (_LifeGain > l)
            {
                _LifeGain = l;
            }
        }
        if (_LifeGain > l)
        {
            _LifeGain -= 10.0f;
            if (_LifeGain < l)
            {
                _LifeGain = l;
            }
        }
        _lifeGage.value = _LifeGain / 1000;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        //ダッシュ中
        if (_algoMode >= 400 && _algoMode < 500)
        {
            if (_state != EN_STATE.ST_DEATH)
            {
                if (collision.tag == "Wall")
                {//バッドサーバントや、プレイヤーの作成壁と接触したら破壊する
                    BatServant bs = collision.GetComponent<BatServant>();
                    if (bs)
                    {
                        bs.DestroyTriger(1);

                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                    }
                    PlayerZ_WallBody wb = collision.GetComponent<PlayerZ_WallBody>();
                    if (wb)
                    {
                        // The number 2 passed here is the damage applied to the wall per step of
                        // contact.
                        wb.Damage(2);//壁：ライフ（壁の場合は１０で発動）２で５２削れる計算
                    }
                }
            }
        }
    }

    //バトル開始に入る前の演出
    bool ReadyEvent()
    {

        // While the flag is set this returns true every step, which keeps FixedUpdate from running
        // any other logic.
        if (GameDirector._bossEventPlay == false)
        {
            return false;
        }

        _localEventTimer += Time.fixedDeltaTime;

        switch (_ReadyEventSeq)
        {
            case 0:
                Vector3 p = this.transform.position;
                // The spawn position becomes the landing target, and the boss is moved off to x =
                // -23 facing right to jump in from there.
                _targetPos.x = p.x;
                _targetPos.y = p.y;
                _startPos.x = -23.0f;
                _startPos.y = _targetPos.y;
                p.x = _startPos.x;
                this.transform.position = p;
                _workDirection = 1;
                directionUpDate(_workDirection);
                animeSet("jump");
                _ReadyEventSeq++;
                break;
            case 1:
                // Holds here until the director reaches the boss-ready state, then restarts the
                // timer and starts the player's effect.
                if (_director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
                {
                    _localEventTimer = 0.0f;

                    _director._player.GetComponent<Player>().StartEffect();
                    _ReadyEventSeq++;
            }
                break;
            case 2:
                if (_localEventTimer >= 1.5f)
                {
                    _ReadyEventSeq = 10;
                }
                break;
            case 10:
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00");
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");

                _jumpTime = 1.0f;
                _jumpTimeMax = _jumpTime ;
                _ReadyEventSeq++;
                break;

            case 11:
                Vector3 eobj = this.transform.position;
                // While the arc passes between x -19 and -16, two effect objects are spawned every
                // fixed step, offset 2 right and 3 and 4 up.
                if (eobj.x > -19.0f && eobj.x < -16.0f)
                {
                    GameObject ex;
                    Vector3 wp;
                    ex = GameObject.Instantiate(_director.GetExObject(0)); //ギミック使用
                    wp = ex.transform.position;
                    wp.x = eobj.x + 2.0f;
                    wp.y = eobj.y + 3.0f;
                    ex.transform.position = wp;
                    ex = GameObject.Instantiate(_director.GetExObject(0)); //ギミック使用
                    wp = ex.transform.position;
                    wp.x = eobj.x + 2.0f;
                    wp.y = eobj.y + 4.0f;
                    ex.transform.position = wp;
                }

                // JumpWait also sets _algoMode to 0, so after the entrance the first step faces
                // the player.
                if (JumpWait())
                {
                    _localEventTimer = 0.0f;
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow");
                    _director.ShakeCameraV(10, 0.8f);
                    _ReadyEventSeq++;
                }
                break;
            case 12:
                if (_localEventTimer >= 0.8f)
                {
                    _localEventTimer = 0.0f;
                    _workDirection = -1;
                    directionUpDate(_workDirection);
                    _ReadyEventSeq++;
                }
                break;
            case 13:
                if (_localEventTimer >= 0.5f)
                {
                    _ReadyEventSeq = 20;
                }
                break;
            case 20:
                animeSet("stageIN");
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("suburi");
                _localEventTimer = 0.0f;
                _ReadyEventSeq++;
                break;
            case 21:
                if (_localEventTimer >= 0.5f)
                {
                    UI_SetUp();
                    // Clearing the flag ends the entrance; the next FixedUpdate runs the normal
                    // battle, and _ReadyEventSeq stays at 22, which no case handles.
                    GameDirector._bossEventPlay = false;
                    _localEventTimer = 0.0f;
                    _ReadyEventSeq++;
                }
                break;
                    
        }

        return true;
    }

}
