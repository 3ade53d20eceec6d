/*
 * Controls a wall-crawling enemy that circles level geometry while faded and untouchable, switches
 * to ground mode (mode 0) once GetOrb succeeds, and fades out and destroys itself in exit mode
 * (mode 2). Each fixed step SencerUpDate refreshes a 4×4 table of ray distances, the active mode
 * reads that table to choose a velocity, and AngleReflesh and alphaControl then normalise the
 * heading and set transparency. _mobileMode, _escapeTime and _unTouchable are shared by the mode
 * handlers, GetOrb, OrbDrop and Damage. In wall mode a sub-state machine offsets the _draw child
 * from the root, so the sprite can hold a walk line or jump while the collider keeps following
 * walls.
 */
using UnityEngine;
using DG.Tweening;

// カマキリ

public class EnemyActionE07 : EnemyActionE01
{
    [Header("=個別パラメータ=")]
	public GameObject _draw;

    //　プライベート変数
    private float _thinkDirection = 0f;
    /// <summary>
    /// Maximum ray length; a ray that hits nothing reports exactly this value, so 20 reads as no
    /// wall in range.
    /// </summary>
    private float _scencerRange = 20f;
    /// <summary>
    /// Ray distances indexed [side, ray]: side 0 up, 1 right, 2 down, 3 left, matching
    /// GetDirectionID, with four rays per side spread along that edge of the collider.
    /// </summary>
    private float[,] _wallDist = new float[4,4];
    /// <summary>
    /// Heading in degrees with 0 up and 90 right (see the Sin/Cos debug ray in MovileMode01), kept
    /// in [0, 360) by AngleReflesh.
    /// </summary>
    private float _curentDirection = 90f;
    /// <summary>
    /// Side of the surface being clung to, derived from the heading in AngleReflesh; e.g. heading
    /// 90 with _thinkDirection 1 gives 180, the floor below.
    /// </summary>
    private float _followDirection = 180f;
    /// <summary>
    /// Overwritten with controller.collisionMaskDown on every SencerUpDate, so an Inspector value
    /// only lasts until the first sensor pass.
    /// </summary>
    public LayerMask _wallMask;

    // 周回用モードフラグ（０：地上モード　１：周回モード　２：退場モード）
    private int _mobileMode = 0;
    /// <summary>
    /// Seconds allowed in ground mode after GetOrb; wall mode uses a third of it (5 s) while the
    /// player holds the orb or key.
    /// </summary>
    private float _escapeTimeTarget = 15f;
    /// <summary>
    /// Last non-zero horizontal sign of velocity; sub-state 10 compares it before and after a step
    /// to spot a reversal.
    /// </summary>
    private int _lastDirection = 1;
    private UnityEngine.Vector2 _turnPos;
    /// <summary>
    /// True from a successful GetOrb until OrbDrop; decides whether leaving the stage starts the
    /// orb-lost sequence.
    /// </summary>
    private bool _haveOrb = false;
    private float _escapeTime = 0f;
    /// <summary>
    /// Sub-state of MovileMode01_2: 0 sets the walk line, 1 walks, 5 shifts, 10 and 11 handle the
    /// two step shapes, 80/90/91/95 the drop jumps and 100/101 the climb jump.
    /// </summary>
    private int _movileModeSub = 0;
    /// <summary>
    /// Offsets for the sprite sub-states: [0] world anchor of the step, [1] sprite offset when the
    /// step resolves, [2] jump target offset.
    /// </summary>
    private Vector2[] _ancerPos;
    /// <summary>
    /// Set false before each DOTween jump starts and true by the callback appended to it;
    /// sub-states 91 and 101 wait on it.
    /// </summary>
    private bool _dotwFinish = false;
    /// <summary>
    /// World y the sprite is held at while walking; the sprite's local y is this minus the root's
    /// y.
    /// </summary>
    private float _walkLine;
    /// <summary>
    /// Timer and sign for the sprite's back-and-forth flipping in kyorokyoro; the sign starts at 0
    /// and only becomes ±1 after kyorokyoroReset.
    /// </summary>
    private float _moveWaitTime = 0f;
    private float _moveWaitDirection = 0f;

