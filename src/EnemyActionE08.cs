/*
 * Drives a spider that moves straight up and down on a thread under a ceiling found a few steps
 * after start. Each fixed step it locates the ceiling, hides the thread on death and checks
 * whether the player touches the thread. Then, unless the shared head processing ends the step, it
 * reverses on a sensor hit, speeds toward a player found vertically, and moves and animates. The
 * ceiling point from CheckCeiling feeds both the thread drawing and the player check, and
 * DrawStrings runs on both exit paths so the line keeps following the body.
 */
using UnityEngine;
using DG.Tweening;

// クモ

public class EnemyActionE08 : EnemyActionE01
{
    /// <summary>
    /// Vertical heading, -1 down or +1 up; flipped by sensor 5 and pointed at the player by
    /// isPlayerSearchVertical.
    /// </summary>
    private int _directionV = -1;
    private UnityEngine.Vector2 _ceilingPos;
    private GameObject _body;
    private int _attackSeq = 0;

    /// <summary>
    /// Ceiling probing waits _firstWorkCount steps, then retries each step until it hits; until
    /// then DrawStrings draws nothing.
    /// </summary>
    private bool _firstWork = true;
    private int _firstWorkCount = 2;

    /// <summary>
    /// Set each step the player is inside the thread zone; makes DrawStrings shake the line.
    /// </summary>
    private bool _chatchString = false;
    private int _stringVive = 1;
    private GameObject _spiderStringObj;
    private LineRenderer _spiderString;

    public GameObject _StringTop;


    private void Start()
    {
        base.Start();

        // コンポーネントの取得
        _body = transform.gameObject.transform.GetChild(0).gameObject;
        if(_animater == null) {
            _animater = _body.GetComponent<Animator>();
        }
        if(_sprite == null) {
            _sprite = _body.GetComponent<SpriteRenderer>();
        }

        _spiderStringObj = transform.gameObject.transform.GetChild(1).gameObject;
        _spiderString = _spiderStringObj.GetComponent<LineRenderer>();

    }

    void FixedUpdate()
    {
        // 上の天井を検出して位置を決める
        CheckCeiling();

        StringDeadCheck();

        // 通り道にスピードに関する処理を振りかける
        PlayerSpeedCheck();

        // 共通処理
        if(CommonHeadProc00("walk")){
            // 通常処理の前に糸は更新する
            DrawStrings();
            return;
        }

        if(controller.getSencer()[5]) {
            _directionV *= -1;
        }

        _seaing = false;

        Vector2 l_move;
        l_move.y = _directionV;
        l_move.x = 0;
        // 壁あたり接続に注意する
        float l_speedY = l_move.y * moveSpeed;

        //　垂直に自分より上にプレイヤーが居たらアタック
        if(isPlayerSearchVertical()) {
            _seaing = true;
            l_speedY = _directionV * moveSpeedMax;
            Debug.Log("Player Found!!!");
        }

        // 攻撃の処理
        if(_attackInterval <= 0f) {
            // 視認している場合攻撃行動
            if(_seaing) {
                //walk中の場合はアタックアニメーションを発動させる
                if(_animater.GetCurrentAnimatorStateInfo(0).IsName("walk")) {
                    _attackVelocity = l_speedY;
                    // 上向きの場合のみアニメーションを設定する（重力落下も同じ判定
                    if(_directionV > 0) {
                        animeSet("attack","");
                    }
                    _isAttackMotion = true;
                    _attackInterval = _attackIntervalTarget;
                }

            }else{
                //attack中の場合はwalkアニメを再生させる
                if(_animater.GetCurrentAnimatorStateInfo(0).IsName("attack")) {
                    animeSet("walk","");
                }
            }
        }


        velocity.y = l_speedY;
        LocalPysicsV(0f , velocity.y);
        StateAnimationV();

        DrawStrings();
        _isFirstLoop = false;

    }

    // プレイヤーが糸にあたった場合の処理
    // クモこうげき用の補正値を与える
    private void PlayerSpeedCheck()
    {
        _chatchString = false;
        if(  (_state != EN_STATE.ST_DEATH) ) {
            UnityEngine.Vector3 l_targetPos = _director._player.transform.position;
            UnityEngine.Vector3 l_basePos = transform.position;
            Player l_player = _director._player.GetComponent<Player>();
        
            // プレイヤーが自分より下にいて、糸の上端より上にいて、列から一定以内離れていない場合糸にあたる判定
            if( (l_targetPos.y > l_basePos.y) && 
                (l_targetPos.y < _ceilingPos.y + 0.75f) && 
                ((l_targetPos.x - 0.5f) < l_basePos.x) &&
                ((l_targetPos.x + 0.5f) > l_basePos.x)) {

                l_player.SetPlayerMoveTime(0.5f);
                _chatchString = true;
                float l_gapX = l_basePos.x - l_targetPos.x;
                Debug.Log("Spider Strings Check GAP = "+l_gapX);
            }
        }
    }

