/*
 * Runs a boss enemy as a fixed-step state machine keyed by `_algoMode`. The boss patrols between x
 * = -15 and 15, fires alternating feather fans on a timer, and every 7 seconds dives across the
 * stage along DOTween paths. Each path's `OnComplete` sets `_DOTWanimeFinish`, which the wait
 * states poll before moving on. `setModeCall` stores a mode to go back to and `CallReturn`
 * restores it. Before any of this, `ReadyEvent` plays an intro flight while
 * `GameDirector._bossEventPlay` is set; the afterimage trail and life gauge update alongside.
 */
using UnityEngine.UI;
using UnityEngine;
using DG;
using DG.Tweening;
using TMPro;

public class EnemyActionB02 : EnemyActionE01
{
	/// <summary>
	/// Current step: 0 turns and resumes, 1 patrols, 2 walks backwards, 100–103 feather attack,
	/// 200–201 plain attack, 300–304 dive.
	/// </summary>
	private int _algoMode;
	/// <summary>
	/// Mode that `CallReturn` and the end of a dive go back to; `CallReturn` sets it to -1
	/// afterwards.
	/// </summary>
	private int _algoModeReturn;
	/// <summary>
	/// Seconds counted by `timeLine` toward the 7-second dive trigger; `DiveEndWait` may set it to
	/// 100 so the next step queues another dive at once.
	/// </summary>
	private float _algoTime01;
	private float _localActionTime;
	/// <summary>
	/// Set false before each tween starts and true by its `OnComplete`, so wait states can tell
	/// when a path has ended.
	/// </summary>
	private bool _DOTWanimeFinish;
	private float _jumpTime;
	private float _jumpTimeMax;
	private float _jumpPower;
	private Vector3 _startPos;
	private Vector3 _targetPos;
	private Vector3 _playerPos;

	private float _flashTime;

	private float _LifeGain;
	private Slider _lifeGage;

	/// <summary>
	/// Taken from `_life` at start; the half and third thresholds use integer division, e.g. 25
	/// gives 12 and 8.
	/// </summary>
	private int _lifeMax = 1;
	/// <summary>
	/// Sign of horizontal travel, +1 or -1; flipped at the patrol edges and after each dive.
	/// </summary>
	private int _workDirection = -1;
  
	/// <summary>
	/// Counts down during play; once below zero in patrol mode the feather attack starts.
	/// </summary>
	private float _attackTimer;

	/// <summary>
	/// Mode numbers jumped to for the feather attack (100) and the dive (300).
	/// </summary>
	private int ATTACK_TRIGER_00 = 100;
    private int ATTACK_TRIGER_02 = 300;

    /// <summary>
    /// Queued mode waiting for `timeLineMove`, or -1 when nothing is queued.
    /// </summary>
    private int _nextTriger = -1;

    /// <summary>
    /// Toggles 0/1 so the five-feather and six-feather fans alternate.
    /// </summary>
    private int _localAttackType;
    /// <summary>
    /// Toggles 0/1 below a third of life so only every other dive queues an immediate follow-up.
    /// </summary>
    private int _diveCount;

	/// <summary>
	/// 2 when difficulty is not NORMAL, otherwise 0; chooses the reflect flag of the half-life
	/// volley.
	/// </summary>
	private int _DiffMode;

	private void Awake()
	{
		// Children 1 to 8 become the eight afterimage objects; child 0 is not used here.
		_blur = new GameObject[8];
		_blurPos = new Vector3[8];
		for(int i=0;i<8;i++)
		{
			_blur[i] = transform.GetChild(1+i).gameObject;
		}
	}
	private void Start()
	{
		// Copied before `base.Start` runs, so the gauge and thresholds scale to the starting life.
		_lifeMax = _life;
		_algoModeReturn = 1;// 終了時の遷移予定ステート

		base.Start();
        _state = EN_STATE.ST_WALK; //初期ステート
         
		_director.GetStageObjManager()._orb.GetComponentInChildren<OrbControl>().OrbLock();
		  
		_algoTime01 = 0f;
		 
		// The first feather attack comes after 2 seconds of patrol.
		_attackTimer = 2f;
		 
		_diveCount = 0;
		
		// When the intro event plays, the gauge is instead set up at the end of `ReadyEvent`.
		if(!GameDirector._bossEventPlay)
		UI_SetUp();
		
		if(GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL)
		_DiffMode = 2;
	}