    // 開始初期化
    private void Start()
    {
        // 親の初期化
        base.Start();
        // ローカルの初期化処理
        // コンポーネントの取得
        _animater = _draw.GetComponent<Animator>();
        _sprite = _draw.GetComponent<SpriteRenderer>();

        _turnPos = new UnityEngine.Vector2(64f, 64f);

        _ancerPos = new Vector2[4];

        // Starts in wall-crawling mode and untouchable; in this class only GetOrb switches to
        // ground mode and makes it damageable.
        _mobileMode = 1;
        _unTouchable = true;

        // 方向を補正する
        if(_thinkDirection == 0f) {
            _thinkDirection = 1f;
        }
    }

    private void FixedUpdate()
    {
        // 親の処理をまず行う
        if(CommonHeadProc00("walk")){
            return;
        }

        // While the animator's base layer is in the shadow state, sensing, movement, timers and
        // alpha are all frozen for that step.
        if(_animater.GetCurrentAnimatorStateInfo(0).IsName("shadow")) {
            return;
        }

        // センサー処理
        SencerUpDate();

        //--- ローカル変数処理フェイズ ---
        // トリガー識別子をワークの物で更新する
        _attackTriger = _draw.GetComponent<EnemyActionGate>()._AttackTriger;

        // Ground mode: the escape timer set by GetOrb runs down; 15 s at a 0.02 s step is 750
        // steps before the switch to exit mode, untouchable again.
        if(_mobileMode == 0){
            MovileMode00();

            // 時間処理
            _escapeTime -= Time.fixedDeltaTime;
            if(_escapeTime <= 0f) {
                _unTouchable = true;
                // 目標未達で時間が経過したら退場モードに変更
                _mobileMode = 2;
            }
        }else if(_mobileMode == 1){
            // Wall mode: the timer only runs while the player holds the orb or key and is reset to
            // 5 s otherwise. _escapeTime starts at 0, so if the player already holds one on the
            // first wall step, the countdown ends at once and exit mode begins.
            MovileMode01_2();

            // オーブ捕食判定を行う
            if(isOrbLost()) {
                // 時間処理
                _escapeTime -= Time.fixedDeltaTime;
                if(_escapeTime <= 0f) {
                    _unTouchable = true;
                    // 目標未達で時間が経過したら退場モードに変更
                    _mobileMode = 2;
                }
            }else{
                _escapeTime = _escapeTimeTarget / 3f;
            }
        }else if(_mobileMode == 2){
            MovileMode02();
        }

        // Normalising after every mode keeps _followDirection in step with any heading change the
        // mode made, and the alpha follows the mode chosen this step.
        AngleReflesh();
        alphaControl();
    }

