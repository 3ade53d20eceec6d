/*
 * Shows the end-of-stage result screen and turns the remaining time, stars and lives into score.
 * WorkStart stores the clear time, score, lives, high score, stage and treasure number. Update
 * then steps through the states: set up and fade the mask, count the time down into a bonus, count
 * stars, count lives on a last stage, award a treasure or EX color, and wait for a button or a
 * timeout. _score grows as each bonus lands, and PutScoreViewWithExtend adds a life each time the
 * shown score passes the next extend threshold. The caller polls isWorking and then reads
 * returnScore and returnLife.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIresultControl : MonoBehaviour
{
	//このリザルトのハイ・スコア
	private int[]	_highScore = new int[3] {0, 0, 0};

	//リザルトUI全体のルート
	public GameObject	_parent;
	//クリア時間を表示するテキスト・ビュー
	public GameObject	_timerView;
	//クリア時間からのボーナス表示
	public GameObject	_timerBonus;
	//現在のスコアを表示するテキスト・ビュー
	public GameObject	_scoreView;
	//ニュー・レコードの表示
	public GameObject	_newRecord;
	//任意キーを入力しました　の表示
	public GameObject	_hitAnyKey;
	//ハイ・スコアを表示するテキスト・ビュー
	public GameObject[]	_hiscoreView;
	//ラスト・ステージの時のみ
	public GameObject	_lifeText;
	//残機数
	public GameObject	_life;
	//残機数からのボーナス表示
	public GameObject	_lifeBonus;
	//EXTENDポイントの項目
	public GameObject	_extendText;
	//EXTENDする点数
	public GameObject	_extendScoreView;

	[Header("Treasure's")]
	//戦利品を表示するオブジェクト
	public GameObject	_treasureView;
	//カラーの戦利品
	public GameObject	_treasureColorView;
	//カサの戦利品
	public GameObject	_umbleraColorView;
	private MaskFade.Fade	_mask;
	//アイコン用のスプライト
	public	Sprite[]	_colorIcons;
	//アイコン用のスプライト
	public	Sprite[]	_umbleraIcons;
	//EXカラーのスプライト
	public	Sprite[]	_ExColorIcons;

	[Header("Stars's")]
	public	GameObject		_StarUI;
	public TextMeshProUGUI	_StarCount;
	public TextMeshProUGUI	_StarScore;

	//状態
	private int			_state;
	//経過時間
	private float		_timer;
	//クリア時間
	private float		_clearTime;
	private int			_score;
	private int			_lifePoint;
	private int			_lifePointScore;
	//ステージ番号
	private int			_stage;
	private	int			_extendScore;


	//★UIカウント
	private int			_StarCountNum;
	//★UIカウント
	private int			_StarCountNumMax;
	//★UIカウント
	private int			_StarScoreNum;

	//表示用変数
	private float	_effectiveTime;
	private int		_effectiveScore;
	private int		_effectiveScoreNum;


	//最終ステージは何か？ 0-0以外を指定
	private int	_lastStage = 31;
	//戦利品の獲得番号　-1=なし
	private int	_TresureGet = -1;
	//獲得しているか
	private int	_treasureID;

	private float	_countUpTimer = 0;

	private GameDirector	_director;
	private int				_EXColorID;
	private float			_buttonWait;

	void Awake()
	{
		_director = GameObject.Find("Director").GetComponent<GameDirector>();
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// The mask is looked up by name on each frame until it is found; states 1 and 2 use it.
		if(_mask == null) {
			GameObject go = GameObject.Find("FadeMaskUI");
			if(go) {
				_mask = go.GetComponent<MaskFade.Fade>();
			}
		}
		_timer += Time.deltaTime;

		//フェード後、このUIが消えるまでの時間
		var waitTime = 8.0f;

		switch(_state) {
		case 1:
			_timer = 0;
			// _buttonWait starts at 8 s, and state 1000 counts it down so the screen closes on its
			// own if no button is pressed.
			_buttonWait = waitTime;
			_parent.SetActive(true);
			_hitAnyKey.SetActive(false);
			_newRecord.SetActive(false);
			_treasureView.SetActive(false);
			_treasureColorView.SetActive(false);
			_umbleraColorView.SetActive(false);

			StarUISetUp();

			// Scale 0 hides the panel until state 3 sets it to full size once the fade has begun.
			Vector3 v = _parent.transform.localScale;
			v.x = 0.0f;
			v.y = 0.0f;
			_parent.transform.localScale = v;
			_mask.SetRange(1.0f);

			_timerView.GetComponent<TextMeshProUGUI>().text = _clearTime.ToString("0.00");
			_timerBonus.GetComponent<TextMeshProUGUI>().text = "0";
			_scoreView.GetComponent<TextMeshProUGUI>().text = _score.ToString();
			_lifePointScore = _lifePoint;
			// The first extend threshold is the next one above the incoming score; for example,
			// 25000 gives 30000.
			_extendScore = GetExtendScore(_score);
			// On a last stage the life row becomes a bonus row; on other stages its bonus text is
			// hidden.
			if(isLastStage()) {
				_lifeText.GetComponent<TextMeshProUGUI>().text = "BONUS";
				_lifeBonus.GetComponent<TextMeshProUGUI>().text = "0";
			} else {
				_lifeText.GetComponent<TextMeshProUGUI>().text = "LIFE";
				_lifeBonus.SetActive(false);
			}
			_extendScoreView.GetComponent<TextMeshProUGUI>().text = _extendScore.ToString();
			_life.GetComponent<TextMeshProUGUI>().text = _lifePointScore.ToString("0");
			_state++;
			break;
		case 2:
			_mask.FadeOut(1.0f);
			_timer = 0;
			_state++;
			break;
		case 3:
			v = _parent.transform.localScale;
			v.x = 1.0f;
			v.y = 1.0f;
			_parent.transform.localScale = v;
			if(_timer > 1.0f) {

				_effectiveTime = _clearTime;
				// The bonus is 100 per whole second, with the fraction dropped: 12.7 s gives 12 ×
				// 100 = 1200.
				_effectiveScore = (int)(_clearTime * 1.0f) * 100;



				_timer = 0;
				_countUpTimer = 0;
				_state++;
			}
			break;
		case 4:
			_countUpTimer += Time.deltaTime;
			// Over one second the shown time falls to zero while the bonus rises to its full
			// value. With 12.7 s and 1200, at 0.5 s the display reads 6.35 and 600.
			_effectiveTime = _clearTime - Mathf.Clamp(_timer / 1.0f, 0.0f, 1.0f) * _clearTime;
			int temp = (int)(_effectiveScore * Mathf.Clamp(_timer / 1.0f, 0.0f, 1.0f));
			_timerView.GetComponent<TextMeshProUGUI>().text = _effectiveTime.ToString("0.00");
			_timerBonus.GetComponent<TextMeshProUGUI>().text = temp.ToString();
			// A tick sound plays at most once every 0.05 s while time remains.
			if(_countUpTimer >= 0.05f && _effectiveTime > 0.0f) {
				_countUpTimer -= 0.05f;
				UIsound.SE_CountUp();
			}
			// Only the bonus so far is passed, because the method adds _score itself; this lets an
			// extend trigger in the middle of the count.
			PutScoreViewWithExtend(temp);

			// The count waits 0.1 s past the full value so the last numbers are drawn, and then
			// the bonus is folded into _score.
			if(_timer >= 1.1f) {
				_effectiveScore += _score;
				_score = _effectiveScore;
				CheckHiScore(_effectiveScore);

				_timer = 0;
				_state++;
				// Stars count up first; state 10 then goes on to the lives bonus on the last stage.
				if(isStarBonusEnable()) {
					_countUpTimer = 0;
					_state = 10;
				}
				else if(_lifePoint > 0 && isLastStage()) {
					_lifePointScore = _lifePoint;
					_effectiveScoreNum = 0;
					_state = 20;
				}
			}
			break;
		case 5:
			_scoreView.GetComponent<TextMeshProUGUI>().text = _effectiveScore.ToString();
			if(_timer >= 0.1f) {
				_state = 100;
			}
			break;
		case 10:	//カウントアップ中ならここを繰り返す、終了ならば、ここを抜けて次ステート
			if(StarUI_ScoreProc()) {
				break;
			}
			// Until now _StarScoreNum was only displayed; adding it here makes it part of _score.
			_score += _StarScoreNum;
			_effectiveScore = _score;
			_timer = 0;
			_state = 5;
			if(_lifePoint > 0 && isLastStage()) {
				_lifePointScore = _lifePoint;
				_effectiveScoreNum = 0;
				_state = 20;
			}
			break;
		case 20:	//残機数カウントアップ
			float countUpSpeed = 1.0f;
			// The tick interval shrinks as the life count grows: 3 lives take about 3 s in all,
			// while 50 or more lives tick every 0.1 s.
			if(_lifePoint >= 50) {
				countUpSpeed = 0.1f;
			} else if(_lifePoint >= 10) {
				countUpSpeed = 0.3f;
			} else if(_lifePoint >= 5) {
				countUpSpeed = 0.5f;
			}
			if(_timer >= countUpSpeed) {
				// Only the shown count _lifePointScore drops; _lifePoint, which returnLife gives
				// back, keeps its value. Example on NORMAL with 3 lives: three ticks add 150000.
				_lifePointScore -= 1;
				_effectiveScoreNum += GetLifePointScore();
				_score += GetLifePointScore();
				_life.GetComponent<TextMeshProUGUI>().text = _lifePointScore.ToString("0");
				_lifeBonus.GetComponent<TextMeshProUGUI>().text = _effectiveScoreNum.ToString();
				_scoreView.GetComponent<TextMeshProUGUI>().text = _score.ToString();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10", 0);
				if(_lifePointScore <= 0) {
					_state = 100;
				}
				_timer = 0;
			}
			break;
		case 100:
			// A treasure screen appears only when the stage had a treasure and isTresure could
			// grant it; otherwise the EX color check runs.
			if(_TresureGet >= 0) {
				_treasureID = isTresure();
				if(_treasureID != 0) {
					_timer = 0;
					_state = 200;
					break;
				}
			}
			if(isExColorGet(_stage)) {
				_timer = 0;
				_state = 300;
				break;
			}
			_hitAnyKey.SetActive(true);
			_state = 1000;
			break;
		case 200:	//TRESURE GET!!
			if(_timer >= 0.5f) {
				TresureSet(_treasureID);
				_hitAnyKey.SetActive(true);
				_state = 1000;
			}
			break;
		case 300:	//TRESURE GET!!
			if(_timer >= 0.5f) {
				ExColorSet();
				_hitAnyKey.SetActive(true);
				_state = 1000;
			}
			break;
		case 1000:
			if(_buttonWait > 0.0f) {
				_buttonWait -= Time.deltaTime;
			}
			// Any of the listed buttons, or the 8 s wait running out, closes the screen.
			if(InputEX.GetButtonDown("Attack") || 
				InputEX.GetButtonDown("Submit") ||
				InputEX.GetButtonDown("Cancel") ||
				InputEX.GetButtonDown("Jump") ||
				InputEX.GetButtonDown("Menu") ||
				InputEX.GetButtonDown("Special") ||
				_buttonWait <= 0.0f
			) {
				_hitAnyKey.SetActive(false);
				_buttonWait = waitTime;
				_state = 0;//入力があった
			}
			break;
		default:
			break;
		}
	}

	private void PutScoreViewWithExtend(int z_putScore)
	{
		int score = _score + z_putScore;
		_scoreView.GetComponent<TextMeshProUGUI>().text = score.ToString();
		// Each time the shown score reaches the threshold, a life is added and the next threshold
		// is computed from that score.
		if(_extendScore >= 0 && score >= _extendScore) {
			//残機を追加する
			_lifePoint++;
			_extendScore = GetExtendScore(score);
			_life.GetComponent<TextMeshProUGUI>().text = _lifePoint.ToString("0");
			_extendScoreView.GetComponent<TextMeshProUGUI>().text = _extendScore.ToString();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se10", 0);
		}
	}

	private void CheckHiScore(int z_effectiveScore)
	{

		//ハイスコアを更新
		if(z_effectiveScore > _highScore[0] && !GameDirector.isAPM_enabled()) {
			_newRecord.SetActive(true);
		}
	}

	//ゲームクラスから呼ばれる
	public void WorkStart(float z_clearTime, int z_score, int z_life, int z_hSc0, int z_stage, int z_tresure)
	{
		_state = 1;
		_timer = 0;
		_clearTime = z_clearTime;
		_score = z_score;
		_lifePoint = z_life;
		_highScore[0] = z_hSc0;
		_stage = z_stage;
		_TresureGet = z_tresure;

		Vector3 v = _parent.transform.localScale;
		v.y = 0.0f;
		_parent.transform.localScale = v;
	}

	//ゲームクラスから呼ばれる
	public int returnScore()
	{
		if(_state == 0) {
			return _score;
		}
		return _score;
	}

	//ゲームクラスから呼ばれる
	public int returnLife()
	{
		return _lifePoint;
	}

	public bool isWorking()
	{
		if(_state != 0) return true;
		return false;
	}

	/// <summary>
	/// Thresholds are fixed up to 300000. Above that, the score is rounded down to a multiple of
	/// 150000 and 150000 is added: 300000 gives 450000, and 520000 gives 600000. A score equal to a
	/// threshold gets the next one, so 10000 gives 30000.
	/// </summary>
	public static int GetExtendScore(int z_num)
	{
		if(z_num < 10000) {
			return 10000;
		}
		if(z_num < 30000) {
			return 30000;
		}
		if(z_num < 60000) {
			return 60000;
		}
		if(z_num < 100000) {
			return 100000;
		}
		if(z_num < 150000) {
			return 150000;
		}
		if(z_num < 200000) {
			return 200000;
		}
		if(z_num < 300000) {
			return 300000;
		}
		z_num /= 150000;
		z_num *= 150000;
		z_num += 150000;
		return z_num;
	}

	private int isTresure()
	{
		// Even numbers are umbrellas and odd numbers are body colors, with two numbers per slot: 4
		// marks umbrella slot 3 and returns 13, while 5 marks body slot 3 and returns 3. A slot
		// already owned returns 0, so nothing is shown. The item is granted here, before it is
		// displayed.
		int targetID = 1 + (_TresureGet / 2);
		if((_TresureGet % 2) == 0) {
			if(GameDirector._playerUmbleras[targetID] == 0) {
				GameDirector._playerUmbleras[targetID] = 1;
				return 11 + (_TresureGet / 2);
			}
		} else {
			if(GameDirector._playerBodys[targetID] == 0) {
				GameDirector._playerBodys[targetID] = 1;
				return 1 + (_TresureGet / 2);
			}
		}
		return 0;
	}

	private void TresureSet(int z_id)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0024", 0);
		_treasureView.SetActive(true);
		// IDs below 10 are body colors and IDs of 10 and up are umbrellas; for example, 13 shows
		// umbrella icon 3 as "Umbrella No.4".
		if(z_id < 10) {
			//カラー確認前の戦利品
			int colorNo = z_id + 1;
			_treasureColorView.SetActive(true);
			_treasureColorView.GetComponent<Image>().sprite = _colorIcons[z_id];
			string t = "Color No." + colorNo.ToString();
			_treasureColorView.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = t;
		} else {
			//カラー確認後の戦利品
			int colorNo = (z_id - 10) + 1;
			Debug.Log("ItemNo " + colorNo + " Icon No " + (z_id - 10));
			_umbleraColorView.SetActive(true);
			_umbleraColorView.GetComponent<Image>().sprite = _umbleraIcons[z_id - 10];
			string t = "Umbrella No." + colorNo.ToString();
			_umbleraColorView.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = t;
		}
	}

	//グランドストーンのチェックを行う
	private bool isExColorGet(int z_stageID)
	{
		//チェックステージ（グランド・ストーンを得られる場所）
		int[] checkNoGet = { 7, 15, 23, 39, 31 };
		int[] exColorNo = { 1, 3, 4,  5,  6 };
		Debug.Log("NowStageID = " + z_stageID);
		int IDcheck = -1;
		// Each stage ID is matched to the color index at the same position; for example, stage 23
		// maps to index 4.
		for(int cnt = 0; cnt < checkNoGet.Length; cnt++) {
			if(checkNoGet[cnt] == z_stageID) {
				IDcheck = cnt;
			}
		}
		_EXColorID = -1;
		if(IDcheck == -1) {
			//目的の場所ではない
			return false;
		}
		//得られるカラー番号
		int colorIndex = exColorNo[IDcheck];

		//プレイヤーが特定のボディ・タイプならば
		if(z_stageID == 7 && GameDirector._playerBodyType == 10) {
			colorIndex = 2;//ファラオ・カラー
		}
		// グランドストーンの獲得フラグチェック
		if(GameDirector.isExColorEnable(GameDirector._ExColorIDTbl[colorIndex])) {
			//既に取得済み
			return false;
		}
		//取得可能カラー
		_EXColorID = colorIndex;
		return true;
	}

	//EXカラー獲得UIセット
	private void ExColorSet()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0024", 0);
		_treasureView.SetActive(true);
		_umbleraColorView.SetActive(true);
		_umbleraColorView.GetComponent<Image>().sprite = _ExColorIcons[_EXColorID];
		string t = GameDirector._ExColorName[GameDirector._ExColorIDTbl[_EXColorID]];
		_umbleraColorView.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = t;

		//アイコンが決まったのでここで獲得
		_director.SetExColorEnable(GameDirector._ExColorIDTbl[_EXColorID]);
	}

	//ラストステージとして設定されているかを返す
	//途中出口のあるステージもあるのでその場合は別途調整する
	private bool isLastStage()
	{
		//APMの場合は確定
		if(GameDirector.isAPM_enabled()) {
			return false;
		}

		switch(GameDirector._DifficultyLevel) {
		case GameDirector.DIFF_ST.NORMAL:
			Debug.Log("** Normal StageID = " + _stage);
			if(_stage == 31) {
				return true;
			}
			break;
		case GameDirector.DIFF_ST.EASY:
			Debug.Log("** Easy StageID = " + _stage);
			//APMの場合は確定
			if(GameDirector.isAPM_enabled()) {
				if(_stage == 31) {
					return true;
				}
			} else {
				if(_stage == 23) {
					return true;
				} else if(_stage == 39) {
					return true;
				}
			}
			break;
		case GameDirector.DIFF_ST.VERY_EASY:
			Debug.Log("** Very Easy StageID = " + _stage);
			if(GameDirector.isAPM_enabled()) {
				if(_stage == 31) {
					return true;
				}
			} else if(_stage == 15) {
				return true;
			}
			break;
		}
		return false;
	}

	//残機ボーナスの点数を獲得する
	private int GetLifePointScore()
	{
		// These are the points for each remaining life; unknown levels get the VERY_EASY value.
		switch(GameDirector._DifficultyLevel) {
		case GameDirector.DIFF_ST.NORMAL:
			return 50000;	
		case GameDirector.DIFF_ST.EASY:
			return 30000;	
		case GameDirector.DIFF_ST.VERY_EASY:
			return 10000;	
		default:
			return 10000;	
		}
	}

	//★UIをセットアップする
	private void StarUISetUp()
	{
		// The star count is taken from GameDirector and then zeroed there, so the stars are
		// counted only once per result.
		if(GameDirector._StarCount > 0) {
			//★UIをセットアップ
			_StarCountNum = GameDirector._StarCount;
			_StarCountNumMax = _StarCountNum;
			_StarScoreNum = 0;
			GameDirector._StarCount = 0;
			StarUIActive(true);
			SetStarCount(_StarCountNum);
			SetStarScore(_StarScoreNum);
		} else {
			//★UIを非表示
			StarUIActive(false);
		}
	}

	//★UIのアクティブステートをセットします
	private void StarUIActive(bool z_active)
	{
		_StarUI.SetActive(z_active);
	}
	//★GUIを書き換えます
	private void SetStarCount(int z_num)
	{
		_StarCount.text = z_num.ToString();
	}
	//★GUIを書き換えます
	private void SetStarScore(int z_num)
	{
		_StarScore.text = z_num.ToString();
	}

	//★UIのスコアカウントを行います　戻り値がtrueならば　実行中、falseで終了
	private bool StarUI_ScoreProc()
	{
		// The first 0.1 s of state 10 only waits.
		if(_timer < 0.1f) {
			return true;
		}
		bool ret = false;

		// With the star panel hidden there is nothing to count.
		if(!_StarUI.activeInHierarchy) {
			return false;
		}
		_countUpTimer += Time.deltaTime;
		if(_StarCountNum > 0) {
			// Each frame counts about a sixtieth of the starting stars, at least one and never
			// past zero, at 100 points each. For example, 150 stars go down 2 at a time over 75
			// frames for 15000 points. The method returns false only on the frame after the count
			// reaches 0.
			int countspeed = _StarCountNumMax / 60;
			if(countspeed == 0) 
				countspeed = 1;
			if(countspeed > _StarCountNum) 
				countspeed = _StarCountNum;
			_StarCountNum -= countspeed;
			_StarScoreNum += countspeed * 100;
			ret = true;
			SetStarCount(_StarCountNum);
			SetStarScore(_StarScoreNum);

			PutScoreViewWithExtend(_StarScoreNum);

			if(_countUpTimer >= 0.05f) {
				_countUpTimer -= 0.05f;
				UIsound.SE_CountUp();
			}
		}
		return ret;
	}

	//★ボーナスが設定されているか　調べます
	private bool isStarBonusEnable()
	{
		// Whether state 10 runs depends on StarUISetUp having shown the panel.
		return _StarUI.activeInHierarchy;
	}
}