	private void FixedUpdate()
	{
		// The trail is updated before the event and pause checks, so it also animates during the
		// intro.
		BlurControl();
		// While the intro runs, none of the combat logic below executes.
		if(ReadyEvent()) return;
		if (isPause())
		{
			// Pausing the tween keeps a running dive path frozen with the game.
			transform.DOPause();
			return;
		}
		 
		flashWork();
		 
		UI_Proc();

		if (_director.isProggressBlock())
		{
			transform.DOPause();
			return;
		}

		// Both timers stop just below zero, so the `> 0` waits in later states end once they pass
		// zero.
		if (_animeRange >= 0f)
		{
			_animeRange -= Time.fixedDeltaTime;
		}
		if (_localActionTime >= 0f)
		{
			_localActionTime -= Time.fixedDeltaTime;
		}
		 
		if (_state == EN_STATE.ST_DEATH)
		{
			// Alpha falls by 0.01 per step, so a fully opaque sprite fades out in 100 fixed steps;
			// `DOKill` stops any path still moving the body.
			Color tempeColor = _sprite.color;
			if (tempeColor.a > 0)
			{
				tempeColor.a -= 0.01f;
			}
			if (tempeColor.a <= 0)
			{
				tempeColor.a = 0;
			}
			_sprite.color = tempeColor;
			transform.DOKill();
			return;
		}

		if(_attackTimer > 0f)
		{
			_attackTimer -= Time.fixedDeltaTime;
		}

		// Resumes tweens paused by the pause or progress-block branches.
		transform.DOPlay();
		// Runs in every mode, so a dive can be queued during an attack and taken at the next
		// patrol step.
		timeLine();
		switch (_algoMode)
		{
			 
			 // Faces `_workDirection`, then resumes the stored mode (1 after start or after a
			 // reverse walk).
			 case 0:
			 setWorkDirection();
			 SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0013");
			 _algoMode = _algoModeReturn;
			 break;
			
			  case 1:
			 {
				// The mode checks skip queued triggers if `uroruo` already switched modes during
				// this step.
				if(uroruo())
				{
					 if(_algoMode == 1)
					 timeLineMove();
				}
				  
				if(_attackTimer < 0f)
				{
					if(_algoMode == 1)
					{
						// The 2 seconds is a placeholder; case 101 or 103 overwrites the timer
						// when the attack ends.
						_attackTimer = 2f;
					 _algoModeReturn = 1;
					_algoMode = ATTACK_TRIGER_00;
					}
				}
			}
			break;
			
			//逆行動作
			case 2:
			{
				// Once the far edge is passed, mode 0 turns the boss and then patrols again.
				if(!uroruoUsiro())
				{
				   setModeCall(0,1);
				}
				if(_algoMode == 2)
				{
					 timeLineMove();
				}
			}
			break;
			
			
			case 100:
			{
			 // Starts the attack animation and clears `_attackTriger`; case 101 waits for that
			 // inherited flag to become true again.
			 attackTriger();
			 _algoMode++;
			}
			break;
			
			case 101:
			{
				if(!_attackTriger)break;
				
				if(_localAttackType == 0)
				{
				FeatherShot00(false);
				}
				else
				{
				FeatherShot01(false);
				}
				_localAttackType++;
				_localAttackType %= 2;
				
				// Below half life, a second volley follows 0.3 seconds later through cases 102 and
				// 103.
				if(_life < _lifeMax/2)
				{
					_localActionTime = 0.3f;
					_algoMode++;
				}
				else
				{
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0013");
					 // Delay = 3 - (1.5 - 1.5·life/lifeMax): 3 s at full life, 2.25 s at half (10
					 // of 20), and near 1.5 s close to death.
					 _attackTimer = 3f;
			_attackTimer -= 1.5f - (float)_life/(float)_lifeMax*1.5f;
					CallReturn();
				}
				
			}
			break;
			
			
			//HP半分まで下がった攻撃
			case 102:
			{
				// Waits out the 0.3 seconds set in case 101.
				if(_localActionTime > 0f)break;
				
				// Harder difficulties fire this volley without reflection; NORMAL fires it
				// reflecting.
				if(_DiffMode == 2)
				{
				FeatherShot03(false);
				}
				else
				{
				FeatherShot03(true);
				}
				
				_algoMode++;
				
				
			}
			break;
			
			case 103:
			{
				// Waits for the attack animation window to run out before scheduling the next
				// attack.
				if(_animeRange > 0f)break;
				 
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0013");
					 _attackTimer = 3f;
			_attackTimer -= 1.5f - (float)_life/(float)_lifeMax*1.5f;
					CallReturn();
				
			}
			break;
			
			case 200:
			 attackTriger();
			 _localActionTime = 0.4f;
			 _algoMode++;
			 
			break;
			
			case 201:
			{
				if(_animeRange > 0f)break;
				
				CallReturn();
			}
			break;
			
			
			//急降下
		
			case 300:
			{
			 DiveStart();
			}
			break;
			
			case 301:
			{
			 DiveGainWait();
			}
			break;

			//LockON
			case 302:
			{
			 DiveLockonWait();
			}
			break;

			//攻撃
			case 303:
			{
			 DiveAttackWait();
			}
			break;
			
			case 304:
			DiveEndWait();
			break;

             
		}
	}
	 