    /// <summary>
    /// Fills _wallDist with 16 rays against the downward collision mask. Each side casts from its
    /// two corners and from the points one and two thirds along that edge; e.g. a top edge from x 0
    /// to x 3 casts up from x 0, 3, 1 and 2. Callers treat 0.1 or less as contact.
    /// </summary>
    private void SencerUpDate()
    {
        controller.UpdateRaycastOrigins();
        var l_basePos = transform.position;

        _wallMask = controller.collisionMaskDown;

        float l_width;
        float l_height;
        Vector2 l_target;

        // 測定結果の配列を初期化する
        for(int z_wCount=0;z_wCount<4;z_wCount++) {
            _wallDist[z_wCount,0] = _scencerRange;
            _wallDist[z_wCount,1] = _scencerRange;
        }

        // レイを検出範囲分ばらまいて、もし壁に衝突していたら距離を挿入する
        l_width = (controller.GetRaycastOrigins().topRight.x - controller.GetRaycastOrigins().topLeft.x) / 3f;
        l_height = (controller.GetRaycastOrigins().topLeft.y - controller.GetRaycastOrigins().bottomLeft.y) / 3f;

        l_target = controller.GetRaycastOrigins().topRight;
        l_target.x = controller.GetRaycastOrigins().topLeft.x + l_width;

        _wallDist[0,0] = GetRayDistance(controller.GetRaycastOrigins().topLeft, UnityEngine.Vector2.up);
        _wallDist[0,1] = GetRayDistance(controller.GetRaycastOrigins().topRight, UnityEngine.Vector2.up);
        _wallDist[0,2] = GetRayDistance(l_target, UnityEngine.Vector2.up);
        l_target.x += l_width;
        _wallDist[0,3] = GetRayDistance(l_target, UnityEngine.Vector2.up);

        // Right rays use x from the top-right corner and y one and two thirds down from the top
        // edge.
        l_target = controller.GetRaycastOrigins().topRight;
        l_target.y = controller.GetRaycastOrigins().topRight.y - l_height;
        
        _wallDist[1,0] = GetRayDistance(controller.GetRaycastOrigins().topRight, UnityEngine.Vector2.right);
        _wallDist[1,1] = GetRayDistance(controller.GetRaycastOrigins().bottomRight + UnityEngine.Vector2.up * 0f, UnityEngine.Vector2.right);
        _wallDist[1,2] = GetRayDistance(l_target, UnityEngine.Vector2.right);
        l_target.y -= l_height;
        _wallDist[1,3] = GetRayDistance(l_target, UnityEngine.Vector2.right);

        // Down rays take y from the bottom edge but x from the top-left corner plus thirds, so
        // they line up with the up rays.
        l_target = controller.GetRaycastOrigins().bottomRight;
        l_target.x = controller.GetRaycastOrigins().topLeft.x + l_width;

        _wallDist[2,0] = GetRayDistance(controller.GetRaycastOrigins().bottomRight, UnityEngine.Vector2.up * -1f);
        _wallDist[2,1] = GetRayDistance(controller.GetRaycastOrigins().bottomLeft, UnityEngine.Vector2.up * -1f);
        _wallDist[2,2] = GetRayDistance(l_target, UnityEngine.Vector2.up * -1f);
        l_target.x += l_width;

        _wallDist[2,3] = GetRayDistance(l_target, UnityEngine.Vector2.up * -1f);

        // Left rays use x from the bottom-left corner and the same thirds down from the top edge
        // as the right rays.
        l_target = controller.GetRaycastOrigins().bottomLeft;
        l_target.y = controller.GetRaycastOrigins().topRight.y - l_height;
        
        _wallDist[3,0] = GetRayDistance(controller.GetRaycastOrigins().bottomLeft + UnityEngine.Vector2.up * 0f, UnityEngine.Vector2.right * -1f);
        _wallDist[3,1] = GetRayDistance(controller.GetRaycastOrigins().topLeft, UnityEngine.Vector2.right * -1f);
        _wallDist[3,2] = GetRayDistance(l_target, UnityEngine.Vector2.right * -1f);
        l_target.y -= l_height;
        _wallDist[3,3] = GetRayDistance(l_target, UnityEngine.Vector2.right * -1f);
    }

    // 距離センサー取得用の関数を作成
    private float GetRayDistance(UnityEngine.Vector2 z_origin,UnityEngine.Vector2 z_direc)
    {
        RaycastHit2D ray = Physics2D.Raycast(z_origin, z_direc, _scencerRange, _wallMask);

        if (ray) {
            Debug.DrawRay (z_origin, z_direc * ray.distance, Color.cyan);
            return ray.distance;
        }
        Debug.DrawRay (z_origin, z_direc * _scencerRange, Color.green);
        return _scencerRange;
    }

    // 角度で方向を特定するための関数
    private int GetDirectionID(float z_angle)
    {
        if(( z_angle > 315f ) || ( z_angle <= 45f )) {
            return 0;
        }else if(( z_angle > 45f ) && ( z_angle <= 135f )) {
            return 1;            
        }else if(( z_angle > 135f ) && ( z_angle <= 225f )) {
            return 2;
        }else{
            return 3;
        }
    }

