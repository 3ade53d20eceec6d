/*
 * Drives a ground enemy that walks its patrol, speeds up when it detects the player and starts a
 * special attack when it faces the player. FixedUpdate runs the steps in a fixed order each
 * physics tick: AttackProcWatch, then speed choice, then attack start, then turning, then
 * LocalPysics and finally the animation state. SpecialAttackTriger sets _specialAttack and starts
 * the attack animation. AttackProcWatch watches for _attackTriger turning true and calls
 * SpecialAttackEffect, which shakes the camera, stuns the player and starts a cooldown. The patrol
 * zone is centred on the spawn x and is moved to the enemy's own x on every tick that the player
 * is detected.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

public class EnemyActionE05 : EnemyActionE01
{

    //スペシャル攻撃攻撃用パラメータ
    private bool _specialAttack = false;
    /// <summary>
    /// Counts down in AttackProcWatch each tick. While it is above zero, a new special can only
    /// start through the attack-range branch in FixedUpdate.
    /// </summary>
    private float _specialAttackTimer = 0;

    [Header("=個別パラメータ=")]
    public float _specialAttackInterval = 3;           //SP攻撃が する頻度を管理

    /// <summary>
    /// Holds the previous tick's _attackTriger, so AttackProcWatch reacts only when the trigger
    /// goes from false to true.
    /// </summary>
    private bool _attackTrigerOld = false;               // 攻撃モーション中かどうか

    //エネミー毎の縄張り管理
    [Header("=周回範囲=")]
    public float _territoryRange = 3.0f;                      //テリトリー有効範囲
    /// <summary>
    /// Set from the spawn x once, then replaced by the enemy's own x on each tick that the player
    /// is detected, so the zone follows the chase.
    /// </summary>
    private float _teritoryCenter = 0;                        //ポップ地点

    void Start()
    {
        base.Start();

    }

    void FixedUpdate()
    {
        //基本進行処理
        if (CommonHeadProc00("walk"))
        {
            return;
        }



        //攻撃モーションの終了検知
        AttackProcWatch();

        _isGround = controller.collisions.below;

        if (controller.collisions.above || controller.collisions.below)
        {
            // Clears vertical speed on a ceiling or floor contact so that it does not keep
            // building up while blocked.
            velocity.y = 0;
        }

        //現在方向決定
        Vector2 input = new Vector2();
        input.y = 0;
        input.x = _direction;

        //移動速度設定
        bool traceFlg = false;
        // The speed takes the sign of _direction: a direction of -1 with moveSpeed 2 gives -2.
        float nowSpeed = input.x * moveSpeed;
        if (isPlayerSerch())
        {
            nowSpeed = input.x * moveSpeedMax;
            traceFlg = true;

            //中心地ポイント更新
            TerritoryCenterUpdate();
        }


        //攻撃速度設定　攻撃モーション優先
        if (isInInterrutAction())
        {
            // During an interrupting action the speed decays by 5% per tick. A start of 4 becomes
            // 3.8 on the next tick and about 1.4 after 20 ticks.
            _attackVelocity *= 0.95f;
            nowSpeed = _attackVelocity;

            // With no anime range left the walk animation is requested. Otherwise the attack
            // motion stays flagged and the interval is re-armed on every tick.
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



        //特殊攻撃実行判定
        if (_attackInterval <= 0)
        {
            // The first branch needs the cooldown to be over, a chase and no pending special. The
            // second branch lets attack range force an attempt during the cooldown.
            // SpecialAttackTriger still acts only in the walk state and when facing the player.
            if (_specialAttackTimer <= 0 && traceFlg && !_specialAttack)
            {
                SpecialAttackTriger();

            }
            else if (isAttackRange() && traceFlg)
            {
                //御薬射程範囲内にいる。強引に呼び出す
                SpecialAttackTriger();
            }
        }
        


        //攻撃判定処理
        AttackColisionsProc();


        //　地面ステア
        if (StearTurnProc(_isAttackMotion))
        {
            // A ground turn stops both the walk speed and the attack speed for this tick.
            nowSpeed = 0;
            _attackVelocity = 0;
        }

        //　テリトリー別ターン
        if (TerritoryTurn())
        {
            nowSpeed = 0;
            _attackVelocity = 0;
        }

        //転ばぬ先の杖ショット
        controller.GravityGainForwordCheck(true);

        //攻撃中は転ばぬ先ON
        if (_isAttackMotion)
        {
            // While the attack motion runs, the forward gravity check that was enabled just above
            // is switched off again.
            controller.GravityGainOff();
        }


        //移動決定
        LocalPysics(nowSpeed, velocity.y);

        //落下死
        if (FallenDeath())
        {
            // After a fall death the animation state is not updated.
            return;
        }

        //ステート更新
        StateAnimation();

    }

    //--------------攻撃モーション管理イベント

    void AttackProcWatch()
    {
        //攻撃タイマーアップ

        if (!_attackTrigerOld && _attackTriger)
        {
            //スペシャル攻撃中

            //特殊攻撃処理
            SpecialAttackEffect();
            // SpecialAttackEffect acts only when a special was started. Clearing the flag here
            // limits each special to one stun.
            _specialAttack = false;
        }

        _attackTrigerOld = _attackTriger;

        //スペシャル効果発生タイマー
        if (_specialAttackTimer > 0)
        {
            // With a 3 s interval and a 0.02 s fixed step, the cooldown lasts 150 ticks.
            _specialAttackTimer -= Time.fixedDeltaTime;
        }

    }

    //-----------------スペシャル攻撃時用
    void SpecialAttackTriger()
    {

        //ついでに攻撃タイマー。基本攻撃と合わせますです
        if (_animater.GetCurrentAnimatorStateInfo(0).IsName("walk"))
        {

            Vector3 pos2 = _director._player.transform.position;
            Vector3 pos = transform.position;
            // The player must be strictly ahead in the facing direction. If the player has the
            // same x, no attack starts.
            if( (_direction > 0 && pos2.x >pos.x) || (_direction < 0 && pos2.x < pos.x))
            {

                //攻撃モーション開始　指定のフローチャート終了まで制御はアニメーターに渡ります
                animeSet("attack");
                _attackInterval = _attackIntervalTarget;
                _specialAttack = true;

                //攻撃開始SE
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(_attackSE);

                //攻撃モーション開始　モーションの終了はAttackProcでやる
                _isAttackMotion = true;
                _attackInterval = _attackIntervalTarget;

            }

        }

    }

    //特殊攻撃効果
    void SpecialAttackEffect()
    {

        if (_specialAttack)
        {
            //スペシャル攻撃終了

            //スペシャルPCにスタンを発動させる
            _specialAttack = false;
            // The effect fires once per special and then starts the _specialAttackInterval
            // cooldown.
            _director.ShakeCameraV(10, 1.0f);

            //連続スペシャル防止のインターバルタイマー
            _specialAttackTimer = _specialAttackInterval;


            //しょーとスタン処理
            _director._player.GetComponent<Player>().GroundStunTriger(1.0f);

            //効果音
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("hit01");

        }

    }

    //-----------------------縄張り管理

    //ポップ地点の保持
    public override void FirstPosUpdate()
    {

        if (!_popPointInit)
        {
            base.FirstPosUpdate();
            // Runs only while _popPointInit is false, so the spawn x becomes the centre only once.
            _teritoryCenter = _popPos.x;
        }

    }


    //攻撃ステア
    bool TerritoryTurn()
    {
        float nextX = this.transform.position.x;
        bool turnFlg = false;

        if (_direction > 0)
        {
            // Only the bound ahead is checked. With centre 10 and range 3, moving right at x 13
            // turns, while moving left at 13 does not.
            if (nextX >= (_teritoryCenter + _territoryRange))
            {
                turnFlg = true;
            }
        }
        else
        {
            if (nextX <= (_teritoryCenter - _territoryRange))
            {
                turnFlg = true;
            }
        }

        if (turnFlg)
        {
            // Flipping returns true, so FixedUpdate zeroes the speed for this tick.
            _direction *= -1;

            return true;
        }


        return false;
    }

    void TerritoryCenterUpdate()
    {
        Vector3 pos = this.transform.position;
        _teritoryCenter = pos.x;
    }


    //----------------ダメージなんかだバグ回避
    public override bool Damage(int z_attackType, int z_attackID)
    {

        // Only attack type 1 is handled. Any other type returns true without changing state.
        if (z_attackType == 1)
        {

            //ヒットID保持
            if (_hitID == z_attackID && z_attackID != -1)
            {
                // A repeat of the last hit ID is ignored, except ID -1, which always counts.
                return false;
            }
            else
            {
                _hitID = z_attackID;
            }



            // Enemies that are already dead or stunned skip the damage step.
            if (_state != EN_STATE.ST_DEATH && _state != EN_STATE.ST_STUN)
            {
                //攻撃オフ
                _attackTriger = false;

                //エネミーライフ処理
                if (!_immortal)
                {
                    _life--;
                }

                //死亡アニメーションへ移行
                _state = EN_STATE.ST_DEATH;
                // Any counted hit moves straight to the death state with a 0.5 s stun time,
                // whatever the life value is.
                _stunTime = 0.5f;
                animeSet("dead");

                return true;
            }
        }

        return true;
    }

}