	private void setWorkDirection()
	{
		// Takes the inherited facing so patrol continues in the direction the boss is drawn.
		_workDirection = _direction;
		  directionUpDate(_workDirection);
	}
	
	
	private bool isTargetFind()
	{
		return false;
	}

	#region//===========動作系============
	private bool uroruo()
	{
		// Moves one step, then reverses past the edges: moving left at x = -15.2 flips to +1 and
		// the new facing is applied below.
		LocalPysics(moveSpeedNormal * _workDirection, 0f, false);
		
		Vector3 temp = transform.position;
		
		animeSet("walk", "");
		// 逆転箇所
		if(_workDirection<0)
		{
			if(temp.x<-15f)
			{
				_workDirection *= -1;
			}
		}
		else
		{
			if(temp.x>15f)
			{
				 
				_workDirection *= -1;
			}
		}

		if(isTargetFind())
		{
			setModeCall(ATTACK_TRIGER_00,_algoMode);
		}
	 
		directionUpDate(_workDirection);
		return true;
	}

	//逆方向移動
	private bool uroruoUsiro()
	{
		// Walks against `_workDirection` without changing it, and returns false once past the far
		// edge so case 2 can turn.
		LocalPysics(moveSpeedNormal * _workDirection *-1f, 0f, false);
		
		animeSet("walk", "");
		Vector3 temp = transform.position;
		// 逆転箇所
		if(_workDirection<0)
		{
			if(temp.x>15f)
			{
				 return false;
				 
			}
		}
		else
		{
			if(temp.x<-15f)
			{
				return false;
			}
		}

		if(isTargetFind())
		{
			setModeCall(ATTACK_TRIGER_00,_algoMode);
		}
	 
		return true;
	}
	
	
	private void timeLine()
	{
		// After 7 seconds a dive is queued unless a higher mode is pending; the clock restarts
		// only when it queues.
		_algoTime01 += Time.fixedDeltaTime;

		if(_algoTime01 >= 7.0f)
		{
			if(_nextTriger <= ATTACK_TRIGER_02)
			{
			_algoTime01 = 0f;
			_nextTriger = ATTACK_TRIGER_02;
			}
		}
	}
		private void timeLineMove()
	{
		// Queued mode runs next, with the current mode saved as its return.
		if(_nextTriger != -1)
		{
			setModeCall(_nextTriger,_algoMode);
			_nextTriger = -1;
		}
	}
	
	
	private void setModeCall(int z_jump,int z_next)
	{
		// Callers pass the mode to jump to first and the mode to resume second.
		_algoModeReturn = z_next;
		_algoMode = z_jump;
	}
	