    // 向いている方向に完全に合わせる処理
    void directionReset()
    {
        // 自分の位置とプレイヤーの位置から向く方向を決める
        // 右向き優先（基本は等号が無い状態で判定、向きは等しい場合に限り右に補正する）
        UnityEngine.Vector3 l_basePos = transform.position;
        UnityEngine.Vector3 l_targetPos = _director._player.transform.position;

        if (l_basePos.x > l_targetPos.x) {
            _direction = (-1);
        }else if (l_basePos.x < l_targetPos.x) {
            _direction = (1);
        }

        directionUpDate(_direction);
    }

    // 垂直に対象が居るか確認する関数
    // プレイヤーが上下にいる場合プレイヤーに移動する
    private bool isPlayerSearchVertical()
    {
        if(_director._player.GetComponent<Player>().isHide()) {
            return false;  // いないことにして処理する
        }
        UnityEngine.Vector3 l_basePos = transform.position;
        var result = controller.isPlayerSerch(new UnityEngine.Vector2(0f,1f) , 32f);
        if(result) {
            // この段階で上側が居ること判明するので、X座標と比較する、この段階で横座標はみるひつようある
            UnityEngine.Vector3 l_targetPos = _director._player.transform.position;
            if(l_basePos.y < l_targetPos.y) {
                _directionV = 1;
                return true;
            }
        }
        result = controller.isPlayerSerch(new UnityEngine.Vector2(0f,-1f) , 32f);
        if(result) {
            // この段階で下側が居ること判明するので、X座標と比較する、この段階で横座標はみるひつようある
            UnityEngine.Vector3 l_targetPos = _director._player.transform.position;
            if(l_basePos.y > l_targetPos.y) {
                _directionV = -1;
                return true;
            }
        }
        return false;

    }

    // アニメーションに関する処理を統括する                        クモ専用
    protected void StateAnimationV()
    {
        if(_state != EN_STATE.ST_NON && !isInInterrutAction()) {
            if(velocity.y == 0f) {
                animeSet("wait","");
            }else{
                animeSet("walk","");
            }
        }
    }

    // 地面移動（O2OV）　速度決定は行わず、方向修正と移動のみを行う　//→震え用に上下も対応
     protected void LocalPysicsV(float z_targetSpeedX, float z_targetSpeedY)
    {
        // 変数の方向を変更
        velocity.x = z_targetSpeedX;
        velocity.y = z_targetSpeedY;
        directionUpDate(_direction);
        //--------------------
        controller.Move(velocity * Time.fixedDeltaTime);
        // 跳ね返りの確認もする
        BatTurnWatch();
    }

    // 天井との距離を確認して位置を決める
    private void CheckCeiling()
    {
        if(_firstWork == false) {
            return;
        }
        _firstWorkCount --;
        if(_firstWorkCount >= 0) {
            return;
        }

        controller.UpdateRaycastOrigins();

        float l_wallDist = 0f;
        if(!controller.IsWallTouchFreeFromCenter(new UnityEngine.Vector2(0f,1f), 30f , ref l_wallDist)) {
            return;
        }

        _firstWork = false;
        var l_playerPos = transform.position;
        _ceilingPos = new Vector2(l_playerPos.x , l_playerPos.y + l_wallDist - 0.75f);
        Debug.Log("Ceiling = "+_ceilingPos.y);
    }

    // 糸を描画する
    void DrawStrings()
    {
        if(_firstWork) {
            return;
        }

        if(_state == EN_STATE.ST_DEATH) {
            return;
        }

        Vector3[] l_drawVec = new Vector3[2];
        UnityEngine.Vector3 l_basePos = transform.position;
        // 単純に上と下に線を伸ばす
        l_drawVec[0].y =  0.75f;
        l_drawVec[1].y = _ceilingPos.y - l_basePos.y + 0.75f;

        // プレイヤーが中に入った場合は糸を揺らす
        if(_chatchString) {
            l_drawVec[0].y = 0f;
            _stringVive *= -1;
            var l_stDist = (float)_stringVive * 0.05f;
            l_drawVec[0].x = l_stDist;
            l_drawVec[1].x = l_stDist;
        }else{
            l_drawVec[0].x = 0f;
            l_drawVec[1].x = 0f;
        }

        _spiderString.SetPositions(l_drawVec);

        // 糸ボタンを表示させる
        _StringTop.SetActive(true);
        UnityEngine.Vector3 l_topPos = _StringTop.transform.position;
        l_topPos.x = l_basePos.x;
        l_topPos.y = _ceilingPos.y + 2f + 0.1f;
        _StringTop.transform.position = l_topPos;
    }

    // 死亡時には糸を切る
    private void StringDeadCheck()
    {
        if(_state == EN_STATE.ST_DEATH) {
            _spiderStringObj.SetActive(false);
        }
    }

    // 吸うときのオーバーライド処理
    public override bool isEnableSuckTarget(float z_direction)
    {
        // プレイヤーが半分以上下にいたら吸えない処理を行いたい
        UnityEngine.Vector3 l_targetPos = _director._player.transform.position;
        UnityEngine.Vector3 l_basePos = transform.position;
        if (l_targetPos.y < (l_basePos.y + 1f)) {
            return false;
        }
        if (l_targetPos.y > (l_basePos.y + 1.8f)) {
            return false;
        }

        if((!isUntachable()) || (isStun())) {    // 硬直中、スタン中は切る

            return true;
        }
        return false;
    }

}