    // 見た目の反映を行う
    private void AngleReflesh()
    {
        // 最終角度を決める
        while(_curentDirection >= 360f) {
            _curentDirection -= 360f;
        }
        while(_curentDirection < 0f) {
            _curentDirection += 360f;
        }

        // モデルの角度を取得して角度を決める
        _followDirection = _curentDirection + 90f * _thinkDirection;

        while(_followDirection >= 360f) {
            _followDirection -= 360f;
        }
        while(_followDirection < 0f) {
            _followDirection += 360f;
        }
    }

    // 地上移動モードでの制御
    void MovileMode00()
    {
        controller._flying = false;
        controller.SetEffectiveMask(controller.collisionMask);
        normalProc();

        if(_direction < 0) {
            _curentDirection = 270f;
        }else{
            _curentDirection = 90f;
        }
    }

    // 壁走り
    void MovileMode01(bool z_animeOn = true)
    {
        var l_basePos = transform.position;
        Vector2 l_position = new Vector2(l_basePos.x, l_basePos.y);

        int l_dirID = GetDirectionID(_curentDirection);
        int l_dirID_follow = GetDirectionID(_followDirection);

        float l_distFront_0 = _wallDist[l_dirID,0];
        float l_distFront_1 = _wallDist[l_dirID,1];
        float l_distFront_2 = _wallDist[l_dirID,2];
        float l_distFront_3 = _wallDist[l_dirID,3];

        float l_distBack_0 = _wallDist[(l_dirID+ 2)%4,0];
        float l_distBack_1 = _wallDist[(l_dirID+ 2)%4,1];
        float l_distBack_2 = _wallDist[(l_dirID+ 2)%4,2];
        float l_distBack_3 = _wallDist[(l_dirID+ 2)%4,3];

        float l_distFollow_0 = _wallDist[l_dirID_follow,0];
        float l_distFollow_1 = _wallDist[l_dirID_follow,1];
        float l_distFollow_2 = _wallDist[l_dirID_follow,2];
        float l_distFollow_3 = _wallDist[l_dirID_follow,3];

        float l_tempDirection = _curentDirection;

        // 現在地の迎角方向から壁分析、移動制御をわける
        // 迎角方向に壁が無ければ、方向を迎角方向に変更する

        if((l_distFollow_0 > 0.1f) && (l_distFollow_1 > 0.1f) && (l_distFollow_2 > 0.1f) && (l_distFollow_3 > 0.1f)) {
            // ！注！　背中に相当するセンサーが一定以下の場合でも進めてはいけない！！！
            if((l_distBack_0 <= 0.4f) || (l_distBack_1 <= 0.4f) || (l_distBack_2 <= 0.4f) || (l_distBack_3 <= 0.4f)) {
                // 背中センサーのどれかが反応していたら、回転を行う
                _curentDirection = _followDirection;
                AngleReflesh();
                _turnPos = transform.position;                
                l_tempDirection = _curentDirection;
            }else{
                l_tempDirection = _followDirection;
            }
        }else if((l_distFollow_0 <= 0.1f) || (l_distFollow_1 <= 0.1f) || (l_distFollow_2 <= 0.1f) || (l_distFollow_3 <= 0.1f)) {
            // どれかが真っ暗な場合は回転しない
            if((l_distFront_0 <= 0.1f) || (l_distFront_1 <= 0.1f) || (l_distFront_2 <= 0.1f) || (l_distFront_3 <= 0.1f)) {
                _curentDirection -= 90f * _thinkDirection;
                AngleReflesh();
                _turnPos = transform.position;
            }
            l_tempDirection = _curentDirection;
        }

        // The sector of the chosen heading picks one of four axis-aligned velocities, so movement
        // is never diagonal.
        int l_tempDir = GetDirectionID(l_tempDirection);

        switch(l_tempDir) {
            case 0:
            velocity.x = 0f;
            velocity.y = moveSpeed;
            break;
            case 1:
            velocity.x = moveSpeed;
            velocity.y = 0f;
            break;
            case 2:
            velocity.x = 0f;
            velocity.y = -moveSpeed;
            break;
            case 3:
            velocity.x = -moveSpeed;
            velocity.y = 0f;
            break;
        }

        // Flying with collisionMaskDown lets controller.Move carry the body along walls and
        // ceilings; MovileMode00 switches both back.
        controller._flying = true;
        controller.SetEffectiveMask(controller.collisionMaskDown);
        controller.Move(velocity * Time.fixedDeltaTime);

        var l_angle = (_curentDirection * Mathf.Deg2Rad);
        var l_rayDirect = new UnityEngine.Vector2(Mathf.Sin(l_angle), Mathf.Cos(l_angle));

        // Facing only changes on horizontal motion; on a vertical face _direction keeps its last
        // value.
        if(velocity.x > 0f) {
            _direction = 1;
        }else if(velocity.x < 0f) {
            _direction = -1; 
        }
        directionUpDate(_direction);

        Debug.DrawRay(l_position, l_rayDirect * 4f, Color.red);

        // Animationの設定
        if(z_animeOn) {
            // Walk while any of the first three down rays touches, updown otherwise, as on a wall
            // or ceiling.
            if((_wallDist[2,0] <= 0.1f) || (_wallDist[2,1] <= 0.1f) || (_wallDist[2,2] <= 0.1f)) {
                animeSet("walk","");
            }else{
                animeSet("updown","");
            }
        }


        if(velocity.x > 0f) {
            _lastDirection = 1;
        }
        if(velocity.x < 0f) {
            _lastDirection = -1;
        }

    }