	private void CallReturn()
	{
		// The return slot is spent: calling this again without a new `setModeCall` leaves
		// `_algoMode` at -1, which matches no case.
		_algoMode = _algoModeReturn;
		_algoModeReturn = -1;
	}
	

	//攻撃
	private bool attackTriger()
	{
		 
		// Below half life the third attack animation is used.
		if(_life < _lifeMax/2 )
		{
		animeSet("attack3", "");
		}
		else
		{
	    	animeSet( "attack", "");
		}
		_localActionTime = 0f;
        _attackTriger = false;
		return true;
	}
	#endregion//----------

	public override bool Damage(int z_attackType, int z_attackID)
	{
		// Dead or stunned bosses take no damage; a repeated attack ID other than -1 hits only
		// once.
		if (_state != EN_STATE.ST_DEATH)
		{
			if (_state != EN_STATE.ST_STUN)
			{
				
				if(_hitID == z_attackID && z_attackID != -1)
				{
					return false;
				}
				
				_hitID = z_attackID;
				
				// Type 0 removes 1 life and any other type removes 3; e.g. 5 life hit by type 1
				// leaves 2.
				_life-=1;
				//ミサイルは3
				if (z_attackType != 0)
				{
					_life-=2;
				}
				
				if (_life <= 0)
				{
					//死亡
					_life = 0;
			    	// At zero life the `_orbSep` object is shown at (0, 6, 1), the achievement
			    	// trigger fires, the trail is cleared and the death fade starts.
			    	OrbSepControl temp = _director.GetStageObjManager()._orbSep.GetComponentInChildren<OrbSepControl>();
                    temp.gameObject.SetActive(true);
                    temp.SetPosition(0f, 6f, 1f);
					SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch((int)AchievementManager.WATCH_MODE.ACHIVE_TRIGER_FALL_M_BOSS);
					_blurCountMax = 0;
					_state = EN_STATE.ST_DEATH;
					animeSet("dead", "");
				}
				else
				{
					//flash光るよ
					 _flashTime = 0.05f;
				}
				return true;
			}
		}
		
		return false;
	}
	#region//急降下系
	
	//急降下開始
	private void DiveStart()
	{
		animeSet("wait","");
		// The climb targets the opposite top corner: facing right from (4, 2) the path passes (-6,
		// 1), one unit below the midpoint, and ends at (-16, 17) after 1 second.
		_startPos = transform.position;
		
		_targetPos.y = 17f;
		
		if(_workDirection > 0)
		{
			_targetPos.x = -16;
		}
		else
		{
			_targetPos.x = 16;
		}
		
		Vector3[] temp01 ={new Vector3((_targetPos.x-_startPos.x)/2+_startPos.x, _startPos.y-1f,0f), new Vector3(_targetPos.x,_targetPos.y,0f)};
		_DOTWanimeFinish = false;
		transform.DOPath(temp01,1.0f,PathType.CatmullRom,PathMode.Full3D,10).SetEase(Ease.Linear).OnComplete(()=>{CallBackAnimeEnd();});
		
		// Below a third of life the climb also fires a five-feather fan.
		if(_life < _lifeMax/3)
		{
			FeatherShot00(false);
		}
		
		// The player is sampled here, so the later swoop aims where the player stood when the dive
		// began.
		PlayerLockOn();
		_blurCountMax = 8;
		_algoMode++;
	}
	
	//急降下プレイヤー確認
	private void DiveGainWait()
	{
		// Once the climb ends, the boss holds for 0.5 seconds before swooping.
		if(_DOTWanimeFinish)
		{
			animeSet("attack2", "");
		
		if(_life < _lifeMax/3)
		{
			FeatherShot01(true);
		}
			_localActionTime = 0.5f;
			_algoMode++;
			
			
		}
	}
	
