/*
 * Drives an enemy that walks, chases, jump-attacks the player and follows a numbered trail of
 * points supplied by the Player component. FixedUpdate checks for jump landing, sets the sight
 * angle and may start a jump attack that AttackProc carries out in two steps. When AttackProc
 * returns false, TraceProc advances the trail state machine and TraceVelocity overrides the speed.
 * The StearTurnProc override turns wall and ledge turn requests into jumps while the enemy is
 * chasing or tracing. While tracing, isTargetUnder and isTargetTop measure against the next trail
 * point instead of the player. _traceOn, _traceSeq, _SencerID and _nextSencerID are shared by all
 * of these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyActionE06 : EnemyActionE01
{

    //----------------------共通パラメータ


    //tracer用ルートシーケンス
    private int _SencerID = -1;

    //tracer用ルートNextシーケンス
    private int _nextSencerID = -1;

    //root + position
    Vector2 _targetRoot;

    //本体オブジェクト取得
    private  GameObject _body;

    //攻撃シーケンス
    private int _attackSeq = 0;

    //ジャンプ中ならバットルート利用しない
    private bool _isJump = false;


    //トレースAIモード
    private int _traceSeq = 0;             //    0トレース検知　1トレースプロセス　２トレース予備
    /// <summary>
    /// Phase timer for the trace sequence. TraceProc lowers it each tick and clamps it at zero.
    /// </summary>
    private float _tracePhaseTime = 0;

    /// <summary>
    /// TraceProc clears it at the start of every call, and any phase that keeps tracing sets it
    /// again. It is read by the sight angle, the steering, TraceVelocity and the target-height
    /// overrides.
    /// </summary>
    private bool _traceOn;

    // Use this for initialization
    void Start()
    {

        //ベース呼び出し
        base.Start();

        //本体オブジェクト取得
        _body = this.gameObject.transform.GetChild(0).gameObject;
        // If base.Start left these unset, they are taken from the first child object.
        if (_animater == null)
        {
            _animater = _body.GetComponent<Animator>();
        }

        if (_sprite == null)
        {
            _sprite = _body.GetComponent<SpriteRenderer>();
        }
        //視界範囲の上限角度を大きくする
        _eyeAngleUp = 5;

    }

    void FixedUpdate()
    {
        //基本進行処理
        if (CommonHeadProc00("walk"))
        {
            return;
        }

        _isGround = controller.collisions.below;

        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }

        //ジャンプ終了判定
        JumpCheckHead();

        //現在方向決定
        Vector2 input = new Vector2();
        input.y = 0;
        input.x = _direction;
        float nowSpeed = input.x * moveSpeed;


        // Sight widens to an upward angle of 15 while the enemy is searching or tracing, and
        // otherwise returns to 5.
        if (_serchTime > 0 || _traceOn)
        {
            //ラストシーン視認用に視界広げる
            _eyeAngleUp = 15;
        }
        else
        {
            _eyeAngleUp = 5;
        }

        if (isPlayerSerch() )
        {
            nowSpeed = input.x * moveSpeedMax;
        }


        //攻撃モーションのきっかけ：一定範囲に近づくと突撃モーション

        //突進を中断した場合　攻撃モーションの終了で復旧する
        if (_attackInterval <= 0 && _isGround && isAttackRange() && _seaing)
        {

            //　雄叫びなどの受付はステートで行う

            //　攻撃モーション開始は常時開放なので、歩きモーション時のみ押す

            if(_animater.GetCurrentAnimatorStateInfo(0).IsName("walk"))
            {

                //突進速度確定
                _attackVelocity = nowSpeed;

                //攻撃開始SE
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(_attackSE);

                //attack用のアニメーター変数設定
                animeSet("attack");


                // AttackProc, called later in this tick, launches the jump once the enemy is
                // grounded. Until the sequence returns to 0, ground steering is skipped.
                if (_attackSeq == 0)
                {
                    //特殊攻撃
                    _attackSeq = 1;
                    //モーションの終了はattackProcでやる
                }


                //モーション攻撃であることを保持（攻撃中でもアニメはさせる。中断もさせる）
                _isAttackMotion = true;

                //インターバル
                _attackInterval = _attackIntervalTarget;
            }


        }
        

        //経戻りモーション中はスピードに攻撃速度を乗せる
        if (_isJump)
        {
            // While a JumpV or JumpH jump is in progress, the horizontal speed is the one that
            // jump set.
            nowSpeed = _attackVelocity;
        }

        //バットジャンプ
        if (!AttackProc(ref nowSpeed))
        {

            //トレースAI
            TraceProc();

            //速度補正
            TraceVelocity(ref nowSpeed);
        }


        //　地面ステア
        if (_attackSeq == 0 && StearTurnProc(_isAttackMotion))
        {
            nowSpeed = 0;
            _attackVelocity = 0;
        }


        //移動決定
        LocalPysics(nowSpeed, velocity.y);

        //落下死
        if (FallenDeath())
        {
            return;
        }

        //ステート更新
        if(! _traceOn || _traceSeq != 1)
        {
            // The animation state is left alone while tracing in phase 1, the phase that may play
            // the smell animation.
            StateAnimation();
        }

        _isFirstLoop = false;
    }



    //------------------バット特殊攻撃

    bool AttackProc(ref float z_moveVelocity)
    {
        //自身の位置取得
        Transform trans = this.transform;
        Vector3 myPos = trans.position;

        //プレイヤーの位置取得
        Vector3 targetPos = _director._player.transform.position;

        bool retFlg = false;


        switch (_attackSeq)
        {

            //ジャンプ時の向き確定計算
            case 1:
                // The jump is launched only from the ground. The enemy first turns to face the
                // player.
                if (controller.collisions.below)
                {
                    directionReset();

                    //位置補正

                    //目標Y座標との差を調べる
                    float diffX = Mathf.Clamp(Mathf.Abs(myPos.x - targetPos.x), 2.0f, 4.0f);
                    // Example: a player 3 away and 1 higher gives diffX 3 and diffY 1, so
                    // jumpHeight is 1 + 1 + 0.6 = 2.6. A player 3 lower clamps diffY to -2, which
                    // is below -0.5 and is ignored, so the height is 1.6.
                    float diffY = Mathf.Clamp(targetPos.y - myPos.y, -2.0f, 2.0f);

                    float jumpHeight = 1;
                    //プレイヤーの方が高い場合とか。jumpHeightを上げる
                    if (diffY >= -0.5f)
                    {
                        jumpHeight += diffY;
                    }

                    //遠くに飛ぶように
                    jumpHeight += diffX * 0.2f;

                    // This reduces to 2·jumpHeight/timeToJumpApex. With a height of 2.6 and an
                    // apex time of 0.4, the upward speed is 13.
                    float nextVelY = Mathf.Abs(-(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2)) * timeToJumpApex;

                    velocity.y = nextVelY;

                    //速度： 向きはつけられていると期待
                    _attackVelocity = moveSpeedMax * _direction;
                    // The speed is applied in this same tick as well as stored for the airborne
                    // step.
                    z_moveVelocity = _attackVelocity;

                    //ジャンプ中モード
                    _attackSeq++;
                }
                break;

            //ジャンプ中。前方ボックス用
            case 2:
                if (controller.collisions.below)
                {
                    // Landing ends the sequence and goes back to walking.
                    animeSet("walk");
                    _attackSeq = 0;
                }
                else
                {

                    //壁に当たると止まる
                    if (velocity.y < 0 && controller.collisions.holizonal)
                    {
                        // Falling while blocked sideways stops horizontal movement for the rest of
                        // the jump.
                        _attackVelocity = 0;
                    }

                    //地上飛行中は例外・常時移動量を入れ続ける
                    z_moveVelocity = _attackVelocity;
                }
                break;
            case 0:
                break;
        }


        return retFlg;
    }



    //------------------steer制御：バット版

    //ターンにジャンプ以外はハンドシグナル出さない
    void directionReset()
    {
        Vector3 myPos = this.transform.position;
        Vector3 targetPos = _director._player.transform.position;

        // If the x values are equal, the direction is kept as it is.
        if (myPos.x > targetPos.x)
        {
            _direction = -1;

        }
        else if (myPos.x < targetPos.x)
        {
            _direction = 1;
        }


        directionUpDate(_direction);
    }




    //ステアオーバーライド
    protected override bool StearTurnProc(bool z_isAttack)
    {

        //ジャンプ中、空中ではスルー
        if (_isJump || !_isGround)
        {
            // No turning happens while jumping or in the air, and the turn counter is not reduced.
            return false;
        }


        //別のターン
        bool noSignalTurn = false;

        //フラグ返却用
        bool retFlg = false;



        //センサー情報を集める
        bool[] steerFlg = controller.getSencer();
        int rangeCode = controller.getStareRange();

        //ターンフラグ。雑のステアタイプならここで管理できてたんだけど
        bool executeTurn = false;

        //シーン始めの処理防ぎ
        if (_isFirstLoop)
        {
            // The first call after the scene starts only clears the flag and does nothing else.
            _isFirstLoop = false;
            return false;
        }
        
        //ターン禁止時間中だったら飛ばす
        if (_turnCount == 0)
        {

            //ターン用のハンドシグナルで曲がる
            if (!steerFlg[3] && !steerFlg[4] && _stareTurn)
            {

                //トレースエリア、ジャンプしてでも追いかける
                if (( _serchTime > 0 && TargetDirectionMatch() ) || _traceOn )
                {
                    //襟首捕まれてたらジャンプしない
                    if (!isTargetUnder(0.1f))
                    {
                        //上のほうにいる
                        if (isTargetTop(1.5f))
                        {
                            //高いほうにジャンプ
                            JumpV();
                        }
                        else
                        {
                            //低いほうマエ
                            JumpH();
                        }
                    }

                    // When sensors 3 and 4 are both off and _stareTurn is on, a chasing or tracing
                    // enemy jumps instead of turning. It jumps up if the target is more than 1.5
                    // higher, jumps forward otherwise, and makes no jump if the target is more
                    // than 0.1 lower. It never turns in this case.
                    return false;
                }

                // When not chasing, the missing sensors turn into a turn request.
                noSignalTurn = true;
            }

            //以下ハンドシグナルで曲がる。ジャンプ以外はシグナル守れる
            if (steerFlg[0] && !steerFlg[1] && !steerFlg[2])
            {
                //前方なし範囲：断崖

            }
            else
            {
                //どれかに当りがある : 壁 or 落ちそう
                if (steerFlg[1] || steerFlg[2])
                {
                    // Sensor 1 or sensor 2 asks for a turn. The only case that does not ask is
                    // sensor 0 on with both of them off.
                    noSignalTurn = true;
                }
            }

            //地面判定
            if (!noSignalTurn && !steerFlg[0] && controller.collisions.holizonal)
            {
                // With no sensor 0 hit and a sideways collision, a turn is also requested.
                noSignalTurn = true;
            }

        }


        //壁前方なしをトレースモードで優先実行：ハンドシグナルに関係なく上に飛ぶ
        if (noSignalTurn)
        {

            //壁前方なしもジャンプ
            if (( _serchTime > 0 && TargetDirectionMatch()  ) || ( _traceOn && isTargetTop(1.5f)))
            {
                // A turn request becomes an upward jump when chasing the player ahead, or when
                // tracing toward a point more than 1.5 higher.
                JumpV();

                return false;
            }
        }


        if (noSignalTurn)
        {

            // During an attack motion the turn is deferred. Returning true makes FixedUpdate zero
            // the speeds, and the direction stays as it is.
            BatTurnWatch();

            //描画なしでもターンシグナルがでたら
            if (z_isAttack)
            {
                //攻撃モーション優先のターンというフラグを残してターンは攻撃モーション終了後

                //自分をコントロールするステアコントローラーは動いているので
                //攻撃予約ターン発生、ステアコントローラの隔離時間もリセット
                retFlg = true;
            }
            else
            {
                //ターンフラグ本題
                executeTurn = true;
            }

        }


        //実行ターン
        if (executeTurn)
        {
            //向きひっくり返して、ハンドシグナル無視期間セットして終了
            _direction *= -1;


            //ターン直後４フレームは地形無視、ハンドシグナルに関係なく進行
            _turnCount = 4;
        }

        //ターン中判定カウント減算
        if (_turnCount > 0)
        {
            // A turn sets the counter to 4, and this line lowers it to 3 at once. The next three
            // calls skip the sensor checks, and the fourth call checks them again.
            _turnCount--;
        }


        return retFlg;
    }


    //制御リセット
    public override void HateReset()
    {
        // Besides the base reset, this clears the jump-attack sequence and all trace state.
        base.HateReset();

        //バットシーケンスリセット
        _attackSeq = 0;
        _attackVelocity = 0;

        _traceSeq = 0;

        _traceOn = false;
    }



    //------------------ジャンプへの準備。バットに切り替える

    void JumpV()
    {

        //ジャンプフラグ
        _isJump = true;



        //上ジャンプ
        animeSet("jump");
        // Upward jump with a fixed vertical speed of 19 and one third of max speed forward. A max
        // speed of 6 while facing left gives -2.
        velocity.y = 19;
        _attackVelocity = (moveSpeedMax * _direction) / 3;

    }


    void JumpH()
    {
        //ジャンプフラグ
        _isJump = true;

        //高さを抑えて音速
        animeSet("jump");
        // A flatter jump at vertical speed 11, with full max speed forward.
        velocity.y = 11;
        _attackVelocity = (moveSpeedMax * _direction);
    }



    //--------------攻撃モーション管理イベント

    void JumpCheckHead()
    {
        if (_isJump)
        {
            if (_isGround)
            {
                //地面についたらリセット
                if (_animater.GetCurrentAnimatorStateInfo(0).IsName("jump"))
                {
                    //アニメ切り替え
                    animeSet("walk");

                }
                // Landing ends the jump and swaps a lingering jump animation back to walk.
                _isJump = false;
            }
            else
            {
                //壁当たったら制御をリセットする
                if (velocity.y < 0 && controller.collisions.holizonal)
                {
                    //ただのジャンプだとこの処理はスルーされてる
                    _attackVelocity = 0;
                }
            }
        }
    }


    //建物センサー情報
    int  traceCheck(int z_targetID,float z_rangeX,float z_rangeY)
    {

        Player player = _director._player.GetComponent<Player>();

        //自身の位置取得
        Transform trans = this.transform;
        Vector3 myPos = trans.position;
        
        // Passes the trail ID, the enemy position and the search box size to Player.RootFind and
        // returns its result.
        return player.RootFind(z_targetID, myPos, new Vector2(z_rangeX, z_rangeY));

    }

    //トレースAIモード
    bool TraceProc()
    {
        //フェーズ時間減少
        _tracePhaseTime -= Time.fixedDeltaTime;

        if (_tracePhaseTime <= 0)
        {
            _tracePhaseTime = 0;
        }


        // Cleared on every call, so tracing lasts only as long as a phase keeps setting it.
        _traceOn = false;

        Player player = _director._player.GetComponent<Player>();
        bool retFlg = false;

        switch (_traceSeq)
        {
            //トレースの感知
            case 0:

                //センサー情報取得
                int releaseID = traceCheck(_SencerID, 2.0f, 1.0f);
                int nowID = releaseID;

                //追加された場合、トレース開始
                if (nowID > _SencerID)
                {
                    // Any ID above the last reached one starts a trace. Starting from -1, a found
                    // ID of 0 is enough.
                    _SencerID = nowID;

                    //フェーズ管理
                    _tracePhaseTime = 0;

                    //色に疑問符をつけるか迷ったので、少し待ってから操作開始
                    if (_serchTime <= 0)
                    {
                        // An enemy that cannot see the player smells for 1 s before it moves. One
                        // that sees the player keeps a phase time of 0 and continues on the next
                        // tick.
                        _tracePhaseTime = 1.0f;
                        animeSet("smell");
                    }

                    _traceSeq = 1;

                    retFlg = true;

                    _traceOn = true;
                }

                break;

            //トレース処理開始
            case 1:

                //ｽﾒﾙ状態へ戻る。あるいはすでに視認状態の場合
                if (_tracePhaseTime <= 0 || _serchTime > 0)
                {

                    //smell状態なら見分けて戻す
                    if (_animater.GetCurrentAnimatorStateInfo(0).IsName("smell"))
                    {
                        //アニメーション初期化
                        animeSet("walk");
                    }

                    //次シーケンス探索
                    _nextSencerID = _SencerID + 1;

                    //荷物最終到達チェック。現在位置が荷物の最終到達位置と等しい
                    if (_nextSencerID >= player.GetRootEnd())
                    {
                        // When the next ID would reach the trail end, tracing stops and the
                        // sequence returns to 0.
                        _traceSeq = 0;
                        return true;
                    }

                    //フェーズ更新
                    _tracePhaseTime = 1.5f;
                    // Otherwise the next point is sought for a window of 1.5 s.
                    _traceSeq = 2;

                }

                //視認中でも、引き続き展開する。視認終了から１秒押す
                _traceOn = true;

                retFlg = true;
                break;

            //次シーケンスを確定させるフェーズ
            case 2:

                //フェーズ終了・終了処理
                if (_tracePhaseTime <= 0)
                {

                    // On timeout, the last ID is set to one before the point being sought, so
                    // phase 0 only restarts when a newer point appears.
                    _SencerID = _nextSencerID - 1;

                    _traceSeq = 0;
                    Debug.Log("Trace OFF ! is Time UP");

                    //一度Falseで調査オフにしないと、視認範囲に戻ってきたときにそもそもTraceProcを発動させない
                    //位置補正で２度だとか3度になるのを防ぐ
                    return true;
                }


                //次の明かりを探す
                int get_leafID = traceCheck(_nextSencerID, 1.5f, 1.5f);
                int get_nowID = get_leafID;



                //追加された場合、次のシーケンスを更新、位置補正を行う
                if (get_nowID >= _nextSencerID)
                {
                    // Finding a point at or past the sought one advances the trail and refreshes
                    // the 1.5 s window. If 4 is sought and 6 is found, the last ID becomes 6 and
                    // the next becomes 7, capped at the trail end.
                    _SencerID = get_nowID;
                    _tracePhaseTime = 1.5f;

                    //関数らしい処理ではないが、サーチAIが上書きできないようにもう一度確保
                    _nextSencerID = _SencerID + 1;

                    //入力検査。最終位置内に収める。入力は次の荷物探しの次のもの。保存用なので配方向を入る
                    if (_nextSencerID >= player.GetRootEnd())
                    {
                        //入力を押さえ込む
                        _nextSencerID = player.GetRootEnd();
                    }
                }


                //未入力フラグ。６秒経過
                if (_serchTime <= 0)
                {


                    //★トレースの膝処理：
                    //flagがフォワードなら自分の位置に次に進むsencerまで前方に視界を出してJumpしましょうｎ
                    if (_isGround)
                    {
                        //自身の位置取得
                        Transform trans = this.transform;
                        Vector3 myPos = trans.position;

                        //次のルート
                        Vector2 testRoot = player.GetRootPosition(_nextSencerID);

                        //次のターゲットの方向を監査して、次に進む方角を目指す
                        _direction = GetRootDirection(_nextSencerID);

                        //敵から遠く離れた場合ジャンプする。pointにつまってるのかなー。
                        float refreshDist = Mathf.Abs(testRoot.x - myPos.x);

                        //距離チェック
                        if ( refreshDist < 2.0f && testRoot.y > myPos.y + 1.0f)
                        {
                            // Without sight of the player, the enemy heads for the next point. It
                            // jumps up when that point is within 2 horizontally and more than 1
                            // higher.
                            JumpV();
                        }
                    }

                }
                else
                {
                    //入力時の最終処理
                    _SencerID = _nextSencerID - 1;

                    // Once the player is seen, trace phase 2 ends and the sequence returns to
                    // phase 0.
                    _traceSeq = 0;
                }

                //シーケンス終了まで更新
                _traceOn = true;
                retFlg = true;

                break;
        }


        return retFlg;
    }


    //現在の向きの返却用
    int GetRootDirection(int z_sID)
    {
        //自身の位置取得
        int retDir = _direction;
        Transform trans = this.transform;
        Vector3 myPos = trans.position;

        //監査対象：荷物情報取得
        Player player = _director._player.GetComponent<Player>();
        Vector2 pos = player.GetRootPosition(z_sID);

        if (pos.x < myPos.x)
        {
            retDir = -1;
        }

        if (pos.x > myPos.x)
        {
            retDir = 1;
        }

        // Returns -1 or 1 toward the point and keeps the current direction when the x values are
        // equal.
        return retDir;
    }

    //速度補正
    void TraceVelocity(ref float z_now)
    {
        if (_isGround)
        {
            //トレース視認中は移動を停止。トレースプロセス中の移動で調査
            if (_traceOn && _traceSeq == 1)
            {
                // Phase 1 holds the enemy still while grounded.
                z_now = 0;
                return;
            }

            //トレース中は早歩きで定着する。移動速度０だと上に浮く
            if (_traceOn)
            {
                // Other tracing phases walk at max speed toward _direction, which phase 2 sets
                // from the next point.
                z_now = moveSpeedMax * _direction;
                return;
            }
        }
    }

    //ジャンプ判定はトレースから行う

    //トレースの座標で判定するようにオーバーライド
    protected override bool isTargetUnder(float z_range)
    {
        bool retFlg = false;

        //自分の座標把握
        Transform trans = this.transform;
        Vector3 myPos = trans.position;


        //比較対象。プレイヤーからトレースに書き換える
        Vector3 targetPos = _director._player.transform.position;

        //仮想荷物の位置参照
        if (_traceOn)
        {
            // While tracing, the next trail point stands in for the player.
            targetPos = _director._player.GetComponent<Player>().GetRootPosition(_nextSencerID);
        }

        //下にいる
        if (myPos.y - z_range > targetPos.y)
        {
            // Example: own y of 5, range 0.1 and a target at 4.8 gives 4.9 > 4.8, so the target
            // counts as below.
            retFlg = true;
        }

        return retFlg;
    }

    //トレースの座標で判定するようにオーバーライド
    protected override bool isTargetTop(float z_range)
    {
        bool retFlg = false;

        //自分の座標把握
        Transform trans = this.transform;
        Vector3 myPos = trans.position;

        //比較対象。プレイヤーからトレースに書き換える
        Vector3 targetPos = _director._player.transform.position;

        //仮想荷物の位置参照
        if (_traceOn)
        {
            targetPos = _director._player.GetComponent<Player>().GetRootPosition(_nextSencerID);
        }

        //上にいる
        if (myPos.y + z_range < targetPos.y)
        {
            // Example: own y of 2, range 1.5 and a target at 4 gives 3.5 < 4, so the target counts
            // as above.
            retFlg = true;
        }

        return retFlg;
    }

}