    // 壁走り改
    void MovileMode01_2()
    {
        var l_basePos = transform.position;
        UnityEngine.Vector3 l_nowPos;
        float l_distFront_0;
        float l_distFront_1;
        float l_localPosX;
        float l_localPosY;
        int l_preLastDirection;

        l_distFront_0 = _wallDist[2,1];
        l_distFront_1 = _wallDist[2,0];
        l_preLastDirection = _lastDirection;

        switch(_movileModeSub){
            // 　walkLine設定用
            case 0:
                // Records the root's current y as the line the sprite is held on.
                _walkLine = l_basePos.y;
                _movileModeSub = 1;
            break;
            // walk中
            case 1:
                MovileMode01(false);
                kyorokyoro(false);
                //　positionしている場合anchorとの位置判定を行う
                l_nowPos = transform.position;
                l_localPosY = _walkLine - l_nowPos.y;
                {
                    var localPos = _draw.transform.localPosition;
                    localPos.x = 0;
                    localPos.y = l_localPosY;
                    _draw.transform.localPosition = localPos;
                }

                // The bottom rays disagree, as when one edge is over a drop: fix the anchor at
                // this x on the walk line and go to 11.
                if(Mathf.Abs(l_distFront_0 - l_distFront_1) > 0.1f) {
                    // 凹部分の場合
                    _movileModeSub = 11;
                    _ancerPos[0].x = l_basePos.x;
                    _ancerPos[0].y = _walkLine;
                    animeSet("wait","");
                }else if(l_distFront_0 > 0.1f) {  // 凸部分の場合
                    _ancerPos[0].x = l_basePos.x;
                    _ancerPos[0].y = l_basePos.y;
                    animeSet("wait","");
                    _movileModeSub = 10;

                }else{       // 平坦な場合
                    animeSet("walk","");
                }
            break;
            // shifting
            case 5:
                MovileMode01(false);
                kyorokyoro(false);
                //　positionしている場合anchorとの位置判定を行う
                l_nowPos = transform.position;
                l_localPosY = _walkLine - l_nowPos.y;
                {
                    var localPos = _draw.transform.localPosition;
                    localPos.x = 0;
                    localPos.y = l_localPosY;
                    _draw.transform.localPosition = localPos;
                }

                if(Mathf.Abs(l_distFront_0 - l_distFront_1) > 0.1f) {
                    _movileModeSub = 11;
                    _ancerPos[0].x = l_basePos.x;
                    _ancerPos[0].y = _walkLine;
                }else{
                    animeSet("walk","");
                }
            break;
            // 凸部分にいる場合
            case 10:
                MovileMode01(false);
                kyorokyoro(true);
                //　positionしている場合anchorとの位置判定を行う
                l_nowPos = transform.position;
                l_localPosY = _walkLine - l_nowPos.y;
                {
                    var localPos = _draw.transform.localPosition;
                    localPos.x = _ancerPos[0].x - l_nowPos.x;
                    localPos.y = l_localPosY;
                    _draw.transform.localPosition = localPos;
                }

                if(Mathf.Abs(l_distFront_0 - l_distFront_1) > 0.1f) {
                    _movileModeSub = 11;
                }else if ((l_distFront_0 > 0.1f) && (_lastDirection != l_preLastDirection)) {
                    _movileModeSub = 5;
                }
                animeSet("wait","");
            break;
            // 凹部分に止まった場合
            case 11:
                MovileMode01(false);
                kyorokyoro(true);
                //　positionしている場合anchorとの位置判定を行う
                l_nowPos = transform.position;
                l_localPosY = _walkLine - l_nowPos.y;
                {
                    var localPos = _draw.transform.localPosition;

                    if(_ancerPos[0].x < l_nowPos.x) {
                        localPos.x = _ancerPos[0].x - l_nowPos.x;
                    }else{
                        localPos.x = l_nowPos.x - _ancerPos[0].x;
                    }
                    localPos.y = l_localPosY;
                    _draw.transform.localPosition = localPos;
                    l_localPosX = localPos.x;
                }

                // When the bottom rays agree again, [1] keeps the current sprite offset and [2]
                // targets x 0 and the floor below the root. E.g. [1].y -3 with the floor 1 below
                // gives [2].y -1, higher, so 90; [1].y -6 gives a gap of 5, over 4.5, so 80; [1].y
                // -0.5 gives 100.
                if(Mathf.Abs(l_distFront_0 - l_distFront_1) <= 0.1f) {
                    kyorokyoroReset();
                    _ancerPos[1].x = l_localPosX;
                    _ancerPos[1].y = l_localPosY;
                    _ancerPos[2].x = 0f;
                    _ancerPos[2].y = - l_distFront_1;
                    if(_ancerPos[2].y > _ancerPos[1].y) {
                        _movileModeSub = 90;    // 下るモード
                        if((_ancerPos[2].y - _ancerPos[1].y) > 4.5) {
                            _movileModeSub = 80;    // 余分に下るモード
                        }

                    }else{
                        _movileModeSub = 100;   //　登るモード
                    }
                }
                animeSet("wait","");
            break;

            // 　余分に落ちる用の高さまで到達するモード
            case 80:
                {
                    var localPos = _draw.transform.localPosition;
                    localPos.y += moveSpeed * Time.fixedDeltaTime;
                    _draw.transform.localPosition = localPos;
                    if(Mathf.Abs(localPos.y) < 1f) {
                        animeSet("wait","");
                        _movileModeSub = 95;
                    }else{
                        animeSet("updown","");
                    }
                }
            break;
            // 下る時のモード（軌道蔵）
            case 90:
                // [1].x becomes 2 × [1].x − [2].x, the point mirrored from [2] through [1]; with
                // [2].x 0, -1.5 becomes -3. The sprite jumps there over 0.3 s, and 91 waits for
                // the callback before going to 100.
                kyorokyoroReset();
                // x座標を逆にすることで向きを合わせる
                _ancerPos[1].x = _ancerPos[1].x - (_ancerPos[2].x - _ancerPos[1].x);
                _dotwFinish = false;
                // DOLocalJump takes a Vector3, so the Vector2 target lands with z 0; advancing the
                // sub-state in the same step starts the tween only once.
                _draw.transform.DOLocalJump(_ancerPos[1],1f,1,0.3f,false).AppendCallback(() =>{
                    DOTWfinish();
                });
                _movileModeSub++;
            break;
            case 91:
                if(_dotwFinish) {
                    _movileModeSub = 100;
                }
                break;
            // 余分に落ちるモード
            case 95:
                // Short hop to the final target, then finishes through 101 like a climb.
                kyorokyoroReset();
                _dotwFinish = false;
                _draw.transform.DOLocalJump(_ancerPos[2],1f,1,0.3f,false).AppendCallback(() =>{
                    DOTWfinish();
                });
                _movileModeSub = 101;
            break;
            // 上る時のモード(弧飛び)軌道蔵有り
            case 100:
                // Higher, slower arc (power 2, 0.5 s) to the target on the floor below the root.
                kyorokyoroReset();
                _dotwFinish = false;
                _draw.transform.DOLocalJump(_ancerPos[2],2f,1,0.5f,false).AppendCallback(() =>{
                    DOTWfinish();
                });
                _movileModeSub++;
            break;
            case 101:
                if(_dotwFinish) {
                    // The walk line moves to where the sprite landed: root y plus the landed
                    // offset. A landing more than 0.1 from the root's level goes to shifting,
                    // otherwise to normal walking.
                    _walkLine = l_basePos.y + _ancerPos[2].y;
                    //　更に上る必要のある場合はshiftingモードに移る
                    if(Mathf.Abs(_ancerPos[2].y) > 0.1f) {
                        _movileModeSub = 5;
                    }else{
                        // この時点で垂直に伸びていない場合は通常のwalkモードに復帰する
                        _movileModeSub = 1;
                    }
                }
                break;


        }

    }