	//急降下プレイヤー捕捉
	private void DiveLockonWait()
	{
		//プレイヤーの現在座標
		if(_localActionTime <= 0f)
		{
			Vector3 temp = _playerPos;
			float wPosX = 0f;
			
			_startPos = transform.position;
		 
			_targetPos.y = -3f;
			// The swoop runs one unit below the sampled player, side chosen by current x: from x =
			// -16 with player at (3, -2) it passes (0.5, -3) and ends at (15, -3) after 1.2
			// seconds.
			_targetPos.y = temp.y - 1f;
			if(_startPos.x < 0)
			{
				_targetPos.x = 15;
				wPosX = temp.x - 2.5f;
			}
			else
			{
				_targetPos.x = -15;
				wPosX = temp.x + 2.5f;
			}
 
			Vector3[] temp01 ={new Vector3(wPosX,_targetPos.y,0f), new Vector3(_targetPos.x,_targetPos.y,0f)};

			_DOTWanimeFinish = false;
 
			transform.DOPath(temp01,1.2f,PathType.CatmullRom,PathMode.Full3D,10).SetEase(Ease.Linear).OnComplete(()=>{CallBackAnimeEnd();});
			
	  		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("suburi");
			_algoMode++;
		}
	}
	
	//攻撃
	private void DiveAttackWait()
	{
		if(_DOTWanimeFinish)
		{
			animeSet("wait", "");
			
			_startPos = transform.position;
			
			// Returns to the spawn height at 60% of the current x, e.g. x = 15 rises to x = 9 over
			// 1 second.
			_targetPos.y = _popPos.y;
			
			_targetPos.x = _startPos.x * 0.6f;
			
			_DOTWanimeFinish = false;
			
			transform.DOMove(_targetPos,1f,false).SetEase(Ease.Linear).OnComplete(()=>{CallBackAnimeEnd();});
			_blurCountMax = 0;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0013");
			_algoMode++;
			
		}
	}
	
	//終わりだ
	private void DiveEndWait()
	{
		if(_DOTWanimeFinish)
		{
			
			 // Facing flips so patrol resumes away from the side the dive ended on.
			 _workDirection *= -1 ;
			 _algoMode = _algoModeReturn;
			 if(_DiffMode != 1)
			 {
			 // Above a third of life the next dive comes 7 s later; below it, dives alternate
			 // between an immediate follow-up (timer 100) and a full 7 s wait with any queued dive
			 // cleared.
			 if(_life >= _lifeMax/3)
			 {
			 _algoTime01 = 0f;
			 }
			 else
			 {
			 _diveCount++;
			 _diveCount%=2;
			 if(_diveCount > 0)
			 {
			_algoTime01 = 100f;
			 }
			 else
			 {
			_algoTime01 = 0f;
			_nextTriger = -1;
			}
			}
			 }
			 else
			 {
			_algoTime01 = 0f;
			 }
			 

		}
	}
	
	
	
	private void CallBackAnimeEnd()
	{
		// Called by every tween's `OnComplete`.
		_DOTWanimeFinish = true;
	}
	#endregion//-----
	private void FeatherShot00(bool z_refrect)
	{
		// Five feathers at 150° to 210° in 15° steps, spawned 3 units above the body.
		Vector3 temp = transform.position;
		
		GameObject tempeT = _director.GetEnemyObject((int)EnemyActionDirector.ENEMY_KIND.HARPY_FEATHER);
		float tempAngle = 150f;
		for(int i=0;i<5;i++)
		{
			EnemyBulletFeather tempBullet = Instantiate(tempeT).GetComponent<EnemyBulletFeather>();
			tempBullet.setDirection(_workDirection);
            tempBullet.SetPosition(temp.x, temp.y+3f);
			tempBullet.SetAngle(tempAngle);
            tempBullet.RegistParent(this.gameObject);
			tempBullet._refrect = z_refrect;
			
			tempAngle += 15f;
		}
		
		 SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("slash1");
	}
	
	
	private void FeatherShot01(bool z_refrect)
	{
		// Six feathers from 142.5° to 217.5°, offset half a step from the five-feather fan.
		Vector3 temp = transform.position;
		
		GameObject tempeT = _director.GetEnemyObject((int)EnemyActionDirector.ENEMY_KIND.HARPY_FEATHER);
		float tempAngle = 150f-7.5f;
		for(int i=0;i<6;i++)
		{
			EnemyBulletFeather tempBullet = Instantiate(tempeT).GetComponent<EnemyBulletFeather>();
			tempBullet.setDirection(_workDirection);
            tempBullet.SetPosition(temp.x, temp.y+3f);
			tempBullet.SetAngle(tempAngle);
            tempBullet.RegistParent(this.gameObject);
			tempBullet._refrect = z_refrect;
			
			tempAngle += 15f;
		}
		
		 SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("slash1");
	}
	
