/*
 * Moves the camera each frame in one of three modes chosen by _AutoSeq: 0 follows the player's
 * height within _bottom and _top and applies any active shake, 1 to 6 run a scripted pan from the
 * player up to the top, down to the bottom and back to the player, and 10 moves straight to a
 * given target over a given time. The scripted pan and the target move share _AutoTimer and
 * _AutoTimerBase. After the camera step, every frame moves the spotlight along x and sets its
 * angle and intensity from the current stage ID.
 */
using UnityEngine;
/**
	ゲームカメラスクリプト
*/
public class GameCamera : MonoBehaviour {
	public	float		_bottom;						// y座標地面
	public	float		_top;							// y座標マップ上限
	public	GameObject	_player;						// プレイヤーオブジェクト
	public	GameObject	_SpotMask;						// スポットライト用マスク
	public	GameObject	_spotLight;						// スポットライトオブジェクト
	/// <summary>
	/// Seconds for a pan that covers the whole span from _bottom to _top; shorter pans get a
	/// proportional share of this time.
	/// </summary>
	private float		_readyAutoMoveTimeBase = 1.15f;	// 待機中演出カメラに掛ける時間
	//--------------------------------------------------
	private int		_shakeCount;		// 画面ブレシーケンス
	private float	_shakeRange;		// 振動率
	private float	_shakeRangeGain;	// 振動抑制率
	/// <summary>
	/// Holds the horizontal offset added on the previous frame, so it can be subtracted before the
	/// next one is added and x does not drift.
	/// </summary>
	private float	_shakeOffsetX;		// 横振動で加えている現在のずれ
	//--------------------------------------------------
	private int		_AutoSeq;			// カメラ自動移動シーケンス
	private float	_AutoTimer;			// カメラ自動移動用タイマー
	private float	_AutoTimerBase;		// カメラ自動移動用タイマーベース
	private float	_readyAutoStartPosY;	// カメラ自動移動開始位置
	private float	_readyAutoTargetPosY;	// カメラ自動移動目標位置
	private Vector3	_targetPos;
	private Vector3	_startPos;
	/// <summary>
	/// 0 shakes vertically; any other value shakes horizontally.
	/// </summary>
	private int _shakeType;							// 振動方向
	/// <summary>
	/// _AutoSeq value taken when mode 10 finishes: 0 returns to following, and 1000 matches no
	/// case, so the camera holds still.
	/// </summary>
	private int _endSeq;							// 動範終了時移行シーケンス
	/**
		起動
	*/
	void Start() {
	}
	/**
		更新
	*/
	void Update() {
		// Any non-zero value, 1000 included, skips following the player.
		if (_AutoSeq == 0) {
			NormalCameraProc();
		} else {
			ReadyAutoCameraProc();
		}
		LightMove();
		LightIntensity();
	}
	/**
	通常時カメラ追尾処理
	*/
	private void NormalCameraProc() {
		Vector3 pPos = _player.transform.position;
		Vector3 cPos = transform.position;
		// 吸込の間はカメラ追尾を停止する
		if (_player.GetComponent <Player>().getState().isState(PlayerState.PlayerST.ST_SUCK)) {
			// Returning here also skips ShakeProc, so a running shake pauses while the player is
			// in this state.
			return;
		}
		// カメラ追尾
		cPos.y	= pPos.y;
		// 下限チェック
		if (cPos.y < _bottom) {
			cPos.y = _bottom;
		}
		// 上限チェック
		if (cPos.y > _top) {
			cPos.y = _top;
		}
		transform.position = cPos;
		// The shake runs after y has been reset to the player's height, so a vertical offset lasts
		// only one frame and does not add up.
		ShakeProc();
	}
	/**
	ステージ開始時、死亡時のカメラ自動移動処理
	*/
	private void ReadyAutoCameraProc() {
		Vector3 pPos = _player.transform.position;
		// The setup cases reset the timer to 0 right after this increment, so each pan leg starts
		// from zero.
		_AutoTimer += Time.deltaTime;
		switch (_AutoSeq) {
		case 1:
			// 移動自動開始...プレイヤーから上まで見せる
			ReadyAuto_SetPosition(Mathf.Clamp(pPos.y, _bottom, _top), _top);
			_AutoSeq++;
			break;
		case 2:
			if (ReadyAuto_CulcCameraProc()) {
				_AutoSeq++;	// 次ステップへ移動
			}
			break;
		case 3:
			// 移動自動開始...頂上から下まで見せる
			ReadyAuto_SetPosition(_top, _bottom);
			_AutoSeq++;
			break;
		case 4:
			if (ReadyAuto_CulcCameraProc()) {
				_AutoSeq++;	// 次ステップへ移動
			}
			break;
		case 5:
			// 移動自動開始...下からプレイヤーまで見せる
			ReadyAuto_SetPosition(_bottom, Mathf.Clamp(pPos.y, _bottom, _top));
			_AutoSeq++;
			break;
		case 6:
			if (ReadyAuto_CulcCameraProc()) {
				_AutoSeq = 0;	// 通常移動へ移行
			}
			break;
		case 10:	// 任意移動
			if (AutoCameraMoveProc()) {
				_AutoSeq = _endSeq;
			}
			break;
		}
	}
	/**
	カメラ動作確認 - 自動移動中かチェック
	@ret		true…動作中
	*/
	public bool isAutoCamera() {
		if (_AutoSeq != 0) {
			return true;
		}
		return(false);
	}
	/**
	カメラ動作確認 - 自動移動中かチェック
	@ret		true…動作中
	*/
	public bool isAutoCameraWork() {
		if (_AutoSeq == 0) {
			return false;
		}
		// 1000 is the hold after a chained move; isAutoCamera still reports it as active, but this
		// method does not.
		if (_AutoSeq == 1000) {
			return false;
		}
		return true;
	}
	/**
	開始時カメラ演出の計算処理
	@ret true 終了
	*/
	private bool ReadyAuto_CulcCameraProc() {
		bool ret = false;
		// 時間が終了するか
		if (_AutoTimer >= _AutoTimerBase) {
			ret = true;
			// Clamping makes per exactly 1 on the last frame, so the camera lands on the target.
			_AutoTimer = _AutoTimerBase;
		}
		// 移動時間がとても短い場合は瞬間移動
		if (_AutoTimerBase <= 0.01f) {
			// The base is this small when start and target are almost equal, so the camera snaps
			// to the target.
			Vector3 cPos = transform.position;
			cPos.y = _readyAutoTargetPosY;
			transform.position = cPos;
		} else {
			// 移動計算
			float per = _AutoTimer / _AutoTimerBase;
			// Y軸の移動
			float yPos = (_readyAutoTargetPosY - _readyAutoStartPosY) * per + _readyAutoStartPosY;
			Vector3 cPos = transform.position;
			cPos.y = yPos;
			transform.position = cPos;
		}
		return ret;
	}
	/**
	開始時カメラ演出のセットアップ処理
	@param	z_start		最初の位置
	@param	z_target	最終的な位置
	*/
	private void ReadyAuto_SetPosition(float z_start, float z_target) {
		// 位置設定
		_readyAutoStartPosY	= z_start;
		_readyAutoTargetPosY	= z_target;
		// 移動距離を時間に反映
		float dis		= Mathf.Abs(z_target - z_start);	// 絶対値を取得
		float mapsize	= _top - _bottom;
		// Example: with _bottom 0 and _top 20, a pan from 5 to 20 takes (15 / 20) × 1.15 = 0.8625
		// seconds.
		_AutoTimerBase = (dis / mapsize) * _readyAutoMoveTimeBase;

		_AutoTimer		= 0;
	}
	/**
	カメラ振動中処理
	*/
	private void ShakeProc() {
		Vector3 cPos = transform.position;
		if (_shakeCount > 0) {
			_shakeCount--;
			// 上下移動
			if (_shakeCount > 0) {
				if (0 == _shakeType)
				{
					// Parity alternates the direction. Example: ShakeOn(4, 0.4) gives a gain of
					// 0.1, so y moves −0.4, +0.3, −0.2 over three frames, and the fourth frame
					// ends the shake.
					if ((_shakeCount % 2) == 0)
					{
						cPos.y += _shakeRange;
					}
					else
					{
						cPos.y -= _shakeRange;
					}
				}
				else {
					// Remove last frame's offset before adding the new one, so the offset does not
					// pile up.
					cPos.x -= _shakeOffsetX;
					if ((_shakeCount % 2) == 0)
					{
						_shakeOffsetX = _shakeRange;
					}
					else
					{
						_shakeOffsetX = -_shakeRange;
					}
					cPos.x += _shakeOffsetX;
				}
				// 振幅を小さくして行く
				_shakeRange -= _shakeRangeGain;
				transform.position = cPos;
			} else {
				// On the frame the count reaches 0, any horizontal offset is removed.
				cPos.x -= _shakeOffsetX;
				_shakeOffsetX = 0;
				transform.position = cPos;
			}
		}
	}
	/**
	カメラ振動開始呼び出し
	@param		振動回数
	@param		振動範囲
	*/
	public void ShakeOn(int z_count, float z_range) {
		// 振動設定
		_shakeCount		= z_count;
		_shakeRange		= z_range;
		// Dividing the range by the count makes the amplitude shrink in equal steps toward zero
		// over the shake.
		_shakeRangeGain = _shakeRange / z_count;
		_shakeType = 0;
	}
	/**
	レディカメラの有効化
	*/
	public void ReadyAutoCameraTriger() {
		_AutoSeq = 1;
	}
	/**
	カメラ振動開始呼び出し
	@param		振動回数
	@param		振動範囲
	*/
	public void ShakeOnH(int z_count, float z_range) {
		// 振動設定
		_shakeCount		= z_count;
		_shakeRange		= z_range;
		_shakeRangeGain = _shakeRange / z_count;
		_shakeType = 1;	// 横振動
	}
	/**
		現在のカメラの位置取得
	*/
	public Vector3 GetNowCamera() {
		return(transform.position);
	}
	/**
		自動カメラ終了
	*/
	public void		AutoCameraEnd() {
		_AutoSeq = 0;
	}
	/**
	任意のカメラ制御
	@param	z_target	最終位置
	@param	z_time		かける時間
	@param	z_chain		true ... 他カメラ制御(心臓演出など)へ連鎖演出を行うか
	*/
	public void SetAutoCamera(Vector3 z_target, float z_time, bool z_chain) {
		_targetPos		= z_target;
		_startPos		= transform.position;
		_AutoTimerBase	= z_time;
		_AutoTimer		= 0;
		_AutoSeq		= 10;
		if (z_chain) {
			_endSeq = 1000;
		} else {
			_endSeq = 0;
		}
		// 時間が短い場合は瞬間移動
		if (_AutoTimerBase == 0) {
			// Only a time of exactly zero snaps here; any other time is interpolated in mode 10.
			transform.position	= z_target;
			_AutoSeq			= _endSeq;
		}
	}
	/**
	任意のカメラ移動処理
	@ret true … 終了
	*/
	private bool AutoCameraMoveProc() {
		float per = _AutoTimer / _AutoTimerBase;
		// Clamping keeps the camera from overshooting when the timer passes the base.
		if (per >= 1) { per = 1; }
		// 移動計算
		float xPos = (_targetPos.x - _startPos.x) * per + _startPos.x;
		float yPos = (_targetPos.y - _startPos.y) * per + _startPos.y;
		float zPos = (_targetPos.z - _startPos.z) * per + _startPos.z;
		transform.position = new Vector3(xPos, yPos, zPos);
		if (_AutoTimer >= _AutoTimerBase) {
			return true;
		}
		return false;
	}
	public SpotScreenControl GetSpotScreen() {
		return _SpotMask.GetComponent <SpotScreenControl>();
	}

	public void LightMove() {
		// The spotlight only tracks the player when the camera's z is −18 or lower.
		if (transform.position.z > -18) {
			return;	// 地上は普通のカメラに準拠
		}
		// Example: a player at x = 32 puts the spotlight at x = 2.
		float x		= _player.transform.position.x/16;
		Vector3 pos	= _spotLight.transform.position;
		pos.x		= x;
		_spotLight.transform.position = pos;
	}
	public void LightPowerControl(float z_angle, float z_power) {
	Light spot		= _spotLight.GetComponent <Light>();
		spot.spotAngle	= z_angle;
		spot.intensity	= z_power;
	}
	/**
	最大値の制御
	*/
	public void LightIntensity() {
		// Stages 16 to 23 get angle 95 and intensity 26, stages 32 to 39 get 95 and 18, and all
		// other stages get 91 and 20.
		int stage	= GameDirector._stageID;
		if ((16 <= stage) && (stage < 24)) {
			LightPowerControl(95, 26);
			return;
		}
		if ((32 <= stage) && (stage <= 39)) {
			LightPowerControl(95, 18);
			return;
		}
		LightPowerControl(91, 20);
		return;
	}
}