    // 土台からのものがずれているかの確認
    private bool WalkLineUpdateCheck(float z_lposY)
    {
        var l_basePos = transform.position;
        float localPosY = l_basePos.y + z_lposY;
        if(Mathf.Abs(_walkLine - localPosY) > 0.1f) {
            return true;
        }

        return false;
    }

    // 反復横飛び
    private void kyorokyoro(bool z_force)
    {
        // _moveWaitDirection starts at 0 and 0 × -1 stays 0, so until kyorokyoroReset sets it to 1
        // the flip has no visible effect.
        if((velocity.x == 0f)|| z_force) {
            _moveWaitTime += Time.fixedDeltaTime;
            if(_moveWaitTime >= 0.3f) {
                _moveWaitDirection *= -1f;
                _moveWaitTime = 0f;
            }
            localDirectionUpdate((int)_moveWaitDirection);
        }else{
            kyorokyoroReset();
        }
    }
    private void kyorokyoroReset()
    {
        _moveWaitTime = 0f;
        _moveWaitDirection = 1f;
        localDirectionUpdate((int)_moveWaitDirection);
    }
    /// <summary>
    /// Sets the sign of _draw's x scale from z_dir while keeping its size; 0 leaves it unchanged.
    /// </summary>
    private void localDirectionUpdate(int z_dir)
    {
        var localScale = _draw.transform.localScale;
        if(z_dir > 0) {
            localScale.x = Mathf.Abs(localScale.x);
        }else if(z_dir < 0){
            localScale.x = Mathf.Abs(localScale.x) * -1;
        }
        _draw.transform.localScale = localScale;
    }