	private void FeatherShot03(bool z_refrect)
	{
		// Two groups of three, at 110°–130° and 220°–240° in 10° steps, spawned 2.5 units above.
		Vector3 temp = transform.position;
		
		GameObject tempeT = _director.GetEnemyObject((int)EnemyActionDirector.ENEMY_KIND.HARPY_FEATHER);
		float tempAngle = 130f-20f;
		for(int i=0;i<3;i++)
		{
			EnemyBulletFeather tempBullet = Instantiate(tempeT).GetComponent<EnemyBulletFeather>();
			tempBullet.setDirection(_workDirection);
            tempBullet.SetPosition(temp.x, temp.y+2.5f);
			tempBullet.SetAngle(tempAngle);
            tempBullet.RegistParent(this.gameObject);
			tempBullet._refrect = z_refrect;
			
			tempAngle += 10f;
		}
		
		tempAngle = 200f+20f;
		for(int i=0;i<3f;i++)
		{
			EnemyBulletFeather tempBullet = Instantiate(tempeT).GetComponent<EnemyBulletFeather>();
			tempBullet.setDirection(_workDirection);
            tempBullet.SetPosition(temp.x, temp.y+2.5f);
			tempBullet.SetAngle(tempAngle);
            tempBullet.RegistParent(this.gameObject);
			tempBullet._refrect = z_refrect;
			
			tempAngle += 10f;
		}
		
		 SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("slash1");
	}
	
	
	#region//==========フラッシュ発光========
	private void flashWork()
	{
		// While `_flashTime` is positive the sprite gets `_Sat` 0 and `_Val` from
		// `GameDirector._FlashValue`; when it runs out both return to 1.
		if(_flashTime > 0)
		{
			_flashTime -= Time.fixedDeltaTime;
			Material tempMaterial = GetComponent<SpriteRenderer>().material;
			if(_flashTime <= 0)
			{
				_flashTime = 0;
				tempMaterial.SetFloat("_Sat", 1);//白
				tempMaterial.SetFloat("_Val", 1);//光らす
			}
			else
			{
				tempMaterial.SetFloat("_Sat", 0);//白
				tempMaterial.SetFloat("_Val", GameDirector._FlashValue);//光らす
			}
		}
	}
	#endregion//-----

	 #region//アニメーションUI
	private void UI_SetUp()
	{
		// Shows the battle UI with the gauge empty; outside the intro `_LifeGain` starts at 1000
		// so the bar reads full on the next step.
		GameObject tempUi = _director.GetBattleUI();
		(tempUi).SetActive(true);
		_lifeGage = tempUi.GetComponentInChildren<Slider>();
		tempUi.GetComponentInChildren<TextMeshProUGUI>().text = "Harpy";
		_LifeGain = 1000f;
		
		// Called from the intro, the gauge instead fills from 0 at 10 units per step, taking 100
		// steps at full life.
		if(GameDirector._bossEventPlay)
		{
			_LifeGain = 0f;
		}
		
			_lifeGage.value = 0f;
	}
	
    private void UI_Proc()
	{
		
		// Integer math truncates: 7 life of 30 gives 233, and the displayed value moves at most 10
		// units per step toward it.
		float tempVal = (float)(_life * 1000 / _lifeMax);
		
		if(_LifeGain < tempVal)
		{
			_LifeGain += 10f;
			if(_LifeGain > tempVal)
			{
				_LifeGain = tempVal;
			}
		}
		if(_LifeGain > tempVal)
		{
			_LifeGain -= 10f;
			if(_LifeGain < tempVal)
			{
				_LifeGain = tempVal;
			}
		}
		
		_lifeGage.value = _LifeGain / 1000f;
		
	}
	#endregion//-----
	
