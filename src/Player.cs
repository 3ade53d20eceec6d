/*
 * Drives a 2D platform character. Update only samples raw buttons and axes. FixedUpdate turns them
 * into per-step presses, then runs handlers in a fixed order: pause, death, intro and warp
 * effects, progress block, stage clear, input replay, stun, ability start, bite, bat form, mist
 * form and partner summon. A handler that returns true owns the whole step. When none does, the
 * step runs ground and air movement, jump and umbrella, then attack and charge, hands velocity to
 * Controller2D.Move and picks the locomotion animation. The handlers share the PlayerState object,
 * _transformSeq and the _animeName/_animeTime pair; AbilityCheck resets _transformSeq to 0 before
 * entering a transformation state, and each handler sets it back to 0 when it finishes.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

/// <summary>
/// Start fetches Controller2D with GetComponent and FixedUpdate calls it every step, so the
/// attribute keeps that component present on the same GameObject.
/// </summary>
[RequireComponent(typeof(Controller2D))]
public class Player : MonoBehaviour {

	// 遷移条件
	private int _key = 0;
	// 重力
	private float gravity;
	//　ジャンプ速度計算
	private float jumpVelocity;
	//　ムーブ計算
	private Vector3 velocity;
	// 加減速計算
	private float velocityXSmoothing;
	//　ジャンプ軸移動量
	private float _JumpVector;
	// コントローラー
	private Controller2D controller;
	// アニメーターコンポネント
	private Animator _animater;
	// スプライトコンポネント
	private SpriteRenderer _sprite;
	
	// プレイヤー状態
	private PlayerState _state;

	[SerializeField]
	public Tilemap _softTile;
	// 使用オブジェトポインタ
	public GameObject _prehubSarvant;
	/// <summary>
	/// Prefab spawned once per partner summon in SummonZasha step 1, placed 1.5 units ahead of the
	/// player.
	/// </summary>
	public GameObject _SpecialSarvantH;
	public GameObject _SpecialSarvantV;
	/// <summary>
	/// Servant currently being charged; this class advances its charge, releases it through
	/// SummonServant2 and clears the reference, but never assigns a new one itself.
	/// </summary>
	public GameObject _activeSarvant;
	/// <summary>
	/// Prefab instantiated on every fresh attack press by SummonServant, one instance per press.
	/// </summary>
	public GameObject _attackSeed;
	public GameObject _chargeShot;
	/// <summary>
	/// Prefab used for the death, intro and warp effects; each instance gets this player as
	/// _parent.
	/// </summary>
	public GameObject _batEffect;

	/// <summary>
	/// Inspector flag checked by OnHitProc and OuterDead; it is separate from the float _invincible
	/// timer that counts down in FixedUpdate.
	/// </summary>
	[Header("=無敵フラグ=")]
	// 無敵フラグ
	public bool _invinsible = false;
	// 溜時間計算
	private float _chargeTime = 0.0f;
	// 傘展開
	private bool _umblera = false;
	// 上方向攻撃
	private bool _topAttack = false;
	// 所持カギキー
	private int _roomKey = 0;
	/// <summary>
	/// Set on an attack press so the locomotion animation switch later in the same FixedUpdate is
	/// skipped; cleared at the start of each normal step.
	/// </summary>
	private bool _animeBreak = false;
	/// <summary>
	/// Seconds since the death sequence began; DeadMotion hides the sprite at 0.2 s and hands over
	/// to the director at 2 s.
	/// </summary>
	private float _deadTimer = 0;

	public GameObject _charLight;
	public GameObject _bloodLight;
	/// <summary>
	/// Light component of _charLight, whose range is faded in by the intro effect and faded out on
	/// death.
	/// </summary>
	private Light _charLightCore;
	/// <summary>
	/// Rebuilt on every normal step by isFindEnemy, so it is null whenever no biteable enemy is in
	/// front.
	/// </summary>
	private GameObject _targetEnemy;
	/// <summary>
	/// Holds the bitten enemy for the whole bite sequence, because suckAction returns before
	/// isFindEnemy can refresh _targetEnemy.
	/// </summary>
	private GameObject _biteEnemy;
	/// <summary>
	/// Distance reported by controller.isFrontEnemy; suckAction uses it as the horizontal length of
	/// the leap onto the enemy.
	/// </summary>
	private float _targetEnemyRange = 0.0f;
	/// <summary>
	/// Set by the DOTween sequence callback, so the bite sequence can tell when a leap tween has
	/// finished.
	/// </summary>
	private bool _dotAnimeFin = false;
	private SoundManager _sound;
	private GameDirector _director;
	public GameObject _targetSpriteObj;
	public BloodPointerManager _BloodEffect;
	public PlayerHitBody _hitBox;
	public GameObject _umbrella;

	// 吸復処理用Parm
	private int _suckSeq = 0;
	/// <summary>
	/// Seconds spent in the drain phase of the bite; the phase ends after 1 s.
	/// </summary>
	private float _suckTimer = 0.0f;
	/// <summary>
	/// Start and end points of the bite leap; the return leap goes back to the start point.
	/// </summary>
	private Vector3 _suckStartPos;
	private Vector3 _suckTargetPos;

	// 変身処理用パラメータ
	private int _transformSeq = 0;
	/// <summary>
	/// Shared timer for the bat, mist and summon sequences; each sequence zeroes it when it moves
	/// to its next step.
	/// </summary>
	private float _transformTime = 0.0f;
	/// <summary>
	/// SmoothDamp velocity state for free flight in bat form, zeroed when flight begins.
	/// </summary>
	float transVelocityXSmoothing;
	float transVelocityYSmoothing;

	// 攻撃ステージ
	private int _attackState = 0;
	// 攻撃武装
	public static float _spShotDirection = 1.0f;
	/// <summary>
	/// Static, so other classes can read these without holding a reference; AbilityCheck sets the
	/// direction from the facing when the partner summon starts.
	/// </summary>
	public static bool _spShotON = false;

	// スタンタイム
	private float _stunTime = 0;
	/// <summary>
	/// Animator speed saved when a stun freezes the animation, restored when the stun ends or the
	/// player dies.
	/// </summary>
	private float _stunStartAnimeTime = 0;
	/// <summary>
	/// Current shake offset and how much it shrinks per step during a stun.
	/// </summary>
	private float _stunShakeRange = 0;
	private float _stunShakeRangeGain = 0;
	/// <summary>
	/// State to return to when the stun ends, either neutral or attack.
	/// </summary>
	private PlayerState.PlayerST _stunStateResarve;
	/// <summary>
	/// Eased horizontal target used on ice; IceMoveEffect moves it toward the input instead of
	/// jumping to it.
	/// </summary>
	private float _IceInatial = 0;

	// プレイヤーの攻撃IDトークン
	private int _attackID = 0;

	// プレイヤー該当所持フラグ
	private bool _orbHave = false;

	// 巡回路記録
	private Vector2[] _rootPoint = new Vector2[512];
	/// <summary>
	/// Number of route points written so far, and the countdown to the next periodic sample.
	/// </summary>
	private int _rootCurrent = 0;
	private float _rootTimer = 0;
	/// <summary>
	/// Ground flag from the previous RecordRoot call, counting standing on a bat as airborne, so
	/// takeoffs and landings can be detected.
	/// </summary>
	private bool _isBeforeGround = false;
	// PlayerAgent用コード
	// 攻撃ボタン押下
	bool[] _inputButtons = new bool[5];
	/// <summary>
	/// Button order in all these arrays: 0 Attack, 1 Jump, 2 Special, 3 L, 4 R. The two history
	/// arrays keep live and replayed input edges apart.
	/// </summary>
	bool[] _inputButtonsOld = new bool[5];
	bool[] _inputButtonsOldAuto = new bool[5];
	/// <summary>
	/// True only on the physics step where a button went from released to pressed.
	/// </summary>
	bool[] _inputButtonsDown = new bool[5];
	// 移動キー
	float[] _inputAxis = new float[2];
	// ポーズ時処理
	float _pauseTime = -1;


	//モデルのアニメーション用の焼き増し変数
	float _animeTime = 0.0f;
	/// <summary>
	/// Seconds left before a fresh attack may end by itself in the held branch; set to 0.2 on each
	/// attack press.
	/// </summary>
	float _attackTime = 0.0f;
	/// <summary>
	/// Window of 0.4 s after an attack press during which ground and air attack clips are swapped
	/// and the attack cannot be restarted.
	/// </summary>
	float _attackMotionTimer = 0.0f;
	/// <summary>
	/// Countdown during which hits and sunlight are ignored; set to 2 s when the partner summon
	/// starts and clamped at 0.
	/// </summary>
	float _invincible = 0.0f;
	/// <summary>
	/// Step of the death sequence: 0 start, 1 falling, 2 hidden.
	/// </summary>
	private int _deadSeq = 0;

	/// <summary>
	/// When true, the tutorial lets AbilityCheck run while the director blocks progress.
	/// </summary>
	private bool _tutrialInput = false;
	/// <summary>
	/// Suppresses the landing sound for the first touchdown after spawning.
	/// </summary>
	bool _firstLanding = true;
	/// <summary>
	/// Last animation requested through this class; isAnimePlay uses it to bridge the gap before
	/// the Animator reports a new state.
	/// </summary>
	private string _animeName = "";

	/// <summary>
	/// Set by GateEffectEnd; BatEffectProc polls it to know when a bat effect has finished.
	/// </summary>
	private bool _effectAnimeEnd = false;
	/// <summary>
	/// Intro and warp state: 0 idle, 1 intro, 10 and 11 warp, 100 done.
	/// </summary>
	private int _batEffectSeq = 0;
	private Vector2 _bufPos;
	/// <summary>
	/// Destination and timer for the warp started by ExitStart.
	/// </summary>
	private float _bufTimer = 0.0f;

	/// <summary>
	/// Per-step speed scale applied to velocity; FixedUpdate resets it to 1 after each move.
	/// </summary>
	private float _playerSpeedTime = 1.0f;
	/// <summary>
	/// Seconds spent airborne, reported to AchievementManager each airborne step.
	/// </summary>
	private float _fallTime = 0.0f;

	/// <summary>
	/// Appearance indices passed on by SetPlayerForm to PlayerTextureManager.
	/// </summary>
	private int _playerBodyType = 0;
	private int _playerUmblera = 0;

	/// <summary>
	/// Position at the last attack press; moving 0.5 units from it releases the charge.
	/// </summary>
	private Vector3 _attackPosision;

	/// <summary>
	/// Blood refill state after the intro: 0 idle, 1 waiting 0.5 s, 2 refilling, 100 done.
	/// </summary>
	private int _startBloodSeq = 0;
	private float _startBloodTimer = 0;

	/// <summary>
	/// Steps since the last attack press; after more than 10 airborne steps the charge is released.
	/// </summary>
	private int _ChargeCounter = 0;
	/// <summary>
	/// Spawn height of the last servant, snapped to half units in SummonServant and compared each
	/// step with the current height.
	/// </summary>
	private float _SummonHight = 0;

	/// <summary>
	/// True for an upward attack; the height check then adds 2 so it compares against the raised
	/// spawn point.
	/// </summary>
	private bool _is_V_Summon = false;
	// インプットカウンター
	private int _inputCounterU = 0;
	/// <summary>
	/// Count rendered frames and physics steps separately.
	/// </summary>
	private int _inputCounterFX = 0;

	private int _jumpCount;
	private float _AttackInputTimer;

	private void Start() {
		// FixedUpdate moves through this controller on every normal step, so it has to be fetched
		// here first.
		controller = GetComponent<Controller2D>();

		//　重力　＝　2.0 *　ジャンプ高さ　÷　ジャンプ頂点までの時間の二乗
		gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2.0f);
		//　ジャンプ速度計算　＝　重力　＊　ジャンプ頂点まで時間
		jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		print("Gravity: " + gravity + "  Jump Velocity: " + jumpVelocity);

		// コンポネント取得
		_animater = GetComponentInChildren<Animator>();
		_sprite = GetComponentInChildren<SpriteRenderer>();
		
		// プレイヤー状態
		_state = new PlayerState();
		// _normalHitSize comes from a field initializer, so it already holds 1.4 here.
		_hitBox.SetHitBoxSize(_normalHitSize);		

		// 初期値
		_key = 0;
		// Start facing right; the sprite flip follows the sign of this value.
		_direction = 1;

		// 初期値代入
		_chargeTime = 0.0f;

		// サウンドマネージャー
		_sound = SingletonMonoBehaviour<SoundManager>.Instance;

		_JumpVector = 0;

		_topAttack = false;
		_spShotON = false;

		_bufPos = new Vector2(0, 0);
		// The umbrella is shown only while FixedUpdate finds _umblera set.
		_umbrella.SetActive(false);

		// The light starts at range 0, so the intro grows it through CharLightFadeOn. The director
		// is found by name here because FixedUpdate uses _director on every step.
		_charLightCore = _charLight.GetComponent<Light>();
		CharLightRange(0);
		getDirector();



	}

	// Update is called once per frame
	private void Update() {
		// Inputだけ毎Frame取得
		_inputButtons[0] = InputEX.GetButton("Attack");
		_inputButtons[1] = InputEX.GetButton("Jump");
		_inputButtons[2] = InputEX.GetButton("Special");
		_inputButtons[3] = InputEX.GetButton("L");
		_inputButtons[4] = InputEX.GetButton("R");
		// 移動キー
		_inputAxis[0] = InputEX.GetAxisRaw("Horizontal");
		_inputAxis[1] = InputEX.GetAxisRaw("Vertical");
		_inputCounterU++;

	}
	/// <summary>
	/// インプットフィックス処理
	/// </summary>
	public void fixeInputUpdate() {
		// Press detection: a button counts as down only on the step it is held while its previous
		// state was released. Holding Attack for three steps gives true, false, false.
		for(int i = 0; i < 5; i++) {
			_inputButtonsDown[i] = false;
		}
		for(int i = 0; i < 5; i++) {
			if(_inputButtons[i] == true) {
				if(_inputButtonsOld[i] == false) {
					_inputButtonsDown[i] = true;
				}
			}
		}
		// The history is updated after the comparison, so the next step compares against this one.
		for(int i = 0; i < 5; i++) {
			_inputButtonsOld[i] = _inputButtons[i];
		}
	}
	/// <summary>
	/// インプットオートレコーダー
	/// </summary>
	public void fixeInputRecorder() {
		// Replay hook. In demo mode the AutoPlay component is forced into play, live input is
		// handed to InputData, and when OutPutData returns true the input arrays are overwritten
		// for the current stage.
		AutoPlay _play = GetComponent<AutoPlay>();
		if(GameDirector._DemoPlay == true) {
			_play._Play = true;
		}

		_play.InputData(_inputButtons, _inputAxis);
		if(_play.OutPutData(
			ref _inputButtons, ref _inputAxis , GameDirector._stageID)) {
			// Presses are recomputed for the replayed input, using their own history so the live
			// history kept by fixeInputUpdate stays intact.
			for(int i = 0; i < 5; i++) {
				_inputButtonsDown[i] = false;
			}
			for(int i = 0; i < 5; i++) {
				if(_inputButtons[i] == true) {
					if(_inputButtonsOldAuto[i] == false) {
						_inputButtonsDown[i] = true;
					}
				}
			}
			for(int i = 0; i < 5; i++) {
				_inputButtonsOldAuto[i] = _inputButtons[i];
			}

		}
	}
	/// <summary>
	/// Called once at the start of the death sequence to tell the AutoPlay component to output its
	/// data.
	/// </summary>
	public void fixeInputRecorderOutput() {
		AutoPlay _play = GetComponent<AutoPlay>();
		_play.DataOutput();
	}
	public void DemoPlayEnable() {
		AutoPlay _play = GetComponent<AutoPlay>();
		_play._Play = true;
	}
	/// <summary>
	/// Main 処理
	/// </summary>
	private void FixedUpdate() {
		// Presses are derived before the pause check, so button history keeps tracking while
		// paused and a button still held after unpausing does not count as a new press.
		_inputCounterFX++;
		// 固定インプット
		fixeInputUpdate();

		// ポーズ確認
		if(isPause()) {
			// アニメーション停止
			transform.DOPause();
			return;
		}
		// Advances only on unpaused steps; isAnimePlay and the summon end check read it as the
		// time since the last animation change.
		_animeTime += Time.fixedDeltaTime;

		// 死亡時処理
		if(DeadMotion() == true) {
			// While the director is in the dead-wait state, the death sequence owns every step.
			return;
		}
		// Intro and warp effects, and the blood refill, keep running even while progress is
		// blocked.
		BatEffectProc();
		StartBloodEffect();

		// 進行完了ブロック時処理
		if(_director.isProggressBlock()) {
			// During a progress block only ability selection runs, or, in a tutorial waiting for
			// input, the full AbilityCheck, which can start a transformation state. The light
			// keeps following the player.
			if(!_state.isState(PlayerState.PlayerST.ST_STAGE_CLEAR)) {
				if(_director.isTutorial() && _tutrialInput == true) {
					AbilityCheck();
				}
				else if(!GameDirector._DemoPlay) {
					AbiritySelectInput();
				}
			}
			ChaicerLight();

			return;
		}
		// Resumes tweens paused during a pause or block.
		transform.DOPlay();

		// 使用タイマー
		if(_invincible > 0) {
			// The invincibility timer counts down and is clamped at 0 so checks of > 0 stop
			// matching.
			_invincible -= Time.fixedDeltaTime;
		}
		// タイマー
		if(_invincible < 0) {
			_invincible = 0;
		}

		// クリア状態色制限付き
		if(_state.isState(PlayerState.PlayerST.ST_STAGE_CLEAR)) {
			// After the stage is cleared the player stops moving and only the light follows.
			ChaicerLight();
			return;
		}

		// インプットオートレコーダー
		fixeInputRecorder();

		// プレイヤーのスタン処理
		if(StunProc() == true) {
			// The handlers below run in priority order, and each returns true while its state owns
			// the step. AbilityCheck returns false after starting mist or bat form, so
			// TransFormMist or TransFormOldBat performs its first step in the same FixedUpdate.
			return;
		}

		if(AbilityCheck() == true) {
			return;
		}
		if(suckAction() == true) {
			return;
		}
		if(TransFormOldBat()) {
			return;
		}
		if(TransFormMist()) {
			return;
		}
		if(SummonZasha()) {
			return;
		}


		// 攻撃タイマー
		_attackTime -= Time.fixedDeltaTime;


		// Cleared each normal step; attackAction sets it again on an attack press.
		_animeBreak = false;

		// Syncs the shadow state with the Animator before movement, so a shadow animation freezes
		// motion below.
		ShadowCheck();

		// 入力判定表返し
		_isGround = controller.collisions.below;
		// Touching a ceiling or floor zeroes vertical velocity, so gravity does not keep building
		// while in contact.
		if(controller.collisions.above || controller.collisions.below) {
			velocity.y = 0;
		}

		// 入力情報
		Vector2 dir = new Vector2(_inputAxis[0], _inputAxis[1]);

		// 着地時の入力処理
		if(_isGround == true || _JumpMove == true) {
			// Horizontal intent is read on the ground, or in the air when _JumpMove allows it.
			// Facing changes only on the ground and only when not charging.
			if(dir.x < 0) {
				_key = -1;
			}
			else if(dir.x > 0) {
				_key = 1;
			}
			else {
				_key = 0;
			}
			if(_key != 0 && _isGround == true && _chargeTime == 0.0f) {
				_direction = _key;
			}
		}
		// x軸移動量計算
		float targetX = dir.x * moveSpeed;
		// 空中時の目的値代入
		if(_isGround == false) {
			// In the air the target comes from _key rather than the live axis, so with _JumpMove
			// false the last ground intent is kept.
			targetX = (_key * moveSpeed);
		}
		// 移動量計算氷床斜面時上書
		targetX = IceMoveEffect(targetX);

		// Jump runs before attack, so an attack press in the same step closes the umbrella that
		// jumpAction may have opened.
		jumpAction();


		// Target search must run before attackAction, which reads _targetEnemy to decide on a
		// bite.
		isFindEnemy();

		// 攻撃行動
		attackAction(dir);

		// Route recording uses _isGround from this step, before the move.
		RecordRoot();

		// Fall time resets on landing and is reported to AchievementManager on each airborne step.
		if(_isGround == true) {
			_fallTime = 0;
		}
		else {
			_fallTime += Time.fixedDeltaTime;
			SingletonMonoBehaviour<AchievementManager>.Instance.FallWatch(_fallTime);
		}

		// Shadowなら移動へき
		if(_state.isState(PlayerState.PlayerST.ST_SHADOW) == true) {
			// In the shadow state velocity is zeroed, so the player stays still while that
			// animation plays.
			velocity.x = 0;
			velocity.y = 0;
		}
		else {
			// 着地時の移動計算
			float targetVelocityX = targetX;
			// SmoothDamp eases toward the target, taking 0.07 s on the ground and 0.2 s in the air
			// to settle.
			velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);
			// On the ground the air momentum is stored for the next jump.
			if(_isGround == true) {
				_JumpVector = velocity.x;
				// Air momentum is the mean of the smoothed velocity and the target: velocity 3 and
				// target 5 give 4. Values under 0.1 snap to 0 so a standing jump is treated as
				// having no momentum.
				float iner = (velocity.x + targetX) / 2;
				_JumpVector = iner;
				if(Mathf.Abs(_JumpVector) < 0.1f) {
					_JumpVector = 0;
				}
			}
			else {
				//滑空時移動量を入力方向へ制限
				if((_JumpVector > 0 && _key < 0) || (_JumpVector < 0 && _key > 0)) {
					// Pushing against the air momentum decays it by 5% per step, so 5 becomes
					// 4.75, then 4.51.
					_JumpVector *= 0.95f;
					// 停止時初ダッシュ
				}
				else if(_JumpVector == 0 && _key != 0 && !_state.isState(PlayerState.PlayerST.ST_SUCK)) {
					// A jump with no momentum that starts getting input gets a third of moveSpeed
					// (5 / 3 ≈ 1.67) in that direction, and the facing turns.
					_JumpVector = moveSpeed * _key / 3;
					_direction = _key;
				}
				// In the air, horizontal speed is the momentum, not the SmoothDamp result, and it
				// is halved while the umbrella is open.
				velocity.x = _JumpVector;
				if(_umblera == true) {
					velocity.x /= 2;
				}
			}

			if(_isGround == true) {

				// On the ground, charging or an attack or bite animation pins the player. The
				// SmoothDamp velocity is also reset so movement does not resume with stored speed.
				if(_chargeTime > 0 || isActionAnimationEnable() == true) {
					velocity.x = 0;
					targetX = 0;
					velocityXSmoothing = 0;
				}
			}


			// 重力加算処理
			if(_umblera == true)    // 傘展開時
            {
				// The open umbrella replaces vertical velocity instead of adding to it, so the
				// fall is capped. With gravity -50 and a 0.02 s step it stays at -4 per second,
				// where the normal path adds -1 per step.
				velocity.y = gravity * Time.fixedDeltaTime * 4 * _playerSpeedTime;
			}
			else {
				velocity.y += gravity * Time.fixedDeltaTime * _playerSpeedTime;
			}
			// 移動時プレイヤー向改修
			velocity.y *= _playerSpeedTime;
			// The speed scale multiplies both axes for this move. Vertical velocity was already
			// scaled once while adding gravity.
			velocity.x *= _playerSpeedTime;
			// The sprite is mirrored through the sign of the x scale; the size stays the same.
			Vector3 sca = transform.localScale;
			sca.x = Mathf.Abs(sca.x);
			if(_direction < 0) {
				sca.x = -sca.x;

			}
			transform.localScale = sca;
		}

		// タスク攻撃物理対処
		PysicsZashaCheck();

		// Ground contact is captured before the move so a landing during this step can be
		// detected.
		bool befGround = controller.collisions.below;
		// プレイヤー移動
		controller.Move(velocity * Time.fixedDeltaTime);

		// The position is clamped after the move, so the controller can never leave the player
		// outside the bounds.
		OuterRemit();

		ChaicerLight();


		// The landing sound plays on a transition from air to ground, except on the first landing.
		if(befGround == false && controller.collisions.below == true) {
			// 最初の着地音
			if(_firstLanding == false) {
				_sound.PlaySe("landing");
			}
			_firstLanding = false;
		}

		if(_playerSpeedTime < 1.0f) {
			// Undoes the slowdown on vertical velocity so it does not stay shrunk. With scale 0.5,
			// -10 was moved as -5 and is restored to -10 here.
			velocity.y /= _playerSpeedTime;
		}

		// 通常アニメチェンジ
		_playerSpeedTime = 1.0f;
		// Locomotion animations switch only when not in shadow, when no attack was pressed this
		// step, and when no attack, charge or bite animation plays.
		if(_state.isState(PlayerState.PlayerST.ST_SHADOW) == false && _animeBreak == false && isActionAnimationEnable() == false) {
			// 着地時
			if(controller.collisions.below) {
				// 入力無時
				if(_key == 0) {
					// Any of the idle variants is left playing, and "wait" is forced only when
					// none of them is current.
					if(_animater.GetCurrentAnimatorStateInfo(0).IsName("wait") == false) {
						if(_animater.GetCurrentAnimatorStateInfo(0).IsName("wait_a") == false) {
							if(_animater.GetCurrentAnimatorStateInfo(0).IsName("wait_b") == false) {
								if(_animater.GetCurrentAnimatorStateInfo(0).IsName("wait_c") == false) {
									if(_animater.GetCurrentAnimatorStateInfo(0).IsName("wait_d") == false) {
										if(_animater.GetCurrentAnimatorStateInfo(0).IsName("wait_d1") == false) {

											animeSet("wait");
										}
									}
								}
							}
						}
					}
				}
				else {
					// Any horizontal intent on the ground plays walk; in the air the umbrella
					// selects fall, otherwise jump.
					animeSet("walk");
				}
			}
			else {
				if(_umblera == true) {
					animeSet("fall");
				}
				else {
					animeSet("jump");
				}
			}
		}

		// The umbrella object follows _umblera each normal step; handlers that return early leave
		// it as it was.
		if(_umblera == true) {
			_umbrella.SetActive(true);
		}
		else {
			_umbrella.SetActive(false);
		}

		// 攻撃アニメ切り替え
		jumpAttackAnimeSwitch();
		// The attack clip variant and the hit box size are chosen after the move, from the new
		// ground state.
		JumpHitCollision();
	}

	/// <summary>
	/// When the partner object is active and the player is falling at least 1.99 units above it,
	/// controller.EnableExitraPlat is called before the move.
	/// </summary>
	private void PysicsZashaCheck() {
		// 敵の乗った
		bool onBoss = false;
		if(_director._player2.activeInHierarchy) {
			Vector3 myPos = transform.position;

			Vector3 bossPos = _director._player2.transform.position;

			if(velocity.y < 0) {
				if((myPos.y - bossPos.y) >= 1.99f) {
					onBoss = true;
				}
			}
		}
		if(onBoss == true) {
			controller.EnableExitraPlat();
		}
	}

	/// <summary>
	/// 影状態チェック
	/// </summary>
	private void ShadowCheck() {


		// The state mirrors the Animator: while the "shadow" clip plays the state is shadow, and
		// once it stops a shadow state returns to neutral.
		if(_animater.GetCurrentAnimatorStateInfo(0).IsName("shadow")) {
			_state.setState(PlayerState.PlayerST.ST_SHADOW);

		}
		else {
			if(_state.isState(PlayerState.PlayerST.ST_SHADOW)) {
				Debug.Log("GameTime = " + _director.GetGameTimer());
				_state.setState(PlayerState.PlayerST.ST_NUTRAL);
			}
		}

	}
	/// <summary>
	/// 攻撃行動阻害判定
	/// </summary>
	/// <param name="z_all"></param>
	/// <returns></returns>
	
	private bool isActionAnimationEnable(bool z_all = true) {

		// Reports whether an action animation blocks movement. With z_all true that covers the
		// attack, charge and bite clips; with false, only the four basic attack clips that a new
		// press may interrupt.
		if(z_all) {
			if(isAnimePlay("attack1") ||
			isAnimePlay("attack2") ||
			isAnimePlay("attack1j") ||
			isAnimePlay("attack2j") ||
			isAnimePlay("attack3") ||
			isAnimePlay("tame1") ||
			isAnimePlay("tame2") ||
			isAnimePlay("suck")) {
				return true;
			}
		}
		else {
			if(isAnimePlay("attack1") ||
			isAnimePlay("attack2") ||
			isAnimePlay("attack1j") ||
			isAnimePlay("attack2j")) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 空中移行切り分処理
	/// </summary>
	private void jumpAttackAnimeSwitch() {
		// While an attack clip plays, the ground and air variants are swapped to match the ground
		// state.
		if(_isGround == true) {
			animeChange("attack1j", "attack1");
			animeChange("attack2j", "attack2");
		}
		else {
			animeChange("attack1", "attack1j");
			animeChange("attack2", "attack2j");
		}
	}
	/// <summary>
	/// アニメ切り替え処理
	/// z_inとz_toはアニメ名が同じ時にループする
	/// </summary>
	/// <param name="z_in"></param>
	/// <param name="z_to"></param>
	private void animeChange(string z_in, string z_to) {
		// Works only within _attackMotionTimer. If the Animator is already in z_in, z_to continues
		// from the same normalized time. If z_in was only requested within the last 0.1 s, z_to
		// starts from the beginning.
		if(isAnimePlay(z_in)) {
			if(_attackMotionTimer > 0) {
				if(_animater.GetCurrentAnimatorStateInfo(0).IsName(z_in)) {
					var eNormalizedTime = _animater.GetCurrentAnimatorStateInfo(0).normalizedTime;
					_animeName = z_to;
					_animater.Play(_animeName, 0, eNormalizedTime);
				}
				else {
					_animeName = z_to;
					_animater.Play(_animeName);
				}
			}
		}
	}
	/// <summary>
	/// アニメ切り替え
	/// </summary>
	/// <param name="z_tag"></param>
	/// <param name="z_se"></param>
	private bool animeSet(string z_tag, string z_se = "") {

		// Plays z_tag unless the Animator already reports it, then returns true. _animeTime resets
		// only when the name differs from the last request, so re-issuing the same clip does not
		// restart the timer.
		if(_animater.GetCurrentAnimatorStateInfo(0).IsName(z_tag) == false) {
			if(_animeName != z_tag) {
				_animeTime = 0;
			}
			_animeName = z_tag;
			_animater.Play(z_tag);
			// An empty z_se plays no sound.
			if(z_se != "") {
				_sound.PlaySe(z_se);
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// アニメ切り替え強制
	/// </summary>
	/// <param name="z_tag"></param>
	/// <param name="z_se"></param>
	/// <returns></returns>
	private bool animeSetForce(string z_tag, string z_se = "") {
		// Like animeSet but plays even when the clip is current, which restarts it.
		if(_animeName != z_tag) {
			_animeTime = 0;
		}
		_animeName = z_tag;
		_animater.Play(z_tag);
		if(z_se != "") {
			_sound.PlaySe(z_se);
		}
		return true;
	}
	/// <summary>
	/// 切り替えアニメ再生中判定
	/// </summary>
	/// <param name="z_tag"></param>
	/// <returns></returns>
	private bool isAnimePlay(string z_tag) {
		// Within 0.1 s of a request the requested name counts as playing, which covers the time
		// before the Animator reports the new state. When the Animator is in a clip this class did
		// not request, that clip is adopted as _animeName and the timer restarts.
		if(_animeTime < 0.1f) {
			if(z_tag == _animeName) {
				return true;
			}
		}
		if(_animater.GetCurrentAnimatorStateInfo(0).IsName(z_tag)){
			if(_animeName != z_tag) {
				_animeTime = 0;
				_animeName = z_tag;
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// 召喚蝙蝠
	/// </summary>
	private void SummonServant() {
		// Spawns the attack seed in front of the player, or 3 units above for an upward attack,
		// and passes it the facing, this player and a height snapped to half units.
		float targetX = 0;
		float targetY = 0;
		float targetZ = 0;
		// 上向プロシジャ
		if(_topAttack == true) {
			targetX = this.transform.position.x;
			targetY = this.transform.position.y + 3;
		}
		else {
			// 通常プロシジャ
			targetX = this.transform.position.x + (_direction * 1.25f);
			// A side attack spawns 1.25 units in the facing direction and 1 unit up.
			targetY = this.transform.position.y + (1.0f);

		}
		// セット高さ計算
		float height = targetY;

		GameObject SummonBat;


		float offset = 0;
		// 高さマイナス
		if(height < 0) {
			// C# % keeps the sign of the dividend, so heights below zero are shifted up by 20
			// before snapping and shifted back afterwards. -2.3 becomes 17.7, then 17.5, then
			// -2.5.
			offset = -20;
			height += 20;
		}
		float hei2 = height % 1;
		float hei3 = Mathf.Floor(height);
		// Fraction above 0.85 rounds up, above 0.35 rounds to .5, else down: 3.9 → 4, 3.6 → 3.5,
		// 3.2 → 3.
		if(hei2 > 0.85f) {
			height = hei3 + 1;
		}
		else if(hei2 > 0.35f) {

			height = hei3 + 0.5f;
		}
		else {
			height = hei3;
		}

		height = height + offset;
		// The snapped height is stored for the drift check in attackAction. The seed itself spawns
		// at the unsnapped targetY.
		_SummonHight = height;

		SummonBat = Instantiate(_attackSeed) as GameObject;

		SummonBat.transform.position = new Vector3(targetX, targetY, targetZ);
		SummonBat.GetComponent<AttackSeed>()._direction = _direction;
		SummonBat.GetComponent<AttackSeed>()._parent = this;
		SummonBat.GetComponent<AttackSeed>()._topAttack = _topAttack;
		SummonBat.GetComponent<AttackSeed>().SetSummonHight(_SummonHight);
		// With the "sarbant" lock set the seed is told to come without a servant.
		if(isActionLock("sarbant")) {
			SummonBat.GetComponent<AttackSeed>()._withServant = false;
		}
		else {
			SummonBat.GetComponent<AttackSeed>()._withServant = true;
		}


	}
	/// <summary>
	/// 召喚蝙蝠命令
	/// </summary>
	private void SummonServant2() {
		// Releases a charge: the active servant, if any, gets the charge-shot prefab through
		// ChargrTriger, and the reference is dropped in any case so no servant is released twice.
		if(_activeSarvant) {
			_activeSarvant.GetComponent<BatServant>().ChargrTriger(_chargeShot);
		}
		_activeSarvant = null;


	}
	/// <summary>
	/// ジャンプ処理
	/// </summary>
	private void jumpAction() {
		// A locked jump skips both the jump and the umbrella, and _umblera keeps its old value.
		if(isActionLock("jump")) {
			return;
		}
		// 地面でジャンプ入力時地面反応
		if(_inputButtonsDown[1] == true && controller.collisions.below == true) {
			{
				// The jump needs a fresh press while standing, sets the launch speed directly and
				// marks the player airborne at once.
				velocity.y = jumpVelocity;
				_isGround = false;
				_sound.PlaySe("jump");
				// A jump with no horizontal input clears momentum, except on ice burn when not
				// standing on a bat, where sliding momentum is kept.
				if(_inputAxis[0] == 0) {
					if(!_director.isIceBurn() || controller.isOnBat()) {
						velocity.x = 0;
						_JumpVector = 0;
					}
				}
			}
		}

		// 空中でジャンプを長押し時傘を出す
		if(_inputButtons[1] == true && controller.collisions.below == false && velocity.y < 0 && isActionLock("umblera") == false) {
			// The umbrella opens only while Jump is held, the player is airborne and falling, and
			// no action animation plays; any other case closes it.
			if(isActionAnimationEnable() == false) {
				_umblera = true;
			}
		}
		else {
			_umblera = false;
		}
	}
	/// <summary>
	/// 攻撃場動作　
	/// </summary>
	/// <param name="z_input"></param>
	private void attackAction(Vector2 z_input) {
		// Attack, charge and release. A fresh press starts a bite or an attack that spawns a seed.
		// Holding keeps charging the servant. Releasing, moving 0.5 units or drifting off the
		// spawn height ends the charge through SummonServant2.
		if(isActionLock("attack")) {
			return;
		}

		if(_attackMotionTimer > 0) {
			// The motion window counts down and is clamped at 0, which then allows a new attack
			// press.
			_attackMotionTimer -= Time.fixedDeltaTime;
			if(_attackMotionTimer <= 0) {
				_attackMotionTimer = 0;
			}
		}
		// The attack state goes back to neutral once nothing is charging and no action animation
		// plays.
		if(_state.isState(PlayerState.PlayerST.ST_ATTACK) == true && _chargeTime == 0 && isActionAnimationEnable() == false) {
			_state.setState(PlayerState.PlayerST.ST_NUTRAL);
		}

		suckTargetLightInput();

		// 召喚蝙蝠の攻撃チャージ処理
		if(_activeSarvant) {
			// The servant's charge advances on every step it exists, and the reference is dropped
			// once the servant reports that it is destroyed.
			BatServant bat = _activeSarvant.GetComponent<BatServant>();
			bat.ChargeEnable(Time.fixedDeltaTime);
			if(bat.isDestroy()) {
				_activeSarvant = null;
			}
		}

		// 攻撃ボタンを押した？
		if(_inputButtonsDown[0] == true &&
		   _state.isState(PlayerState.PlayerST.ST_ATTACK) == false &&
		   _state.isState(PlayerState.PlayerST.ST_SUCK) == false &&
		   _state.isState(PlayerState.PlayerST.ST_DEAD) == false &&
		   _state.isState(PlayerState.PlayerST.ST_GBAT) == false) {
			// A new press first clears any charge, but only when no attack, bite, death or bat
			// form is active.
			_chargeTime = 0.0f;
			// アニメーション中でない
			if(isActionAnimationEnable(false) == false || _attackMotionTimer <= 0.0f) {
				// 前回の蝙蝠をリセット
				if(_activeSarvant) {
					// A restart is allowed when no basic attack clip plays or the 0.4 s window is
					// over. Any previous servant is reset to zero charge and dropped.
					_activeSarvant.GetComponent<BatServant>().ChargeEnable(0.0f);
				}
				_activeSarvant = null;
				_topAttack = false;
				// ステートを攻撃状態に
				bool sucker = false;
				// A bite needs a target in front, down held, at least one bite left, no "suck"
				// lock, and the enemy accepting suckAction(4.0f).
				if(_targetEnemy && z_input.y < 0 && _suckCount > 0) {
					if(!isActionLock("suck")) {
						EnemyActionE01 ene = _targetEnemy.GetComponent<EnemyActionE01>();
						if(ene) {
							if(ene.suckAction(4.0f) == true) {
								_biteEnemy = _targetEnemy;
								_state.setState(PlayerState.PlayerST.ST_SUCK);
								_suckSeq = 0;
								animeSet("attack3");
								sucker = true;
							}
						}
					}
				}
				if(sucker == false) {
					// Up with no horizontal input gives the upward attack; anything else gives the
					// side attack.
					if(z_input.y > 0 && z_input.x == 0) {
						_topAttack = true;
						_is_V_Summon = true;
						animeSet("attack2");
					}
					else {
						_is_V_Summon = false;
						animeSet("attack1");
					}
					// アタック状態に移行
					_state.setState(PlayerState.PlayerST.ST_ATTACK);
					_sound.PlaySe("slash");

					// 蝙蝠生成までの間が気になるので生成を攻撃ボタン押下時に
					SummonServant();


					// Seeding the charge with one step makes the held branch treat the attack as
					// charging and makes isCharge true at once.
					_chargeTime = Time.fixedDeltaTime;
					_attackState = 1;
					// The attack may end by itself after 0.2 s, the clip switch window lasts 0.4
					// s, and the position and step count are captured for the cancel checks.
					_attackTime = 0.2f;
					_attackMotionTimer = 0.4f;
					_attackPosision = this.transform.position;
					_ChargeCounter = 0;
				}
				// Any attack or bite press closes the umbrella and blocks the locomotion animation
				// switch for this step.
				_umblera = false;
				// 攻撃アニメーション再生中はアニメーション切り替えを行わない
				_animeBreak = true;
			}
		}
		else if(_inputButtons[0] == true && _state.isState(PlayerState.PlayerST.ST_ATTACK) == true && isActionLock("charge") == false) {
			// The charge pose starts once the attack has charged for 0.17 s with a servant
			// present. At 0.02 s steps that is the 8th step after the press, at about 0.18 s.
			if(_attackState == 1 && _activeSarvant && _chargeTime >= 0.17f) {
				_attackState = 2;
				if(_topAttack) {
					animeSet("tame2");
				}
				else {
					animeSet("tame1");
				}
			}
			// While charging, the servant gets an extra charge tick on top of the one above, and
			// the umbrella stays closed.
			if(_chargeTime > 0.0f) {
				if(_activeSarvant) {
					_activeSarvant.GetComponent<BatServant>().ChargeEnable(Time.fixedDeltaTime);
				}
				// チャージの計算
				_chargeTime += Time.fixedDeltaTime;
				_umblera = false;
			}
			// Once the 0.2 s window ends, an attack with no servant returns to neutral. A charge
			// pose whose servant is gone goes back to wait and clears the charge.
			if(_attackTime <= 0.0f) {
				// アニメーション終了
				if(isActionAnimationEnable() == false &&
					_attackState == 1 &&
					_activeSarvant == null) {
					_state.setState(PlayerState.PlayerST.ST_NUTRAL);
					_attackState = 0;
				}
				if(_attackState == 2 && _activeSarvant == null) {
					animeSet("wait");
					_state.setState(PlayerState.PlayerST.ST_NUTRAL);
					_attackState = 0;
					_chargeTime = 0;
				}
			}
		}
		else {
			// On release, a neutral player still showing a charge pose is put back to wait.
			if(_state.isState(PlayerState.PlayerST.ST_NUTRAL)) {
				if(_animater.GetCurrentAnimatorStateInfo(0).IsName("tame1") ||
					_animater.GetCurrentAnimatorStateInfo(0).IsName("tame2")) {
					animeSet("wait");
				}

			}
			if(_attackState == 2 && _activeSarvant == null) {
				animeSet("wait");
				_state.setState(PlayerState.PlayerST.ST_NUTRAL);
			}
			_attackState = 0;



			// Any running charge is released to the servant before the charge state is cleared.
			if(_chargeTime > 0) {
				SummonServant2();
			}

			_chargeTime = 0.0f;
			if(_activeSarvant) {
				_activeSarvant.GetComponent<BatServant>().ChargeEnable(0.0f);
			}
			_activeSarvant = null;
			if(_state.isState(PlayerState.PlayerST.ST_ATTACK)) {

				// The attack ends on release once the basic clip has finished or the motion window
				// is over.
				if(isActionAnimationEnable(false) == false || _attackMotionTimer <= 0.0f) {
					_attackMotionTimer = 0;
					animeSet("wait");
					_state.setState(PlayerState.PlayerST.ST_NUTRAL);
				}
			}

		}

		// リアルタイムで蝙蝠生成高度確認し再生成を行うようにする

		// リアルタイム高さ感知
		float NowHeight = this.transform.position.y + 1.0f;
		// Current spawn height is player y + 1, plus 2 for an upward attack. This matches the y +
		// 1 and y + 3 offsets used in SummonServant.
		if(_is_V_Summon) {
			NowHeight += 2;
		}
		// Example: a side attack spawned at y 2 stores 3. If the player is now at 2.6, NowHeight
		// is 3.6 and the difference 0.6 releases the charge.
		float Difference = Mathf.Abs(_SummonHight - NowHeight);
		// 地面にいるか確認
		if(controller.collisions.below == false || Difference >= 0.5f) {
			// 現在と生成時の高さを確認
			if(_ChargeCounter > 10 || Difference >= 0.5f) {
				// Airborne for more than 10 steps, or a height drift of 0.5 or more, releases the
				// charge.
				if(_chargeTime > 0) {
					SummonServant2();
				}
				_chargeTime = 0.0f;
			}
		}
		_ChargeCounter++;

		// 位置計測最後に配置
		float first = Vector3.Distance(this.transform.position, _attackPosision);
		// Moving 0.5 units from the press position, in any direction, also releases the charge.
		if(_chargeTime > 0 && first >= 0.5f) {
			SummonServant2();
			_chargeTime = 0.0f;
		}
	}
	/// <summary>
	/// チャージ中判定
	/// </summary>
	/// <returns></returns>
	public bool isCharge() {
		// True from the attack press until the charge is released or cleared.
		if(_chargeTime > 0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// ステート管理クラス参照
	/// </summary>
	/// <returns></returns>
	public PlayerState getState() {
		return _state;
	}

	/// <summary>
	/// カギ所持による変数操作
	/// </summary>
	public void GetRoomKey() {
		// The key count only goes from 0 to 1; further pickups change nothing.
		if(_roomKey == 0) {
			_roomKey = 1;
		}
	}
	/// <summary>
	/// カギ取得によるステート操作
	/// </summary>
	public void OpenDoor() {
		// Entering stage clear stops normal movement, because FixedUpdate returns early in that
		// state.
		_state.setState(PlayerState.PlayerST.ST_STAGE_CLEAR);
	}

	public void stateReset() {
		_state.setState(PlayerState.PlayerST.ST_SHADOW);
	}
	/// <summary>
	/// カギ所持判定変数
	/// </summary>
	/// <returns></returns>
	public bool isPossessionKey() {
		// True once GetRoomKey has run.
		if(_roomKey != 0) {
			return true;
		}
		else {
			return false;
		}
	}
	/// <summary>
	/// 死亡確認
	/// </summary>
	/// <returns></returns>
	public bool isDeath() {
		if(_state.isState(PlayerState.PlayerST.ST_DEAD)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// ゲームディレクターを取得
	/// </summary>
	private void getDirector() {
		// Looks up the object named "Director"; if it is absent, _director stays null.
		GameObject o = GameObject.Find("Director");
		if(o) {
			_director = o.GetComponent<GameDirector>();
		}
	}
	private void OnTriggerEnter2D(Collider2D collision) {
	}
	/// <summary>
	/// Hit entry point. It is ignored while the invincible flag is set, during bite or mist, and
	/// while the invincibility timer runs, and it reacts only to objects tagged "Enemy".
	/// </summary>
	public void OnHitProc(Collider2D collision) {
		if(_invinsible == true) {
			return;
		}

		if(_state.isState(PlayerState.PlayerST.ST_SUCK)) {
			return;
		}
		if(_state.isState(PlayerState.PlayerST.ST_MIST)) {
			return;
		}
		if(_invincible > 0) {
			return;
		}

		if(collision.gameObject.tag == "Enemy") {
			EnemyActionE01 ene = collision.gameObject.GetComponent<EnemyActionE01>();
			if(ene) {
				// 無敵化判定
				if(ene._unTouchable == true) {
					return;
				}
				// ダメージ判定
				if(ene.isPlayerDamageValid()) {
					if(ene._enName == "Dog") {
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0018");
					}
					Debug.Log("enemy state = " + ene.GetEnemyState());
					deadProc();
				}
			}
			else {
				// シールド飛び道具判定
				BulletShield bullet = collision.gameObject.GetComponent<BulletShield>();
				// Other enemy-tagged objects kill at once, except a shield bullet whose _PlayerHit
				// is false.
				if(bullet) {
					// プレイヤーを吸わない場合
					if(bullet._PlayerHit == false) {
						return;
					}
				}
				// それ以外の攻撃は即死で
				deadProc();
			}
		}
	}
	private bool deadProc() {
		// Death starts only while the director is in GAME_PROC and returns whether it started. A
		// frozen animator is restarted at its saved speed, and the sprite offset left by shake or
		// bob is cleared.
		if(_director.isState(GameDirector.GAME_ST.GAME_PROC)) {
			// スタン状態なのでアニメーションを通常化
			if(_state.isState(PlayerState.PlayerST.ST_STUN)) {
				_animater.speed = _stunStartAnimeTime;
			}

			Vector3 basePos = _targetSpriteObj.transform.localPosition;
			basePos.x = 0.0f;
			basePos.y = 0.0f;
			_targetSpriteObj.transform.localPosition = basePos;


			// Switching the director to dead-wait is what makes DeadMotion take over from the next
			// step.
			_director.setState(GameDirector.GAME_ST.GAME_DEAD_IN_WAIT);
			_state.setState(PlayerState.PlayerST.ST_DEAD);
			_deadTimer = 0.0f;
			_deadSeq = 0;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Death entry point from outside, with the same exemptions as OnHitProc plus an already-dead
	/// check.
	/// </summary>
	public void OuterDead() {
		if(_invinsible == true) {
			return;
		}

		if(_state.isState(PlayerState.PlayerST.ST_SUCK)) {
			return;
		}
		if(_state.isState(PlayerState.PlayerST.ST_MIST)) {
			return;
		}
		if(_state.isState(PlayerState.PlayerST.ST_DEAD)) {
			return;
		}
		if(_invincible > 0) {
			return;
		}

		deadProc();

	}
	private bool DeadMotion() {
		if(_director.isState(GameDirector.GAME_ST.GAME_DEAD_IN_WAIT)) {
			// First step of the death sequence: stop music, play the death clip, hop upward at 0.2
			// × |gravity| (10 with the defaults) and output the replay data.
			if(_deadSeq == 0) {
				_sound.StopBgm();
				_animater.Play("dead");
				velocity.y = Mathf.Abs(gravity) * 0.2f;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0028");
				fixeInputRecorderOutput();
				_deadSeq++;

			}

			// The light shrinks on every dead step, reaching zero after 1 s from full range.
			CharLightFadeOff();
			_deadTimer += Time.fixedDeltaTime;
			// At 0.2 s a bat effect flies out behind the facing direction, and the player is
			// frozen and made invisible from then on.
			if(_deadSeq == 1 && _deadTimer >= 0.2f) {
				Vector3 pos = transform.position;
				GameObject eff = Instantiate(_batEffect) as GameObject;
				eff.GetComponent<BatEffectController>().OutPlay(pos.x + (_direction * -0.3f), pos.y, _direction);
				eff.GetComponent<BatEffectController>()._parent = this;
				_deadSeq = 2;

			}
			if(_deadSeq >= 2) {
				velocity.x = 0.0f;
				velocity.y = 0.0f;
				SetAlpha(0);
			}
			else {
				// Before hiding, horizontal speed halves each step and gravity still applies,
				// moving the body directly without the normal movement code.
				velocity.x *= 0.5f;
				velocity.y += gravity * Time.fixedDeltaTime;
				controller.Move(velocity * Time.fixedDeltaTime);
			}

			ChaicerLight();
			// デッドから２秒立ったら
			if(_deadTimer >= 2.0f) {
				if(_director.isTutorial() == false) {
					_director.setState(GameDirector.GAME_ST.GAME_DEAD);
				}
				else {
					_director.setState(GameDirector.GAME_ST.GAME_TUTL_RESTART);
				}
			}
			return true;
		}
		return false;

	}
	public void TutrialRestart() {
		// Clears horizontal momentum and the stored axis, so a tutorial restart does not carry
		// over movement.
		_JumpVector = 0;
		_key = 0;
		velocity.x = 0;
		velocityXSmoothing = 0;
		_inputAxis[0] = 0;

	}

	/// <summary>
	/// プレイヤー周囲敵感知
	/// </summary>
	private bool isFindEnemy() {
		// Looks up to 2 units ahead in the facing direction through the controller. The hit
		// becomes the bite target only if its enemy component accepts the current facing.
		_targetEnemy = null;
		_targetEnemyRange = 0;
		// 以下マジックナンバー 射程の割にocCollisionsに体をぶつければ解消できそう
		float findRange = 2.0f;
		GameObject hit = controller.isFrontEnemy(_direction, findRange, ref _targetEnemyRange);
		if(hit) {
			EnemyActionE01 ene = hit.GetComponent<EnemyActionE01>();
			if(ene) {
				if(ene.isEnableSuckTarget(_direction)) {
					_targetEnemy = hit;
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 吸血行動
	/// </summary>
	private bool suckAction() {
		if(_state.isState(PlayerState.PlayerST.ST_SUCK)) {
			BloodLight(true);
			// Bite sequence: leap to the enemy, wait one step, wait for the leap to land, drain
			// for 1 s, leap back, release the enemy. True keeps normal processing off during it.
			switch(_suckSeq) {
				// 移行処理コントローラーで飛び跳ねる
				case 0: {
						// The leap lands _targetEnemyRange units ahead; one bite is used up and
						// the director's BiterOff is called.
						_suckCount--;
						_suckStartPos = this.transform.position;
						_suckTargetPos = this.transform.position;
						_suckTargetPos.x += _direction * _targetEnemyRange;
						Sequence seq = DOTween.Sequence();
						_dotAnimeFin = false;
						// DOLocalJump arcs 1.5 units high in one hop over 0.3 s, and the appended
						// callback flags its end.
						seq.Append(transform.DOLocalJump(_suckTargetPos, 1.5f, 1, 0.3f));
						seq.AppendCallback(() => CallBackDotAnimeFinish());
						_suckTimer = 0;

						_suckSeq = 1;
						_director.BiterOff();
						if(_director.isTutorial() == false) {
							// Achievements are skipped in the tutorial.
							SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)(AchievementManager.WATCH_TRIGER.KILL_BITE));
							SingletonMonoBehaviour<AchievementManager>.Instance.BiteEnemyName(_biteEnemy.GetComponent<EnemyActionE01>()._enName);
						}
						_sound.PlaySe("bite");
					}
					break;
				// 移行初期化
				case 1:
					_suckSeq = 2;
					break;
				// 吸血アニメーションまで待機
				case 2:
					// The blood effect is set 1 unit above the enemy, and the drain animation
					// starts once the leap has landed.
					if(_dotAnimeFin == true) {
						Vector3 eneVect = _biteEnemy.transform.position;
						_BloodEffect.BloodSet(eneVect.x, eneVect.y + 1.0f, 12.6f, 13.0f);
						animeSet("suck");
						_suckTimer = 0;
						_suckSeq = 3;

					}
					break;
				case 3:
					_suckTimer += Time.fixedDeltaTime;
					// 吸血アニメーション終了まで待機
					if(_suckTimer > 1.0f) {
						// 上に飛んで戻る
						_bloodCount++;
						// Each bite gives one blood, capped at 5.
						if(_bloodCount > 5) {
							_bloodCount = 5;
						}
						animeSet("jump");
						Sequence seq = DOTween.Sequence();
						_dotAnimeFin = false;
						// The return leap goes back to the start point with the same arc and
						// duration.
						seq.Append(transform.DOLocalJump(_suckStartPos, 1.5f, 1, 0.3f));
						seq.AppendCallback(() => CallBackDotAnimeFinish());
						_suckSeq = 4;

					}
					break;
				case 4:
					BloodLight(false);
					// ジャンプアニメーション終了まで待機
					if(_dotAnimeFin == true) {
						// The enemy is released and the state returns to neutral. Returning false
						// lets the rest of FixedUpdate run in the same step.
						_biteEnemy.GetComponent<EnemyActionE01>().SuckFreezeRelese();
						_sound.PlaySe("landing");

						animeSet("wait");
						_suckTimer = 0;
						_suckSeq = 0;
						_state.setState(PlayerState.PlayerST.ST_NUTRAL);
						// 吸血完了
						return false;

					}
					break;
				default:
					break;
			}
			ChaicerLight();
			return true;
		}
		return false;
	}

	//DoTween用ペンディング変数
	void CallBackDotAnimeFinish() {
		// Invoked at the end of each bite tween sequence.
		_dotAnimeFin = true;
	}
	/// <summary>
	/// 吸血ターゲットライト入力
	/// </summary>
	/// 
	private void suckTargetLightInput() {
		// Reads the vertical axis from InputEX directly, not from _inputAxis.
		BloodLight(false);
		// 吸血攻撃確認ライト
		if(isActionAnimationEnable(true) == false) {
			if(_targetEnemy) {
				if(InputEX.GetAxisRaw("Vertical") < 0) {
					BloodLight(true);
				}
			}
		}
	}

	/// <summary>
	/// ライト処理  Test
	/// </summary>
	/// <param name="z_on"></param>
	private void BloodLight(bool z_on) {
	}
	/// <summary>
	/// コウモリ変身
	/// </summary>
	/// <returns></returns>
	private bool TransFormOldBat() {
		// Bat form: a 0.3 s change-in, then free flight for _transFormRemitTime (set to 5 s), then
		// a 0.3 s change-out that restores the hit box and clears momentum.
		if(_state.isState(PlayerState.PlayerST.ST_GBAT)) {
			switch(_transformSeq) {
				case 0:
					_transformTime = 0;
					if(!_director.isTutorial()) {
						SingletonMonoBehaviour<AchievementManager>.Instance.SpecialUse();
						SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)(AchievementManager.WATCH_TRIGER.USE_BAT));
					}
					// The smaller hit box is set on entry and is not overridden in flight, because
					// this handler returns before JumpHitCollision runs.
					_hitBox.SetHitBoxSize(_transHitSize);
					animeSet("change_in");
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0020");
					_transformSeq++;
					break;
				case 1:
					_transformTime += Time.fixedDeltaTime;
					if(_transformTime > 0.3f) {
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0041");
						_transformTime = 0; animeSet("bat");
						_transformSeq = 10;
						transVelocityXSmoothing = 0;
						transVelocityYSmoothing = 0;
						velocity.x = 0;
						velocity.y = 0;
						// The flight time is set here, overwriting any earlier value of the public
						// field.
						_transFormRemitTime = 5;
					}
					break;
				case 10:
					// 入力情報
					Vector2 dir = new Vector2(_inputAxis[0], _inputAxis[1]);
					// 向き修正
					if(dir.x < 0) {
						// Facing follows horizontal input and keeps the last value when there is
						// none.
						_direction = -1;
					}
					else if(dir.x > 0) {
						_direction = 1;
					}
					Vector3 sca = transform.localScale;
					sca.x = Mathf.Abs(sca.x);
					if(_direction < 0) {
						sca.x = -sca.x;

					}
					transform.localScale = sca;

					// Flight targets twice moveSpeed on both axes with a 0.2 s ease, and gravity
					// does not apply.
					float targetX = dir.x * moveSpeed * 2;
					float targetY = dir.y * moveSpeed * 2;
					//移動計算
					velocity.x = Mathf.SmoothDamp(velocity.x, targetX, ref transVelocityXSmoothing, 0.2f);
					velocity.y = Mathf.SmoothDamp(velocity.y, targetY, ref transVelocityYSmoothing, 0.2f);

					controller.Move(velocity * Time.fixedDeltaTime);
					_transformTime += Time.fixedDeltaTime;

					// Wraps the bob phase into one 0.3 s cycle: at 0.75 s the phase 2.5 wraps to
					// 0.5, giving sin(π/2) × 0.4 = 0.4 units of bob.
					float phase = _transformTime / 0.3f;
					for(; phase > 1.0f; phase--) {

					}

					float par = Mathf.Sin(phase * Mathf.PI) * 0.4f;
					// When flight time runs out, the bob is zeroed and change-out begins.
					if(_transformTime > _transFormRemitTime) {
						par = 0;
						_transformTime = 0;
						animeSet("change_out");
						_transformSeq = 20;
					}
					Vector3 targetSpos = _targetSpriteObj.transform.localPosition;
					targetSpos.y = par;
					_targetSpriteObj.transform.localPosition = targetSpos;


					break;
				//コウモリ変身 変身終了
				case 20:
					_transformTime += Time.fixedDeltaTime;
					// The exit clears momentum and input intent, so the player does not slide
					// after turning back.
					if(_transformTime > 0.3f) {
						velocity.x = 0;
						velocity.y = 0;
						_key = 0;
						velocityXSmoothing = 0;
						_JumpVector = 0;
						_hitBox.SetHitBoxSize(_normalHitSize);
						_transformTime = 0;
						animeSet("wait");
						_transformSeq = 0;
						_state.setState(PlayerState.PlayerST.ST_NUTRAL);
					}
					break;


				default:
					break;
			}
			ChaicerLight();

			return true;
		}
		return false;
	}

	/// <summary>
	/// 霧変身
	/// </summary>
	/// <returns></returns>
	private bool TransFormMist() {
		// Mist form: a 0.3 s change-in, then 1.4 s in place with a horizontal sprite shake, then a
		// 0.3 s change-out. In this state hits, OuterDead and sunlight are ignored.
		if(_state.isState(PlayerState.PlayerST.ST_MIST)) {
			switch(_transformSeq) {
				case 0:
					_transformTime = 0;
					if(!_director.isTutorial()) {
						SingletonMonoBehaviour<AchievementManager>.Instance.SpecialUse();
						SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)(AchievementManager.WATCH_TRIGER.USE_MIST));
					}
					animeSet("change_in");
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0020");
					_transformSeq++;
					break;
				case 1:
					_transformTime += Time.fixedDeltaTime;
					if(_transformTime > 0.3f) {
						_transformTime = 0;
						animeSet("gas");
						_transformSeq = 10;
						transVelocityXSmoothing = 0;
						transVelocityYSmoothing = 0;
						velocity.x = 0;
						velocity.y = 0;
						_transFormRemitTime = 1.4f;
					}
					break;
				case 10:
					_transformTime += Time.fixedDeltaTime;
					// A 0.5 s cycle with 0.2 units of sideways offset, wrapped in the same way as
					// the bat bob.
					float phase = _transformTime / 0.5f;
					for(; phase > 1.0f; phase--) {
					}

					float per = Mathf.Sin(phase * Mathf.PI) * 0.2f;
					if(_transformTime > _transFormRemitTime) {
						per = 0;
						_transformTime = 0;
						animeSet("change_out");
						_transformSeq = 20;
					}
					Vector3 targetSpos = _targetSpriteObj.transform.localPosition;
					targetSpos.x = per;
					_targetSpriteObj.transform.localPosition = targetSpos;
					break;
				//霧変身 変身終了
				case 20:
					_transformTime += Time.fixedDeltaTime;
					// The exit clears momentum but leaves the hit box, which mist does not change.
					if(_transformTime > 0.3f) {


						velocity.x = 0;
						velocity.y = 0;
						_key = 0;
						velocityXSmoothing = 0;
						_JumpVector = 0;
						_transformTime = 0;
						animeSet("wait");
						_transformSeq = 0;
						_state.setState(PlayerState.PlayerST.ST_NUTRAL);
					}
					break;


				default:
					break;
			}
			ChaicerLight();

			return true;
		}
		return false;
	}
	/// <summary>
	/// ザシャ武器特別攻撃
	/// </summary>
	private bool SummonZasha() {
		// Partner summon: play the shot clip, spawn the shot on the next step, then return to
		// neutral when the clip is over.
		if(_state.isState(PlayerState.PlayerST.ST_SUMMON_WOLF)) {
			switch(_transformSeq) {
				case 0:
					{
						_transformTime = 0;
						if(!_director.isTutorial()) {
							SingletonMonoBehaviour<AchievementManager>.Instance.SpecialUse();
							SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)(AchievementManager.WATCH_TRIGER.USE_WUPLU));
						}
						animeSet("sp_shot");
						_transformSeq++;
					}
					break;
				case 1:
					{
						// 前方に召喚 生成用パラメータ
						Vector3 myPos = transform.position;
						// The shot spawns 1.5 units ahead and takes the current attack id, which
						// is then advanced so each shot gets its own id.
						float x = myPos.x + _direction * 1.5f;
						float y = myPos.y;
						float z = myPos.z;

						GameObject w;

						w = Instantiate(_SpecialSarvantH) as GameObject;
						w.transform.position = new Vector3(x, y, z);
						w.GetComponent<SPShot>().setDirection(_direction, 0);
						w.GetComponent<SPShot>()._parent = this;
						w.GetComponent<SPShot>().SetUQID(GetAttackID());
						incAttackID();

						_transformSeq++;
					}
					break;
				case 2:
					{
						// The _animeTime check makes sure the clip had time to start before its
						// absence is read as finished.
						if(_animater.GetCurrentAnimatorStateInfo(0).IsName("sp_shot") == false && _animeTime > 0.1f) {
							_state.setState(PlayerState.PlayerST.ST_NUTRAL);
							_transformSeq = 0;
							velocity.x = 0;
							velocity.y = 0;
							// Invincibility is cut from the 2 s set at the start down to a single
							// step.
							_invincible = Time.fixedDeltaTime;
						}
					}
					break;


				default:
					break;
			}
			ChaicerLight();

			return true;
		}
		return false;
	}
	/// <summary>
	/// 光源移動
	/// </summary>
	private void ChaicerLight() {
		// Puts the light 1 unit above the player at z -1.
		Vector3 plPos = transform.position;
		Vector3 tpos = _charLight.transform.position;
		tpos = plPos;
		tpos.z = -1;
		tpos.y += 1;
		_charLight.transform.position = tpos;
	}

	/// <summary>
	/// 血量取得
	/// </summary>
	/// <returns></returns>
	public int getBloodCount() {
		return _bloodCount;
	}

	public void setBloodCount(int z_in) {
		_bloodCount = z_in;
	}
	/// <summary>
	/// 方向設定
	/// </summary>
	/// <param name="z_dir"></param>
	public virtual void directionUpDate(int z_dir) {
		// Sets the facing from outside and mirrors the sprite at once.
		_direction = z_dir;
		Vector3 sca = transform.localScale;
		sca.x = Mathf.Abs(sca.x);
		if(_direction < 0) {
			sca.x = -sca.x;

		}
		transform.localScale = sca;
	}
	/// <summary>
	/// プレイヤーアタック方向
	/// </summary>
	/// <returns></returns>
	public int GetDirection() {
		return _direction;
	}
	/// <summary>
	/// 対シールド反射スタン
	/// </summary>
	/// <param name="z_time"></param>
	public void GroundStunTriger(float z_time) {
		// A stun applies only while standing, not on a bat, and in neutral or attack. It freezes
		// the animator, releases any charge and shakes the sprite for z_time seconds.
		if(controller.collisions.below == true) {
			if(controller.isOnBat() == false) {

				if(_state.isState(PlayerState.PlayerST.ST_NUTRAL) || _state.isState(PlayerState.PlayerST.ST_ATTACK)) {
					// 通常アニメと判断し初期化をわかりやすくする
					if(_animater.speed > 0) {
						// The speed is saved only when it is above zero, so a stun taken while
						// already frozen keeps the earlier speed.
						_stunStartAnimeTime = _animater.speed;
					}

					_animater.speed = 0;
					// スタン後に戻るステートを記録
					_stunStateResarve = _state.getState();
					// Shake shrink per step is 0.3 × z_time × step. With z_time 1 at 0.02 s that
					// is 0.006, reaching 0 after the 50 steps of the stun.
					_stunTime = z_time;
					_stunShakeRange = 0.3f;
					_stunShakeRangeGain = _stunShakeRange * (_stunTime * Time.fixedDeltaTime);
					_stunShakeDire = 1;
					// Any running charge goes to the servant before the stun.
					SummonServant2();
					_chargeTime = 0;
					// スタン状態に移行
					_state.setState(PlayerState.PlayerST.ST_STUN);
				}
			}
		}
	}
	/// <summary>
	/// スタン時処理
	/// </summary>
	private bool StunProc() {

		if(_state.isState(PlayerState.PlayerST.ST_STUN)) {
			Vector3 basePos = _targetSpriteObj.transform.localPosition;

			// On the last stun step the offset is cleared, the animator speed restored and the
			// saved state resumed. Returning false lets normal processing run in that same step.
			_stunTime -= Time.fixedDeltaTime;
			if(_stunTime <= 0) {
				// スタン終了

				basePos.x = 0;
				_targetSpriteObj.transform.localPosition = basePos;
				if(_stunStartAnimeTime > 0) {
					_animater.speed = _stunStartAnimeTime;
				}
				_state.setState(_stunStateResarve);
			}
			else {
				// スタン中の描画処理
				basePos.x = _stunShakeRange * _stunShakeDire;

				_targetSpriteObj.transform.localPosition = basePos;
				// The shake flips sides every step while shrinking.
				_stunShakeRange -= _stunShakeRangeGain;
				_stunShakeDire *= -1;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 氷床歩行チェック
	/// </summary>
	/// <param name="z_target"></param>
	/// <returns></returns>
	private float IceMoveEffect(float z_target) {
		// On ice, and not standing on a bat, the horizontal target is eased instead of applied
		// directly. Off ice the eased value just tracks the input, so stepping onto ice starts
		// from the current speed.
		float target = z_target;
		if(_director.isIceBurn()) {
			if(controller.isOnBat() == false) {
				// 超技時は効果なし
				if(_isGround == false ||
					_state.isState(PlayerState.PlayerST.ST_GBAT) ||
					_state.isState(PlayerState.PlayerST.ST_MIST) ||
					(_state.isState(PlayerState.PlayerST.ST_SUMMON_WOLF))) {
					// In the air or during a special form the stored value is used unchanged, so
					// the slide keeps its ground speed.
					target = _IceInatial;
				}
				else if(_IceInatial != target) {
					if(z_target == 0) {
						// With no input the slide decays by 1.5 × step per step, at least 0.6: at
						// 0.02 s it keeps 97% each step.
						float down = 1.0f - Time.fixedDeltaTime * 1.5f;
						if(down < 0.6f) {
							down = 0.6f;
						}

						_IceInatial *= down;
					}
					else if(Mathf.Abs(_IceInatial) <= 0.1f) {
						// Near zero the target is taken at once, so starting from rest is not
						// eased.
						_IceInatial = z_target;
					}
					else if(z_target > _IceInatial) {
						// Otherwise the gap closes by step × moveSpeed × 0.8 of itself, 8% per
						// 0.02 s step with moveSpeed 5, clamped so it never overshoots.
						_IceInatial += ((z_target - _IceInatial) * Time.fixedDeltaTime) * (moveSpeed * 0.8f);
						if(_IceInatial >= z_target) {
							_IceInatial = z_target;
						}
					}
					else if(z_target < _IceInatial) {
						_IceInatial += ((z_target - _IceInatial) * Time.fixedDeltaTime) * (moveSpeed * 0.8f);
						if(_IceInatial <= z_target) {
							_IceInatial = z_target;
						}
					}
					target = _IceInatial;
				}
			}
		}
		else {
			_IceInatial = z_target;
		}
		return target;
	}
	/// <summary>
	/// 能力値取得
	/// </summary>
	/// <returns></returns>
	public static int _abilityID = 0;
	/// <summary>
	/// _abilityID is static, so the selected ability is shared by every instance and outlives this
	/// component.
	/// </summary>
	public int GetAbilityID() {
		return _abilityID;
	}
	/// <summary>
	/// 能力切り替え
	/// </summary>
	private void AbiritySelectInput() {
		// L steps back and R forward through ids 0 to 2, so L from 0 gives 2 and R from 2 gives 0;
		// L wins when both are pressed.
		if(_inputButtonsDown[3]) {
			_abilityID += 2;
			_abilityID %= 3;
			Debug.Log("AbirityID = " + _abilityID);
		}
		else if(_inputButtonsDown[4]) {
			_abilityID += 1;
			_abilityID %= 3;
			Debug.Log("AbirityID = " + _abilityID);
		}
	}

	/// <summary>
	/// プレイヤー超能力発波処理
	/// </summary>
	private bool AbilityCheck() {
		// Starts a special when Special is pressed in neutral with no action animation. Mist costs
		// 1 blood, bat 2 and the partner summon 3. The "special" lock blocks both starting and
		// selection.
		if(isActionLock("special")) {
			return false;
		}


		AbiritySelectInput();
		if(_state.isState(PlayerState.PlayerST.ST_NUTRAL)) {
			if(isActionAnimationEnable() == false) {
				// 体力消費してのみ発射可能
				if(_inputButtonsDown[2]) {
					// The chosen id and the blood are checked in turn; a start resets the
					// transformation step so its handler begins at the first case.
					if(_abilityID == 0 && _bloodCount >= 1) {
						if(!isActionLock("sp_mist")) {
							_transformSeq = 0;
							_transformTime = 0;
							_state.setState(PlayerState.PlayerST.ST_MIST);
							_bloodCount -= 1;
						}
					}
					if(_abilityID == 1 && _bloodCount >= 2) {
						if(!isActionLock("sp_bat")) {
							_transformSeq = 0;
							_transformTime = 0;
							_state.setState(PlayerState.PlayerST.ST_GBAT);
							_bloodCount -= 2;
						}
					}
					if(_abilityID == 2 && _bloodCount >= 3) {
						if(!isActionLock("sp_zasha")) {
							_transformSeq = 0;
							_transformTime = 0;
							_state.setState(PlayerState.PlayerST.ST_SUMMON_WOLF);
							// If the partner is active it is summoned too, facing the same way.
							if(_director._player2.activeInHierarchy) {
								_director._player2.GetComponent<PlayerZasha>().SummonActive(_direction, 0);
							}
							_spShotDirection = _direction;
							_bloodCount -= 3;
							// Two seconds of invincibility cover the summon. Only this start
							// returns true, so the summon handler begins on the next step.
							_invincible = 2.0f;
							return true;
						}
					}

				}
			}
		}
		return false;
	}
	/// <summary>
	/// 霧状態確認
	/// </summary>
	/// <returns></returns>
	public bool isHide() {
		if(_state.isState(PlayerState.PlayerST.ST_MIST)) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// ポーズ時判定
	/// </summary>
	/// <returns></returns>
	protected bool isPause() {
		// On entering pause the animator speed is saved once (-1 marks none saved) and set to 0;
		// leaving pause restores it.
		if(_director.isPause() == true) {
			if(_animater) {
				if(_pauseTime < 0) {
					_pauseTime = _animater.speed;
					_animater.speed = 0;
				}
			}
			return true;
		}
		else {
			if(_animater) {
				if(_pauseTime >= 0) {
					_animater.speed = _pauseTime;
					_pauseTime = -1;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// プレイヤー個別の攻撃IDをチェック
	/// </summary>
	/// <returns>The attack I.</returns>
	public int GetAttackID() {
		return _attackID;
	}
	/// <summary>
	/// 手往都通番を更新
	/// </summary>
	public void incAttackID() {
		// Ids wrap at 10000, so 9999 is followed by 0.
		_attackID++;
		_attackID %= 10000;
	}
	/// <summary>
	/// プレイヤーの移動情報を記録
	/// </summary>
	
	private void RecordRoot() {
		// Adds a route point every 0.5 s while standing, and also at each takeoff or landing,
		// never while on a bat. Writing stops once all 512 slots are used.
		_rootTimer -= Time.fixedDeltaTime;
		if(_rootTimer <= 0 || _isBeforeGround != _isGround) {
			_rootTimer = 0.5f;
			if(controller.isOnBat() == false) {
				if(_isGround == true ||
					_isBeforeGround != _isGround) {
					Vector3 plPos = transform.position;
					if(_rootCurrent < _rootPoint.Length) {
						_rootPoint[_rootCurrent] = new Vector2(plPos.x, plPos.y);
						_rootCurrent++;
					}
				}
			}
		}
		// Standing on a bat counts as airborne for transition detection.
		if(controller.isOnBat() == true || _isGround == false) {
			_isBeforeGround = false;
		}
		else {
			_isBeforeGround = true;
		}
	}
	/// <summary>
	/// 一秒に上のIDの検索
	/// </summary>
	/// <param name="z_keyID"></param>
	/// <param name="z_pos"></param>
	/// <param name="z_range"></param>
	/// <returns></returns>
	public int RootFind(int z_keyID, Vector2 z_pos, Vector2 z_range) {
		// Returns the highest recorded index, from max(z_keyID, 0) onward, whose point lies within
		// z_range of z_pos on each axis, or -1 if none does.
		int enableMaxID = -1;
		int fixeID = z_keyID;
		if(fixeID < 0) {
			fixeID = 0;
		}
		for(int i = fixeID; i < _rootCurrent; i++) {
			float wid = Mathf.Abs(z_pos.x - _rootPoint[i].x);
			float heit = Mathf.Abs(z_pos.y - _rootPoint[i].y);
			// The check is a box, not a circle: range (1, 2) accepts points up to 1 unit away
			// horizontally and 2 vertically.
			if(wid <= z_range.x && heit <= z_range.y) {
				if(i > enableMaxID) {
					enableMaxID = i;
				}
			}
		}
		return enableMaxID;

	}
	public Vector2 GetRootPosition(int z_id) {
		return _rootPoint[z_id];
	}
	/// <summary>
	/// Index of the newest point, -1 when nothing is recorded.
	/// </summary>
	public int GetRootEnd() {
		return _rootCurrent -1;
	}


	/// <summary>
	/// ディレクター
	/// </summary>
	/// <returns></returns>
	public GameDirector GetGameDirector() {
		return _director;
	}

	/// <summary>
	/// プレイヤー鍵取得情報取得
	/// </summary>
	/// <returns></returns>
	public bool isOrbHave() {
		return _orbHave;
	}
	/// <summary>
	/// プレイヤーの鍵取得
	/// </summary>
	public void GetOrb() {
		_orbHave = true;
	}
	/// <summary>
	/// プレイヤーアクションロック
	/// </summary>
	/// <param name="z_lockName"></param>
	/// <param name="z_lock"></param>
	public void PlayerActionLock(string z_lockName,bool z_lock) {
		// Sets the lock whose name matches in _actionNameList; unknown names change nothing.
		int i = 0;
		foreach(string fp in _actionNameList) {
			if(fp == z_lockName) {
				_actionLock[i] = z_lock;
				return;
			}
			i++;

		}
	}
	/// <summary>
	/// アクションロック
	/// </summary>
	/// <param name="z_lockName"></param>
	/// <returns></returns>
	private string[] _actionNameList = new string[] {
		"attack",
		"sarbant",
		"charge",
		"jump",
		"suck",
		"umblera",
		"special",
		"sp_zasha",
		"sp_mist",
		"sp_bat"
	};
	/// <summary>
	/// Lock flags by the position of each name in _actionNameList, which fills the first 10 of the
	/// 16 slots; the backup array snapshots them for ActionLockRestore.
	/// </summary>
	private bool[] _actionLock = new bool[16];
	private bool[] _actionLockBackUp = new bool[16];
	/// <summary>
	/// Locks apply only in the tutorial; outside it every action reports unlocked.
	/// </summary>
	public bool isActionLock(string z_lockName) {
		if(_director.isTutorial()) {
			int i = 0;
			foreach(string fp in _actionNameList) {
				if(fp == z_lockName) {
					return _actionLock[i];
				}
				i++;

			}
		}
		return false;
	}
	/// <summary>
	/// プレイヤーの慣性
	/// </summary>
	public void inartialReset() {
		// Stops horizontal motion at once, including the SmoothDamp velocity that would otherwise
		// restart it.
		velocity.x = 0;
		velocityXSmoothing = 0;
	}
	public string GetActionName(int z_id) {
		return _actionNameList[z_id];
	}


	// チュートリアル用入力待機テスト
	public void SetTutrialWaitInputSubmit(bool z_on) {
		// Lets AbilityCheck run during a tutorial progress block.
		_tutrialInput = z_on;
	}
	// アクションロックバックアップ
	public void ActionLockBackUp() {
		// Copies all 16 lock flags so they can be restored after a temporary change.
		for(int i = 0; i < 16; i++) {
			_actionLockBackUp[i] = _actionLock[i];
		}
	}
	public void ActionLockRestore() {

		for(int i = 0; i < 16; i++) {
			_actionLock[i] = _actionLockBackUp[i];
		}
	}
	/// <summary>
	/// 影状態化
	/// </summary>
	public void StateRefresh() {
		// Shadow animation plus shadow state; ShadowCheck returns to neutral once the clip stops.
		animeSet("shadow");
		_state.setState(PlayerState.PlayerST.ST_SHADOW);
	}
	/// <summary>
	/// 移動制限
	/// </summary>
	private void OuterRemit() {
		// Keeps the player inside x -15.4 to 15.4 and y -4 to 24.5 after each move.
		Vector3 plPos = transform.position;
		if(plPos.x < -15.4f) {
			plPos.x = -15.4f;
		}
		if(plPos.x > 15.4f) {
			plPos.x = 15.4f;
		}
		if(plPos.y < -4.0f) {
			plPos.y = -4.0f;
		}
		if(plPos.y > 24.5f) {
			plPos.y = 24.5f;
		}

		this.transform.position = plPos;
	}
	// 可視化変更
	public void SetAlpha(float z_alp) {
		// Zero alpha also disables the renderer, and any other value enables it.
		Color col = _sprite.color;
		col.a = z_alp;
		_sprite.color = col;
		if(z_alp == 0) {
			_sprite.enabled = false;
		}
		else {
			_sprite.enabled = true;
		}
	}

	/// <summary>
	/// Hides the sprite and arms the intro, so StartEffect can run.
	/// </summary>
	public void StartSetUp() {
		_sprite.enabled = false;
		_batEffectSeq = 0;
	}
	/// <summary>
	/// Plays the intro bat effect once per StartSetUp, then starts the light fade-in and the blood
	/// refill.
	/// </summary>
	public void StartEffect() {
		if(_batEffectSeq == 0) {
			Vector3 pos = transform.position;
			GameObject eff = Instantiate(_batEffect) as GameObject;
			eff.GetComponent<BatEffectController>().InPlay(pos.x, pos.y, _direction, false);
			eff.GetComponent<BatEffectController>()._parent = this;
			_effectAnimeEnd = false;
			_batEffectSeq = 1;
			_startBloodSeq = 1;
		}
	}
	/// <summary>
	/// Marks the current bat effect as finished for BatEffectProc.
	/// </summary>
	public void GateEffectEnd() {
		_effectAnimeEnd = true;
	}
	/// <summary>
	/// コウモリ起動
	/// </summary>
	bool BatEffectProc() {
		// Returns false once the effect sequence is idle-done (100) and true in its active or
		// initial steps.
		switch(_batEffectSeq) {
			case 0:
				break;
			case 1:
				// Intro: the light grows until the effect ends, then the sprite reappears in the
				// shadow clip.
				CharLightFadeOn();
				// コウモリ起動演出終了
				if(_effectAnimeEnd) {
					_sprite.enabled = true;
					animeSet("shadow");

					_batEffectSeq = 100;
				}

				break;
			// プレイヤーを暗転しパスへ移行タイマー
			case 10:
				_bufTimer += Time.fixedDeltaTime;
				// Warp: 0.2 s after ExitStart the sprite hides and a path effect flies to the
				// stored destination.
				if(_bufTimer >= 0.2f) {

					// プレイヤーを非表示
					_sprite.enabled = false;

					Vector3 pos = transform.position;
					GameObject eff = Instantiate(_batEffect) as GameObject;
					eff.GetComponent<BatEffectController>().PathPlay(pos.x, pos.y, _bufPos.x, _bufPos.y, _direction);
					eff.GetComponent<BatEffectController>()._parent = this;
					_effectAnimeEnd = false;
					_bufTimer = 0;
					_batEffectSeq++;

				}
				break;
			case 11:
				_bufTimer += Time.fixedDeltaTime;
				if(_bufTimer >= 1.1f) {
					// From 1.1 s until the path effect ends, the partner is told to start its own
					// exit on every step.
					if(_director._player2.activeInHierarchy) {
						_director._player2.GetComponent<PlayerZasha>().ExitStart(_bufPos.x, _bufPos.y);

					}
					
				}
				// パス移動まで
				if(_effectAnimeEnd) {
					_batEffectSeq = 100;
				}
				break;
			default:
				return false;
		}

		return true;
	}
	/// <summary>
	/// True until the intro or warp reaches 100, including before StartEffect is called.
	/// </summary>
	public bool isBatEffects() {
		if(_batEffectSeq != 100) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// After a 0.5 s pause, blood rises by one every 0.2 s up to 5 on normal or 3 on easy, starting
	/// at once. Blood already at the target, or any other difficulty level whose target stays 0,
	/// ends it at once; the tutorial skips it.
	/// </summary>
	private void StartBloodEffect() {
		switch(_startBloodSeq) {
			case 0: {
					_startBloodTimer = 0;
					break;
				}
			case 1: {
					_startBloodTimer += Time.fixedDeltaTime;
					if(_startBloodTimer >= 0.5f) {
						_startBloodTimer = 0;
						_startBloodSeq = 2;
					}
					break;
				}
			case 2: {
					if(_director.isTutorial()) {
						_startBloodSeq = 100;
						break;
					}

					int stBlood = 0;
					if(GameDirector._DifficultyLevel == GameDirector.DIFF_ST.NORMAL) {
						stBlood = 5;
					}
					if(GameDirector._DifficultyLevel == GameDirector.DIFF_ST.EASY) {
						stBlood = 3;
					}
					if(_bloodCount >= stBlood) {
						_startBloodSeq = 100;
						break;
					}
					_startBloodTimer -= Time.fixedDeltaTime;

					if(_startBloodTimer <= 0) {
						_startBloodTimer = 0.2f;
						_bloodCount++;
					}
					break;
				}
		}
	}
	/// <summary>
	/// バットワープ処理
	/// </summary>
	/// <param name="z_x"></param>
	/// <param name="z_y"></param>
	public void ExitStart(float z_x, float z_y) {
		// Begins the warp to (z_x, z_y), which BatEffectProc carries out from step 10.
		animeSet("shadow2");
		_batEffectSeq = 10;
		_bufPos.x = z_x;
		_bufPos.y = z_y;
		_bufTimer = 0;
		if(_director.isTutorial()) {
			SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)(AchievementManager.WATCH_TRIGER.BAT_WARP));
		}
	}
	public int GetPlayerBodyType() {
		return _playerBodyType;
	}
	public int GetPlayerUmbleraType() {
		return _playerUmblera;
	}
	/// <summary>
	/// プレイヤー形状代入 
	/// </summary>
	/// <param name="z_body"></param>
	/// <param name="z_umblera"></param>
	public void SetPlayerForm(int z_body,int z_umblera) {
		// Stores the appearance indices and applies them to the sprite manager and the child
		// uniset component.
		_playerBodyType = z_body;
		_playerUmblera = z_umblera;
		GetComponent<PlayerTextureManager>().OverRideSprite(_playerBodyType, _playerUmblera);
		GetComponentInChildren<uniset>().UniCheck(z_body);
		Debug.Log("Player Custom type = " + _playerBodyType + " / " + _playerUmblera);
	}
	/// <summary>
	/// プレイヤー光源
	/// </summary>
	/// <param name="z_range"></param>
	private void CharLightRange(float z_range) {
		_charLightCore.range = z_range;
	}
	private void CharLightFadeOn() {
		int maxRange = 20;
		// Grows the light by 20 units per second up to 20, so full range takes 1 s. Intensity is
		// 4, with a darker colour for stage ids 32 to 39.
		float baseValue = Time.fixedDeltaTime * 1.0f * maxRange;
		float current = _charLightCore.range;
		current += baseValue;
		if(current >= maxRange) {
			current = maxRange;
		}
		_charLightCore.range = current;
		int stageID = GameDirector._stageID;
		Color col = _charLightCore.color;
		if(stageID >= 32 && stageID <= 39) {
			_charLightCore.intensity = 4;
			col.r = (31.0f/ 255.0f);
			col.g = (28.0f/ 255.0f);
			col.b = (28.0f/ 255.0f);
		}
		else {
			_charLightCore.intensity = 4;
			col.r = (125.0f/ 255.0f);
			col.g = (114.0f/ 255.0f);
			col.b = (114.0f/ 255.0f);
		}
		_charLightCore.color = col;
	}
	private void CharLightFadeOff() {
		int maxRange = 20;
		// Shrinks the light at the same rate, stopping at 0.
		float baseValue = Time.fixedDeltaTime * maxRange * 1.0f;
		float current = _charLightCore.range;
		current -= baseValue;
		if(current <= 0) {
			current = 0;
		}
		_charLightCore.range = current;
	}
	// プレイヤー時間操作
	public void SetPlayerMoveTime(float z_timescale) {
		// Holds for one step only, because FixedUpdate resets the scale to 1 after each move, so a
		// slowdown must be set again every step.
		_playerSpeedTime = z_timescale;
	}

	/// <summary>
	/// Death from sunlight, with the same state and timer exemptions as OuterDead. The fire sound
	/// plays only when deadProc actually started the death.
	/// </summary>
	public void SunLightDeath() {
		if(_state.isState(PlayerState.PlayerST.ST_SUCK)) {
			return;
		}
		if(_state.isState(PlayerState.PlayerST.ST_MIST)) {
			return;
		}
		if(_state.isState(PlayerState.PlayerST.ST_DEAD)) {
			return;
		}
		if(_invincible > 0) {
			return;
		}
		if(deadProc() == true) {
			_sound.PlaySe("fire02");
		}
	}

	/// <summary>
	/// Passes a platform's velocity to the controller.
	/// </summary>
	public void PlatFormVelocity(Vector3 z_vect) {
		controller.OverVelocity(z_vect);
	}

	/// <summary>
	/// Hit box sizes for standing, airborne and bat form. _transFormRemitTime is overwritten
	/// whenever bat or mist form starts.
	/// </summary>
	private float _normalHitSize = 1.4f;
	private float _jumpHitSize = 1.0f;
	private float _transHitSize = 0.8f;
	public float _transFormRemitTime = 5.0f;

	/// <summary>
	/// 空中での攻撃当たり判定切り替え
	/// </summary>
	private void JumpHitCollision() {

		// Runs at the end of each normal step, so the airborne or standing size replaces any other
		// size set earlier.
		if(controller.collisions.below == false) {
			_hitBox.SetHitBoxSize(_jumpHitSize);
		}
		else {
			_hitBox.SetHitBoxSize(_normalHitSize);
		}
	}

	/// <summary>
	/// When an object named FlyScoreManager exists, spawns a 5000 score at the player's position.
	/// </summary>
	private void FlyScoreTest() {
		GameObject flyManagerObj = GameObject.Find("FlyScoreManager");
		if(flyManagerObj != null) {
			Vector3 pos = this.transform.position;
			flyManagerObj.GetComponent<FlyScoreManager>().CreateFlyScore(5000, pos.x, pos.y);
		}
	}

	// ゲームバランスデバック項目
	// ジャンプ高さ
	public float jumpHeight = 4.0f;
	// 最高到達ジャンプ時間
	public float timeToJumpApex = 0.4f;
	// 慣性撃
	float accelerationTimeAirborne = 0.2f;
	// 地上時加速度
	float accelerationTimeGrounded = 0.07f;
	// ムーブスピード
	float moveSpeed = 5.0f;

	// 吸血可能回数
	public int _suckCount = 1;

	// 着地しているかどうかの判定
	bool _isGround = true;
	// 方向
	int _direction = 1;
	// ジャンプ時の移動できるかどうか
	public bool _JumpMove = true;
	// 所持血液量
	public int _bloodCount = 5;
	// stun 振動向き
	int _stunShakeDire = 1;
}