    /// <summary>
    /// Callback appended to each jump; it only sets the flag that sub-states 91 and 101 poll.
    /// </summary>
    private void DOTWfinish()
    {
        _dotwFinish = true;
    }

    // 退場モード処理
    void MovileMode02()
    {
        animeSet("wait","");
        // 見えなくなったらパーティクル処理と死亡処理
        if(_sprite.color.a <= 0f) {
            // 親が居る場合は親に通知する
            if(_GenerateParent) {
                _GenerateParent.GetComponent<EnemyActionE01>().DeadCallBack();
            }
            if(_haveOrb) {
                // Leaving with the orb zeroes the game timer and starts the UI's orb-lost work.
                _director.SetGameTimer(0f);
                _director._UI_set.SetActive(true);
                _director._UI_set.GetComponent<UIreadyControl>().OrbLostWorkStart();
            }
            Destroy(this.gameObject);
        }
    }

    // オーブを喰らう処理
    public bool GetOrb()
    {
        // 食べられない状態では食べない
        if(  (_state == EN_STATE.ST_STUN) || 
             (_state == EN_STATE.ST_SUCK) ||
             (_state == EN_STATE.ST_DEATH) ||
             (_state == EN_STATE.ST_NON)
        ) {
            return false;
        }

        _unTouchable = false;
        _mobileMode = 0;
        _haveOrb = true;

        // オーブを食べた時点で、壁に張り付けれるように補正する
        var l_basePos = transform.position;
        var localPos = _draw.transform.localPosition;
        l_basePos.x += localPos.x;
        l_basePos.y += localPos.y;
        localPos.x = 0f;
        localPos.y = 0f;
        transform.position = l_basePos;
        _draw.transform.localPosition = localPos;

        _escapeTime = _escapeTimeTarget;
        return true;
    }