	#region//オーブとの当たり判定
	private void OnTriggerEnter2D (Collider2D collision)
	{
		// Contact damage applies only during dive modes (300–399) while alive, to objects tagged
		// "Wall".
		if(_algoMode >= 300 && _algoMode < 400 )
		{
		if(_state != EN_STATE.ST_DEATH)
        {
			  if (collision.tag == "Wall")
            {
			BatServant tempBat =  collision.GetComponent<BatServant>();
									if (tempBat)
                                    {
                                        tempBat.DestroyTriger(1);
                                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit");
                                    }
									
									//プレイヤーに攻撃当てる
									
			 PlayerZ_WallBody tempP =  collision.GetComponent<PlayerZ_WallBody>();
			 if (tempP)
                {
            	tempP.Damage(2);
                }
			}
		}
		}
	}
	#endregion//-------
	
	private void PlayerLockOn()
	{
		_playerPos = _director._player.transform.position;
	}
	
	//イベント開始時のオブジェクト登場
    private int _ReadyEventSeq;
	private float _localEventTimer;
	/// <summary>
	/// Returns false when no intro is playing; otherwise runs one step of the intro and returns
	/// true to hold back combat.
	/// </summary>
	private bool ReadyEvent()
	{
		if(!GameDirector._bossEventPlay)
        {
        	return false;
        }
		_localEventTimer += Time.fixedDeltaTime; //汎用タイム更新
		
		switch(_ReadyEventSeq)
		{ 
    		case 0:
    		{
			Vector3 temp = transform.position;
			// The spawn point is saved as the return target while the boss jumps to (16, 17).
			_targetPos.x = temp.x;
			_targetPos.y = temp.y;
    			
			_startPos.x = -23;
			_startPos.y = _targetPos.y;
    			
    			
    			temp.x = 16;
    			temp.y = 17;
    			transform.position = temp;
			animeSet("attack2", ""); //action02対応は落下アニメ
				
				_ReadyEventSeq++;
    		}
    			break;
			case 1:
			{
				// Waits for the game to enter the boss-event ready state, then starts the player's
				// effect.
				if(_director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
				{
					
					_localEventTimer = 0f; //汎用タイム更新
					
					_director._player.GetComponent<Player>().StartEffect();
					
					_ReadyEventSeq++;
				}
			}
			break;
			
			case 2:
			{
				if(_localEventTimer >= 1.5)//1.5sec_WAIT
				{
					_ReadyEventSeq = 10;
				}
			}
			break;
			
			//大鷲
			case 10:
			{
			// Swoop through three points over 1.2 seconds with the full trail shown.
			Vector3[] temp01 ={new Vector3(2.5f,-2.0f,0f), new Vector3(-10.0f,-5,0f), new Vector3(-12f,-3,0f)};
				_DOTWanimeFinish = false;
			transform.DOPath(temp01,1.2f,PathType.CatmullRom,PathMode.Full3D,10).SetEase(Ease.Linear).OnComplete(()=>{CallBackAnimeEnd();});
				
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("suburi");
			
			_localEventTimer = 0f; //汎用タイム更新
			_blurCountMax = 8;
			_ReadyEventSeq++;
			}
			break;
			case 11:
			{
				if(_localEventTimer >= 0.8f)
				{
					_ReadyEventSeq++;
				}
			}
			break;
			
			case 12:
			{
				if(_DOTWanimeFinish)
				{
					_blurCountMax = 0;
				// The timer restarts here and not again until the final step, so the 1.5 s return
				// flight already covers the 0.5 s wait in case 100.
				_localEventTimer = 0f; //汎用タイム更新
				animeSet("wait", "");
				_ReadyEventSeq++;
				}
			}
			break;
			
			case 13:
			{
				//逆向く左
				_workDirection = -1;
				 directionUpDate(_workDirection);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0013");
				
				
				_ReadyEventSeq = 20;
			}
			break;
			
			//戻り
			case 20:
			{
				 Vector3 temp = transform.position;
				 _startPos.x = temp.x;
				 _startPos.y = temp.y;
				// Flies back to the saved spawn point.
				Vector3[] temp01 ={new Vector3(_targetPos.x,_targetPos.y,0f)};
				_DOTWanimeFinish = false;
				transform.DOPath(temp01,1.5f,PathType.CatmullRom,PathMode.Full3D,10).SetEase(Ease.Linear).OnComplete(()=>{CallBackAnimeEnd();});
				
				_blurCountMax = 0;
				
				_ReadyEventSeq++;
			}
			break;
			
			case 21:
			{
				
				if(_DOTWanimeFinish)
				{
					_ReadyEventSeq = 100;
				}
			}
			break;
			
			//終了
			case 100:
			{
				if(_localEventTimer >= 0.5f)//0.5sec_WAIT
				{
					// Sets up the gauge before clearing the event flag so `UI_SetUp` takes the
					// fill-from-zero path.
					UI_SetUp();
					GameDirector._bossEventPlay = false;
					_localEventTimer = 0f;
					_ReadyEventSeq++;
				}
			}
			break;
			
			
			
		}
		return true;
	}
	
	#region//残像
    private GameObject[] _blur;
    private Vector3[] _blurPos;

    private int _blurCount;
    private int _blurCountMax;
	
    private void BlurControl()
    {
		if (isPause())
        {
            return;
        }
		
        // Each image is placed at a recorded position offset from the current body; x is negated
        // when `_direction` is negative.
        Vector3 playerZ = transform.position;

        for (int i = 7; i >= 0; i--)
        {
			
			Vector3 tempePos = _blurPos[i];
			
            tempePos.x -= playerZ.x;
        if(_direction < 0)
        {
            tempePos.x *= -1;
        }
        tempePos.y -= playerZ.y;
            
			_blur[i].transform.localPosition = tempePos;
			
			
            // Sprites pass down the chain one image per step, so image i shows the body as it was
            // i steps earlier.
            if (i > 0)
            {
                // i == 0　以外は1フレ前の画素に置き換え
                Sprite movingImage = _blur[i - 1].GetComponent<SpriteRenderer>().sprite;
                _blur[i].GetComponent<SpriteRenderer>().sprite = movingImage;
            }
        }
        // 画像入れ替え
        Sprite playerImage = GetComponent<SpriteRenderer>().sprite;
        _blur[0].GetComponent<SpriteRenderer>().sprite = playerImage;

        //保存した座標配列をシフト
        for (int i = 7; i > 0; i--)
        {
            _blurPos[i] = _blurPos[i - 1];
        }
        //現在座標を保存
        _blurPos[0] = transform.position;


        //可視不可視
        for (int i = 0; i < 8; i++)
        {
            // The visible count moves by one per step toward `_blurCountMax`, growing or shrinking
            // the trail one image at a time.
            if (i < _blurCount)
            {
                _blur[i].GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                _blur[i].GetComponent<SpriteRenderer>().enabled = false;
            }
        }
		
		 if(_blurCount > _blurCountMax)
		{
			_blurCount--;
		}
		
		if(_blurCount < _blurCountMax)
		{
			_blurCount++;
		}

		for (int i = 0; i < 8; i++)
        {
		    Color col = _blur[i].GetComponent<SpriteRenderer>().color;
			
			// Opacity falls from 0.8 for the newest image to 0.24 for the oldest.
			col.a = 0.8f - 0.08f*(float)i;
			
			 _blur[i].GetComponent<SpriteRenderer>().color = col;
			 
 			Material material = _blur[i].GetComponent<SpriteRenderer>().material;
			Color col1;
			col1.r = 0.3f;
			col1.g = 0.3f;
			col1.b = 1f;
			col1.a = 1f;
			material.SetColor("_Color", col1);
	        material.SetFloat("_Val", 5f);
			
		}
    }
	#endregion//------
}