    // ダメージ処理で死なない用にする
    public override bool Damage(int z_attackType , int z_attackID)
    {
        if(_unTouchable) {
            return false;
        }

        OrbDrop();
        return base.Damage(z_attackType,z_attackID);
    }
    

    // 姿見のαに関する制御
    private void alphaControl()
    {
        Color _mColor = _sprite.color;
        //　地上モードでは表に出てくる
        if(_mobileMode == 0) {
            float tAlpha = _mColor.a;
            if(tAlpha < 1f) {
                tAlpha += Time.fixedDeltaTime;
                if(tAlpha >= 1f) {
                    tAlpha = 1f;
                }
            }
            _mColor.a = tAlpha;
            _sprite.color = _mColor;
        }else if(_mobileMode == 1) {
            if(  (_state != EN_STATE.ST_STUN) && 
                 (_state != EN_STATE.ST_SUCK)
                ) {
                float tAlpha = _mColor.a;
                if(tAlpha > 0.3f) {
                    tAlpha -= Time.fixedDeltaTime;
                    if(tAlpha <= 0.3f) {
                        tAlpha = 0.3f;
                    }
                }
                _mColor.a = tAlpha;
                _sprite.color = _mColor;
            }
        }else{
            float tAlpha = _mColor.a;
            tAlpha -= Time.fixedDeltaTime;
            if(tAlpha <= 0f) {
                tAlpha = 0f;
            }
            _mColor.a = tAlpha;
            _sprite.color = _mColor;
        }
    }
    //　 Directionの更新
    public override void directionUpDate(int z_dir)
    {
        base.directionUpDate(z_dir);

        // ここで角度を更新する
        if(_thinkDirection == 0f) {
            _thinkDirection = _direction;

            if(_direction < 0) {
                _curentDirection = 270f;
            }else{
                _curentDirection = 90f;
            }
            AngleReflesh();
        }
    }

    /// <summary>
    /// A successful suck drops the carried orb; the base result is passed through.
    /// </summary>
    public override bool suckAction(float z_stunTime)
    {
        // 吸われた時はオーブを地上に落とす
        if(base.suckAction(z_stunTime)) {
            OrbDrop();
            return true;
        }
        return false;
    }

    // オーブドロップ
    private void OrbDrop()
    {
        if(_haveOrb) {
            var l_basePos = transform.position;
            _haveOrb = false;
            _director.GetStageObjManager()._orbSep.SetActive(true);
            _director.GetStageObjManager()._orbSep.GetComponent<OrbSepControl>().SetPosition(l_basePos.x , l_basePos.y + 1.5f , 0f);

            _mobileMode = 1;
            _unTouchable = true;
        }
    }

    // オーブを喰われたかどうかを判断する
    private bool isOrbLost()
    {
        Player l_player = _director._player.GetComponent<Player>();
        if(l_player.isOrbHave() || l_player.isPossessionKey()) {
            return true;
        }
        return false;
    }


}
