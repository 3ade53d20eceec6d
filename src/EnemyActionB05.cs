/*
 * Runs a boss enemy one physics step at a time. While the boss-event flag is set, ReadyEvent plays
 * a scripted entrance and nothing else runs. After that, a state machine keyed by _algoMode moves
 * between patrol modes 1–3 and attack sequences numbered in hundreds. timeLine adds up timers and
 * queues the next attack in _nextTriger. A patrol mode passes that value to setModeCall, which
 * also stores the mode to resume in _algoModeReturn. Each attack ends with CallReturn, and mode 0
 * then re-aims the boss and restores the stored mode. Sequences share _localActionTime,
 * _localActionCount and _animeRange as step timers and counters.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyActionB05 : EnemyActionE01
{
	/// <summary>
	/// Current state-machine case: 0 re-aims and resumes, 1–3 patrol, 100 and above are attack
	/// steps that advance by incrementing.
	/// </summary>
	private int _algoMode;

	/// <summary>
	/// Mode that case 0 restores. setModeCall sets it and case 0 clears it to -1. Its starting
	/// value of 1 makes the first pass through mode 0 begin forward patrol.
	/// </summary>
	private int _algoModeReturn;

	/// <summary>
	/// Only _algoTime00, _algoTime04 and _algoTime06 are tested in timeLine; all seven advance
	/// together and are zeroed in Start.
	/// </summary>
	private float _algoTime00;

	private float _algoTime01;

	private float _algoTime02;

	private float _algoTime03;

	private float _algoTime04;

	private float _algoTime05;

	private float _algoTime06;

	/// <summary>
	/// Countdown that FixedUpdate lowers only while it is not negative, so it settles just below
	/// zero; steps wait for it to reach zero or less.
	/// </summary>
	private float _localActionTime;

	/// <summary>
	/// Step index inside the current sequence, held as a float and compared against exact whole
	/// numbers, so it must only ever be reset or incremented by one.
	/// </summary>
	private float _localActionCount;

	/// <summary>
	/// Remaining jump time; with _jumpTimeMax it gives progress 1 - remaining/total, running from 0
	/// to 1.
	/// </summary>
	private float _jumpTime;

	private float _jumpTimeMax;

	private Vector3 _startPos;

	private Vector3 _targetPos;

	/// <summary>
	/// Seconds of hit flash left; flashWork consumes it and restores the material when it runs out.
	/// </summary>
	private float _flashTime;

	/// <summary>
	/// Displayed gauge value on a 0–1000 scale, moved toward the real life ratio by at most 10 per
	/// step.
	/// </summary>
	private float _LifeGain;

	private Slider _lifeGage;

	/// <summary>
	/// Current step of the entrance script in ReadyEvent.
	/// </summary>
	private int _ReadyEventSeq;

	private float _localEventTimer;

	/// <summary>
	/// Per-step fall distance during the entrance; it grows by 5 × fixedDeltaTime each step, giving
	/// a constant acceleration.
	/// </summary>
	private float _locaqlGravity;

	private float _attackSlidePower;

	/// <summary>
	/// DamnageProc reads damage from these bodies and resets entries 0 and 1 after a hit.
	/// </summary>
	public EnemyHitBody[] _HitBodys;

	/// <summary>
	/// Its _AttackTriger flag releases the rock throw in VerticalJumpAttack; the landing step
	/// clears it first.
	/// </summary>
	private EnemyActionGate _attackGate;

	private float _attackAngle;

	/// <summary>
	/// Sixteen x positions for falling rubble. _rubbleCount is the next slot to spawn, and any
	/// value of 16 or more, such as the starting 100, stops spawning.
	/// </summary>
	private float[] _rubbleX;

	private int _rubbleCount;

	private float _rubbleTimer;

	/// <summary>
	/// Absolute horizontal distance to the player, refreshed every step before the mode switch.
	/// </summary>
	private float _targetRange;

	/// <summary>
	/// Life seen on the previous timeLine call, used to detect a drop across a three-point band.
	/// </summary>
	private int _beforLife;

	/// <summary>
	/// While true, timeLine stops advancing the attack timers, so no new attack queues during long
	/// sequences.
	/// </summary>
	private bool _timeLineBlock;

	private bool _CounterAttack;

	private float _targetSight;

	/// <summary>
	/// 0 while alive, 1 once the death sequence starts, 10 after SwordEnd, and 100 once the
	/// fade-out should begin.
	/// </summary>
	private int _deadMotionSeq;

	/// <summary>
	/// 1 on any difficulty other than normal; it blocks the repeated quakes in mode 501.
	/// </summary>
	private int _DiffMode;

	private float _deadMotionFlashTime;

	private void Start()
	{
		// Maximum life is captured before base.Start so the gauge ratio in UI_Proc is based on the
		// starting life.
		this._lifeMax = this._life;
		this._beforLife = this._life;
		this._algoModeReturn = 1;
		base.Start();
		this._state = EnemyActionE01.EN_STATE.ST_WALK;
		this._director.GetStageObjManager()._orb.GetComponentInChildren<OrbControl>().OrbLock();
		this._algoTime00 = 0f;
		this._algoTime01 = 0f;
		this._algoTime02 = 0f;
		this._algoTime03 = 0f;
		this._algoTime04 = 0f;
		this._algoTime05 = 0f;
		this._algoTime06 = 0f;
		if (this._animater == null)
		{
			this._animater = base.GetComponentInChildren<Animator>();
		}
		if (this._sprite == null)
		{
			this._sprite = base.GetComponentInChildren<SpriteRenderer>();
		}
		this._attackGate = base.GetComponentInChildren<EnemyActionGate>();
		this._rubbleX = new float[16];
		this._rubbleCount = 100;
		this._nextTriger = this.ATTACK_TRIGER_01;
		this._timeLineBlock = false;
		this._CounterAttack = false;
		// During an entrance event, the gauge is set up at the end of ReadyEvent instead.
		if (!GameDirector._bossEventPlay)
		{
			this.UI_SetUp();
		}
		if (GameDirector._DifficultyLevel != GameDirector.DIFF_ST.NORMAL)
		{
			this._DiffMode = 1;
		}
	}

	private void FixedUpdate()
	{
		// ReadyEvent returns true for every step while the event flag is set, so the whole fight
		// logic waits for the entrance.
		if (this.ReadyEvent())
		{
			return;
		}
		if (base.isPause())
		{
			return;
		}
		// Flash, gauge and damage still update while the director blocks progress, so hits and the
		// gauge stay current during those pauses.
		this.flashWork();
		this.UI_Proc();
		this.DamnageProc();
		if (this._director.isProggressBlock())
		{
			return;
		}
		if (this._animeRange >= 0f)
		{
			this._animeRange -= Time.fixedDeltaTime;
		}
		if (this._localActionTime >= 0f)
		{
			this._localActionTime -= Time.fixedDeltaTime;
		}
		if (this._state == EnemyActionE01.EN_STATE.ST_DEATH)
		{
			this.DeathMotionSwordVigor();
			// After the death motion reaches its last step, alpha falls by 0.01 per step, so the
			// sprite fully fades in 100 steps.
			if (this._deadMotionSeq >= 100 && this._sprite)
			{
				Color color = this._sprite.color;
				if (color.a > 0f)
				{
					color.a -= 0.01f;
				}
				if (color.a <= 0f)
				{
					color.a = 0f;
				}
				this._sprite.color = color;
			}
			return;
		}
		// Timers, rubble and range update before the switch, so patrol modes see this step's
		// queued trigger and distance.
		this.timeLine();
		this.RubbleGenerater();
		this.WatchTargetRange();
		switch (this._algoMode)
		{
		case 0:
		{
			// Mode 0 is reached through CallReturn or directly from the jump and rush sequences;
			// it faces the player, then resumes the stored mode unless the player is over 16 units
			// away.
			this._timeLineBlock = false;
			this.setWorkDirection();
			this._algoMode = this._algoModeReturn;
			this._algoModeReturn = -1;
			this.ChangeDecideWalkDirection();
			return;
		}
		case 1:
		{
			this.uroruoMae();
			// The patrol call may already have switched to the melee attack, and dispatching a
			// queued trigger now would overwrite it.
			if (this._algoMode != 1)
			{
				return;
			}
			this.timeLineMove();
			return;
		}
		case 2:
		{
			this.uroruoUsiro();
			if (this._algoMode != 2)
			{
				return;
			}
			this.timeLineMove();
			return;
		}
		case 3:
		{
			this.GamenHashi();
			if (this._algoMode != 3)
			{
				return;
			}
			this.timeLineMove();
			return;
		}
		case 100:
		{
			this.attackTriger();
			// Overrides the 0.8 s delay set by attackTriger: the blow sound plays after 0.7 s, and
			// only then does the slide begin.
			this.AttackSlidePower(0.3f);
			this._localActionTime = 0.7f;
			this._algoMode++;
			return;
		}
		case 101:
		{
			if (this._localActionCount > 0f)
			{
				// At a 0.02 s step, the slide power drops from 0.3 by 0.02 per step, moving the
				// boss about 2.1 units forward over 15 steps.
				this.AttackSlide();
			}
			if (this._localActionTime <= 0f && this._localActionCount == 0f)
			{
				this._localActionTime = 1f;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow", 0);
				this._localActionCount += 1f;
			}
			if (this._animeRange > 0f)
			{
				return;
			}
			this.CallReturn();
			return;
		}
		case 200:
		{
			this.GanmaWaveTriger();
			// The wave fires once after 1.3 s, and the timeline stays frozen until the 2.4 s range
			// runs out.
			this._animeRange = 2.4f;
			this._localActionTime = 1.3f;
			this._timeLineBlock = true;
			this._algoMode++;
			return;
		}
		case 201:
		{
			if (this._localActionTime <= 0f && this._localActionCount == 0f)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow", 0);
				this.WaveShot();
				this._localActionCount += 1f;
			}
			if (this._animeRange > 0f)
			{
				return;
			}
			this._timeLineBlock = false;
			this.CallReturn();
			return;
		}
		case 202:
		{
			// Second wave: waits for the previous delay to expire, then repeats the wave setup
			// with a slightly shorter range.
			if (this._localActionTime > 0f)
			{
				return;
			}
			this.GanmaWaveTriger();
			this._animeRange = 2.3f;
			this._localActionTime = 1.3f;
			this._timeLineBlock = true;
			this._algoMode++;
			return;
		}
		case 203:
		{
			if (this._localActionTime <= 0f && this._localActionCount == 0f)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow", 0);
				this.WaveShot();
				this._localActionCount += 1f;
			}
			if (this._animeRange > 0f)
			{
				return;
			}
			this._timeLineBlock = false;
			this.CallReturn();
			return;
		}
		case 300:
		{
			this.JumpMoveStart();
			this._algoMode++;
			return;
		}
		case 301:
		{
			this.JumpMoveUp();
			return;
		}
		case 302:
		{
			this.JumpWait();
			return;
		}
		case 400:
		{
			this.RushStart();
			return;
		}
		case 401:
		{
			this.RushDush();
			return;
		}
		case 402:
		{
			this.RushRun();
			return;
		}
		case 403:
		{
			this.RushEndWait();
			return;
		}
		case 500:
		{
			this.QuakeTriger();
			// Short 0.1 s lead-in before QuakeProc reads the animation length.
			this._localActionTime = 0.1f;
			this._timeLineBlock = true;
			this._algoMode++;
			return;
		}
		case 501:
		{
			this.QuakeProc(0);
			if (this._animeRange > 0f)
			{
				return;
			}
			// On normal difficulty, a second quake follows at 9 life or less, and mode 502 adds a
			// third at 6 or less. Other difficulties get a single quake.
			if (this._life <= 9 && this._DiffMode == 0)
			{
				this.QuakeTriger();
				this._localActionTime = 0.1f;
				this._algoMode++;
				return;
			}
			this._timeLineBlock = false;
			this.CallReturn();
			return;
		}
		case 502:
		{
			this.QuakeProc(0);
			if (this._animeRange > 0f)
			{
				return;
			}
			if (this._life <= 6)
			{
				this.QuakeTriger();
				this._localActionTime = 0.1f;
				this._algoMode++;
				return;
			}
			this._timeLineBlock = false;
			this.CallReturn();
			return;
		}
		case 503:
		{
			this.QuakeProc(0);
			if (this._animeRange > 0f)
			{
				return;
			}
			this._timeLineBlock = false;
			this.CallReturn();
			return;
		}
		case 600:
		{
			this.LavaTriger();
			this._algoMode++;
			return;
		}
		case 601:
		{
			this.LavaAttack();
			return;
		}
		case 700:
		{
			this.VerticalJumpStart();
			this._algoMode++;
			return;
		}
		case 701:
		{
			this.VerticalJumpAttack();
			return;
		}
		default:
		{
			return;
		}
		}
	}

	private void setWorkDirection()
	{
		// Faces the player; equal x counts as the player being to the right.
		GameObject player = this._director._player;
		Vector3 position = base.transform.position;
		Vector3 position2 = player.transform.position;
		if (position2.x < position.x)
		{
			this._workDirection = -1;
		}
		else
		{
			this._workDirection = 1;
		}
		this.directionUpDate(this._workDirection);
	}

	private bool isTargetFind()
	{
		GameObject player = this._director._player;
		Vector3 position = base.transform.position;
		Vector3 position2 = player.transform.position;
		float num = Mathf.Abs(position.x - position2.x);
		// True only when the player is in front of the boss and 3.1 to under 7 units away. For
		// example, a boss at x 0 facing left finds a player at -5, but not one at -2 or at +5.
		if (num < 7f && num >= 3.1f && ((this._workDirection < 0 && position2.x < position.x) || (this._workDirection > 0 && position2.x > position.x)))
		{
			return true;
		}
		return false;
	}

	private bool uroruoMae()
	{
		float velx = this.moveSpeedNormal * (float)this._workDirection;
		this.LocalPysics(velx, 0f, false);
		Vector3 position = base.transform.position;
		this.animeSet("walk", "");
		// Passing ±14.5 toward the facing edge queues the vertical jump attack. Because the mode
		// stays 1, timeLineMove dispatches it on the same step.
		if ((this._workDirection < 0 && position.x < -14.5f) || (this._workDirection > 0 && position.x > 14.5f))
		{
			this._nextTriger = this.ATTACK_TRIGER_06;
			return false;
		}
		if (this.isTargetFind())
		{
			this.setModeCall(this.ATTACK_TRIGER_00, this._algoMode);
		}
		return true;
	}

	private bool uroruoUsiro()
	{
		float velx = this.moveSpeedNormal * (float)this._workDirection * -1f;
		this.LocalPysics(velx, 0f, false);
		this.animeSet("back", "");
		Vector3 position = base.transform.position;
		// Backing away moves against the facing, so the edge test uses the negated direction.
		if ((-this._workDirection < 0 && position.x < -14.5f) || (-this._workDirection > 0 && position.x > 14.5f))
		{
			this._nextTriger = this.ATTACK_TRIGER_06;
			return false;
		}
		if (this.isTargetFind())
		{
			this.setModeCall(this.ATTACK_TRIGER_00, this._algoMode);
		}
		return true;
	}

	private bool GamenHashi()
	{
		this.LocalPysics(0f, 0f, false);
		this.animeSet("wait", "");
		Vector3 position = base.transform.position;
		// When the boss stands at an edge facing inward and the player is more than 20 units away,
		// it switches to forward patrol.
		if (((this._workDirection > 0 && position.x < -14.5f) || (this._workDirection < 0 && position.x > 14.5f)) && this._targetRange > 20f)
		{
			this._algoMode = 1;
			return true;
		}
		if (this.isTargetFind())
		{
			this.setModeCall(this.ATTACK_TRIGER_00, this._algoMode);
		}
		return true;
	}

	private void WatchTargetRange()
	{
		Vector3 position = base.transform.position;
		Vector3 position2 = this._director._player.transform.position;
		this._targetRange = position2.x - position.x;
		if (this._targetRange < 0f)
		{
			this._targetRange *= -1f;
		}
	}

	private void ChangeDecideWalkDirection()
	{
		// Overrides the resumed mode whenever the player is far, so a distant player always draws
		// the boss forward.
		if (this._targetRange > 16f)
		{
			this._algoMode = 1;
		}
	}

	private void timeLine()
	{
		if (this._beforLife > this._life)
		{
			// A counterattack is armed when lost life crosses a band of three. For example, 10→9
			// gives 9/3=3 versus 8/3=2 and arms it, while 9→8 gives 2 versus 2 and does not.
			if ((this._beforLife - 1) / 3 > (this._life - 1) / 3)
			{
				this._CounterAttack = true;
			}
			// The armed counter waits until the boss is patrolling and nothing is queued; it then
			// queues mode 600 and skips this step's timer advance.
			if (this._algoMode < 100 && this._CounterAttack && this._nextTriger == -1)
			{
				this._nextTriger = this.ATTACK_TRIGER_05;
				this._CounterAttack = false;
				this._beforLife = this._life;
				return;
			}
		}
		this._beforLife = this._life;
		if (this._timeLineBlock)
		{
			return;
		}
		this._algoTime00 += Time.fixedDeltaTime;
		this._algoTime01 += Time.fixedDeltaTime;
		this._algoTime02 += Time.fixedDeltaTime;
		this._algoTime03 += Time.fixedDeltaTime;
		this._algoTime04 += Time.fixedDeltaTime;
		this._algoTime05 += Time.fixedDeltaTime;
		this._algoTime06 += Time.fixedDeltaTime;
		// An already queued attack stops new ones; below this point _nextTriger is -1, so each
		// threshold test passes on its timer alone.
		if (this._nextTriger >= 0)
		{
			return;
		}
		// When several timers are due on the same step, the later checks overwrite the earlier
		// ones, giving priority 700 over 500 over 200. The overwritten timer is still reset.
		if (this._algoTime00 >= 4f && this._nextTriger <= this.ATTACK_TRIGER_01)
		{
			this._algoTime00 = 0f;
			this._nextTriger = this.ATTACK_TRIGER_01;
		}
		if (this._algoTime04 >= 4.5f && this._nextTriger <= this.ATTACK_TRIGER_04)
		{
			this._algoTime04 = 0f;
			this._nextTriger = this.ATTACK_TRIGER_04;
		}
		if (this._algoTime06 >= 10f && this._nextTriger <= this.ATTACK_TRIGER_06)
		{
			this._algoTime06 = 0f;
			this._nextTriger = this.ATTACK_TRIGER_06;
		}
	}

	private void timeLineMove()
	{
		// Dispatches the queued attack and stores the current patrol mode to resume once the
		// attack calls CallReturn.
		if (this._nextTriger != -1)
		{
			this.setModeCall(this._nextTriger, this._algoMode);
			this._nextTriger = -1;
		}
	}

	private void setModeCall(int z_jump, int z_next)
	{
		this._algoModeReturn = z_next;
		this._algoMode = z_jump;
	}

	private void CallReturn()
	{
		this._algoMode = 0;
	}

	private bool attackTriger()
	{
		this.animeSet("attack2", "");
		this._localActionTime = 0.8f;
		this._localActionCount = 0f;
		return true;
	}

	private bool GanmaWaveTriger()
	{
		this.animeSetForce("attack4", "");
		this._localActionTime = 0.8f;
		this._localActionCount = 0f;
		return true;
	}

	private bool QuakeTriger()
	{
		this.animeSet("attack3", "");
		this._localActionTime = 0.8f;
		this._localActionCount = 0f;
		return true;
	}

	private bool QuakeProc(int z_countOfs)
	{
		if (this._localActionTime > 0f)
		{
			return false;
		}
		if (this._localActionCount == (float)z_countOfs)
		{
			// Phase 1: once the lead-in ends, the current animator state's length becomes the
			// range for the attack, and the impact is delayed by 0.8 s.
			AnimatorStateInfo currentAnimatorStateInfo = this._animater.GetCurrentAnimatorStateInfo(0);
			this._animeRange = currentAnimatorStateInfo.length;
			this._animeRange -= Time.fixedDeltaTime;
			this._localActionTime = 0.8f;
			this._localActionCount += 1f;
		}
		// Phase 2: the impact plays sound and camera shake, stuns the player, places an effect 2
		// units ahead and drops a rubble wave. z_countOfs shifts which count values these phases
		// match.
		if (this._localActionTime <= 0f && this._localActionCount == (float)(z_countOfs + 1))
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("hit01", 0);
			this._director.ShakeCameraV(10, 1f);
			this._director._player.GetComponent<Player>().GroundStunTriger(1f);
			Vector3 position = base.transform.position;
			this.PutQuakeEffect(this._direction, position.x + this._direction * 2, position.y);
			this.RubbleSetUp();
			this._localActionCount += 1f;
		}
		return true;
	}

	private bool LavaTriger()
	{
		this.animeSet("damage", "");
		this._localActionCount = 0f;
		this._localActionTime = 0.33333334f;
		return true;
	}

	private bool LavaAttack()
	{
		if (this._localActionTime <= 0f && this._localActionCount == 0f)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("break00", 0);
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit", 0);
			// Spawns enemy object 9 five units above the boss; when facing left, its rotation is
			// set by writing the quaternion's z component directly.
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this._director.GetEnemyObject(9));
			Vector3 position = base.transform.position;
			Vector3 position2 = gameObject.transform.position;
			position2 = position;
			position2.y += 5f;
			gameObject.transform.position = position2;
			if (this._direction == -1)
			{
				Quaternion localRotation = gameObject.transform.localRotation;
				localRotation.z = 2f / 3f;
				gameObject.transform.localRotation = localRotation;
			}
			this._localActionCount += 1f;
		}
		// Relies on _animeRange as left by the animation state; nothing in this method sets it.
		if (this._animeRange <= 0f)
		{
			this.CallReturn();
		}
		return false;
	}

	private bool VerticalJumpStart()
	{
		this.animeSet("jump1", "");
		this._localActionCount = 0f;
		this._localActionTime = 1f;
		this._timeLineBlock = true;
		return true;
	}

	private bool VerticalJumpAttack()
	{
		// Steps: 0 windup, 1 rising, 2 descending over the player's recorded x, 3 landing impact,
		// 4 aiming and throwing a rock, 5 waiting to finish.
		float localActionCount = this._localActionCount;
		float num = 0f;
		if (num.Equals(localActionCount))
		{
			if (this._localActionTime <= 0f)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("suburi", 0);
				Vector3 position = base.transform.position;
				Vector3 position2 = this._director._player.transform.position;
				// The player's x is recorded at takeoff; the boss jumps in place and does not
				// track later movement.
				this._targetSight = position2.x;
				this._startPos = position;
				this._targetPos = position;
				this._jumpTime = 1.8f;
				this._jumpTimeMax = this._jumpTime;
				this._localActionCount += 1f;
			}
		}
		else
		{
			num = 1f;
			if (num.Equals(localActionCount) || 2f.Equals(localActionCount))
			{
				Vector3 position4 = base.transform.position;
				this._jumpTime -= Time.fixedDeltaTime;
				if (this._jumpTime <= 0f)
				{
					this._jumpTime = 0f;
				}
				float num2 = 1f - this._jumpTime / this._jumpTimeMax;
				// Height is sin(progress·π)·28 above the takeoff y. For example, progress 0.5 at
				// 0.9 s puts the boss 28 units up, and progress 1 brings it back down.
				float num3 = Mathf.Sin(num2 * 3.1415927f) * 28f;
				position4.y = this._targetPos.y + num3;
				base.transform.position = position4;
				// At the peak the boss jumps horizontally to the recorded x and switches to the
				// falling animation, so it lands over where the player was at takeoff.
				if (this._jumpTime < this._jumpTimeMax / 2f && this._localActionCount.Equals(1f))
				{
					position4.x = this._targetSight;
					base.transform.position = position4;
					this.animeSet("jump2", "");
					this._localActionCount += 1f;
				}
				if (this._jumpTime <= 0f)
				{
					this.animeSet("attack1", "");
					this._localActionCount += 1f;
				}
			}
			else
			{
				num = 3f;
				if (num.Equals(localActionCount))
				{
					this.setWorkDirection();
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("hit01", 0);
					this._director.ShakeCameraV(10, 1f);
					this._director._player.GetComponent<Player>().GroundStunTriger(1f);
					this._attackGate._AttackTriger = false;
					this.RefreshAnimeRange();
					this._localActionTime = 1.7f;
					this._localActionCount += 1f;
				}
				else
				{
					num = 4f;
					if (num.Equals(localActionCount))
					{
						if (this._localActionTime > 0f)
						{
							// Aim keeps tracking the player for 1.7 s; after that, the last angle
							// is kept until the gate fires.
							this._attackAngle = this.GetTargetAngle();
						}
						if (this._attackGate._AttackTriger)
						{
							Vector3 position6 = base.transform.position;
							float num4 = 35f;
							bool z_mode = false;
							if (this._attackAngle > 0f)
							{
								// Upward shots, with a positive angle, get 40 instead of 35 as the
								// speed argument. The rock starts 2 units ahead and 8 up, matching
								// the origin used by GetTargetAngle.
								num4 += 5f;
							}
							z_mode = true;
							GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this._director.GetEnemyObject(10));
							EnemyBulletRock component = gameObject.GetComponent<EnemyBulletRock>();
							component.RegistParent(base.gameObject);
							component.SetStartPosition(this._direction, position6.x + this._direction * 2, position6.y + 8f, num4, this._attackAngle, z_mode);
							this._localActionCount += 1f;
						}
					}
					else
					{
						num = 5f;
						// Only here is the timeline released, so attack timers stay frozen for the
						// whole jump.
						if (num.Equals(localActionCount) && this._animeRange <= 0f)
						{
							this._timeLineBlock = false;
							this.CallReturn();
						}
					}
				}
			}
		}
		return false;
	}

	private float GetTargetAngle()
	{
		float num = 0f;
		Vector3 position = this._director._player.transform.position;
		Vector3 position2 = base.transform.position;
		float num2 = 0f;
		// The lead height grows by 1 per 4 units of the horizontal gap, plus 2.
		float num3 = position.x - position2.x;
		if (num3 < 0f)
		{
			num3 *= -1f;
		}
		// For example, a boss at (0,0) facing right and a player at (8,0) give a target of (8,4)
		// and an origin of (2,8), so atan2(-4,6) is about -33.7°.
		num2 = num3 / 4f + 2f;
		position.y += num2;
		position2.y += 8f;
		position2.x += (float)(2 * this._direction);
		float num4 = position.x - position2.x;
		num = Mathf.Atan2(position.y - position2.y, num4) * 57.29578f;
		// Facing right, the angle is clamped to between -70° and 80°.
		if (this._direction > 0)
		{
			if (num < -70f)
			{
				num = -70f;
			}
			if (num > 80f)
			{
				num = 80f;
			}
		}
		else
		{
			// Facing left, angles in (-110,0] snap to -110 and angles in [0,100) snap to 100,
			// keeping shots in the backward half. For example, the mirrored case gives -146.3° and
			// passes unchanged.
			if (num > -110f && num <= 0f)
			{
				num = -110f;
			}
			if (num < 100f && num >= 0f)
			{
				num = 100f;
			}
		}
		return num;
	}

	private void DamnageProc()
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		foreach (EnemyHitBody enemyHitBody in this._HitBodys)
		{
			// Only the first body reporting damage counts; both bodies are then reset and given
			// that hit ID, so one strike is taken once per step.
			if (num == 0)
			{
				num = enemyHitBody.GetDamage();
				if (num > 0)
				{
					num2 = enemyHitBody.GetHitID();
					num3 = enemyHitBody.GetAttackType();
					this._HitBodys[0].ResetDamage();
					this._HitBodys[0].SetHitID(num2);
					this._HitBodys[1].ResetDamage();
					this._HitBodys[1].SetHitID(num2);
				}
			}
		}
		if (num > 0)
		{
			Debug.Log(string.Concat(new object[]
			{
				"Damage Enable 01 : ",
				num3,
				" ",
				num2
			}));
			this.Damage(num3, num2);
		}
	}

	public override bool Damage(int z_attackType, int z_attackID)
	{
		// Hits during death or stun are ignored and return false.
		if (this._state == EnemyActionE01.EN_STATE.ST_DEATH || this._state == EnemyActionE01.EN_STATE.ST_STUN)
		{
			return false;
		}
		// A repeated attack ID is ignored, so a lingering hitbox deals damage once; an ID of -1 is
		// never deduplicated.
		if (this._hitID == z_attackID && z_attackID != -1)
		{
			return false;
		}
		this._hitID = z_attackID;
		this._life--;
		// Any attack type other than 0 costs three life instead of one.
		if (z_attackType != 0)
		{
			this._life--;
			this._life--;
		}
		if (this._life <= 0)
		{
			// Life is clamped at zero. The separate orb is then shown at a fixed spot, achievement
			// 19 is signalled and the death sequence starts once.
			this._life = 0;
			OrbSepControl componentInChildren = this._director.GetStageObjManager()._orbSep.GetComponentInChildren<OrbSepControl>();
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.SetPosition(0f, 6f, 1f);
			SingletonMonoBehaviour<AchievementManager>.Instance.TrigerWatch(19);
			this._state = EnemyActionE01.EN_STATE.ST_DEATH;
			if (this._deadMotionSeq == 0)
			{
				this._localActionCount = 0f;
				this._deadMotionSeq = 1;
			}
		}
		else
		{
			this._flashTime = 0.05f;
		}
		return true;
	}

	private void JumpMoveStart()
	{
		this.animeSet("jump_tame", "");
	}

	private void JumpMoveUp()
	{
		// Waits until the animator has left the jump_tame state before the arc begins.
		if (!this._animater.GetCurrentAnimatorStateInfo(0).IsName("jump_tame"))
		{
			Vector3 position = base.transform.position;
			this._startPos = position;
			if (this._workDirection < 0)
			{
				// The landing x is ±14, chosen by the walking direction.
				position.x = -14f;
			}
			else
			{
				position.x = 14f;
			}
			this._targetPos = position;
			this._jumpTime = 1f;
			this._jumpTimeMax = this._jumpTime;
			this._algoMode++;
		}
	}

	private bool JumpWait()
	{
		this._jumpTime -= Time.fixedDeltaTime;
		if (this._jumpTime <= 0f)
		{
			this._jumpTime = 0f;
		}
		float num = 1f - this._jumpTime / this._jumpTimeMax;
		// x moves linearly from start to target while y follows a 10-unit sine arc over 1 s; the
		// jump then drops straight to mode 0.
		float num2 = num * (this._targetPos.x - this._startPos.x) + this._startPos.x;
		float num3 = Mathf.Sin(num * 3.1415927f) * 10f;
		Vector3 position = base.transform.position;
		position.x = num2;
		position.y = this._targetPos.y + num3;
		base.transform.position = position;
		if (this._jumpTime <= 0f)
		{
			this._algoMode = 0;
			this.animeSet("wait", "");
			return true;
		}
		return false;
	}

	private void RushStart()
	{
		this.animeSet("attack2", "");
		this._localActionTime = 1.5f;
		this._localActionCount = 0f;
		this._algoMode++;
	}

	private void RushDush()
	{
		if (this._localActionTime <= 0f)
		{
			Vector3 position = base.transform.position;
			this._startPos = position;
			if (this._workDirection < 0)
			{
				position.x = -14f;
			}
			else
			{
				position.x = 14f;
			}
			this._targetPos = position;
			this._algoMode++;
		}
	}

	private void RushRun()
	{
		Vector3 position = base.transform.position;
		// Runs at 16 units per second; at a 0.02 s step that is 0.32 units per step until the boss
		// passes ±14.
		position.x += (float)this._workDirection * 16f * Time.fixedDeltaTime;
		base.transform.position = position;
		bool flag = false;
		if (this._workDirection < 0)
		{
			if (position.x < this._targetPos.x)
			{
				flag = true;
			}
		}
		else if (position.x > this._targetPos.x)
		{
			flag = true;
		}
		if (flag)
		{
			this._localActionTime = 0.1f;
			this.animeSet("wait", "");
			this._algoMode++;
		}
	}

	private void RushEndWait()
	{
		if (this._localActionTime <= 0f)
		{
			this._algoMode = 0;
			this.animeSet("wait", "");
		}
	}

	private void WaveShot()
	{
		Vector3 position = base.transform.position;
		GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this._director.GetEnemyObject(14));
		EnemyGanmaWave component = gameObject.GetComponent<EnemyGanmaWave>();
		component._director = this._director;
		// The wave spawns 3 units ahead at the boss's feet, with a matching quake effect at the
		// same spot.
		component.SetPosition(this._direction, position.x + this._direction * 3, position.y, 0);
		this.PutQuakeEffect(this._direction, position.x + this._direction * 3, position.y);
	}

	private void SwordShot()
	{
		Vector3 position = base.transform.position;
		GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this._director.GetEnemyObject(16));
		EnemyBulletSwordVigor component = gameObject.GetComponent<EnemyBulletSwordVigor>();
		component._director = this._director;
		// The bullet gets this boss as its parent, which gives it a path back to SwordEnd.
		component._parent = this;
		component.SetPosition(this._direction, position.x + (float)this._direction * 4.5f, position.y + 2.5f);
	}

	private bool DeathMotionSwordVigor()
	{
		// Does nothing until Damage has set _deadMotionSeq.
		if (this._deadMotionSeq == 0)
		{
			return false;
		}
		bool result = false;
		float localActionCount = this._localActionCount;
		float num = 0f;
		if (!num.Equals(localActionCount))
		{
			num = 1f;
			if (!num.Equals(localActionCount))
			{
				num = 2f;
				if (!num.Equals(localActionCount))
				{
					num = 3f;
					if (!num.Equals(localActionCount))
					{
						num = 4f;
						if (!num.Equals(localActionCount))
						{
							// Step 10, entered from step 4: after 0.2 s the dead animation plays
							// and the fade begins. The count then moves to 11, where no branch
							// matches.
							num = 10f;
							if (num.Equals(localActionCount))
							{
								if (this._localActionTime <= 0f)
								{
									this.animeSet("dead", "");
									this._deadMotionSeq = 100;
									this._localActionCount += 1f;
								}
								result = true;
							}
						}
						else
						{
							// Step 4 moves on either when its timer expires or as soon as SwordEnd
							// has set the sequence to 10.
							if (this._localActionTime <= 0f || this._deadMotionSeq == 10)
							{
								this.animeSetForce("attack5b", "");
								this._localActionTime = 0.2f;
								this._localActionCount = 10f;
							}
							result = true;
						}
					}
					else
					{
						// Step 3: after the 0.81 s swing, fires the sword shot and waits 0.5 s.
						if (this._localActionTime <= 0f)
						{
							this.SwordShot();
							SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow", 0);
							this._localActionTime = 0.5f;
							this._localActionCount += 1f;
						}
						result = true;
					}
				}
				else
				{
					// Step 2: faces the player again and starts the first sword swing for 0.81 s.
					if (this._localActionTime <= 0f)
					{
						this.setWorkDirection();
						this.animeSetForce("attack5a", "");
						this._localActionTime = 0.81f;
						this._localActionCount += 1f;
					}
					result = true;
				}
			}
			else
			{
				// Step 1: after the 1 s damage pose, faces the player and idles for 0.5 s.
				if (this._localActionTime <= 0f)
				{
					this.setWorkDirection();
					this.animeSetForce("wait", "");
					this._localActionTime = 0.5f;
					this._localActionCount += 1f;
				}
				result = true;
			}
		}
		else
		{
			// Step 0 runs immediately on the first death step; it faces the player and shows the
			// damage pose for 1 s.
			this.setWorkDirection();
			this._deadMotionFlashTime = 0f;
			this.animeSetForce("damage", "");
			this._localActionTime = 1f;
			this._localActionCount += 1f;
			result = true;
		}
		// During steps 0–3, every 8 physics steps adds 2 steps' worth of flash, giving a blinking
		// effect.
		if (this._localActionCount < 4f)
		{
			this._deadMotionFlashTime -= Time.fixedDeltaTime;
			if (this._deadMotionFlashTime <= 0f)
			{
				this._flashTime += Time.fixedDeltaTime * 2f;
				this._deadMotionFlashTime = Time.fixedDeltaTime * 8f;
			}
		}
		// Upward velocity is dropped so the body can only settle downward while dying.
		if (this.velocity.y > 0f)
		{
			this.velocity.y = 0f;
		}
		this.LocalPysics(0f, this.velocity.y, true);
		return result;
	}

	private void flashWork()
	{
		if (this._flashTime > 0f)
		{
			this._flashTime -= Time.fixedDeltaTime;
			Material material = this._sprite.material;
			if (this._flashTime <= 0f)
			{
				this._flashTime = 0f;
				material.SetFloat("_Sat", 1f);
				material.SetFloat("_Val", 1f);
				return;
			}
			// While flashing, saturation drops to 0 and brightness takes the global flash value;
			// both return to 1 when the time runs out.
			material.SetFloat("_Sat", 0f);
			material.SetFloat("_Val", GameDirector._FlashValue);
		}
	}

	private void UI_SetUp()
	{
		GameObject battleUI = this._director.GetBattleUI();
		battleUI.SetActive(true);
		this._lifeGage = battleUI.GetComponentInChildren<Slider>();
		battleUI.GetComponentInChildren<TextMeshProUGUI>().text = "Bronze Golem";
		// Outside an event the gauge jumps to full on the next UI_Proc. After an entrance it
		// starts at 0 and fills by 10 per step, reaching full in 100 steps.
		this._LifeGain = 1000f;
		if (GameDirector._bossEventPlay)
		{
			this._LifeGain = 0f;
		}
		this._lifeGage.value = 0f;
	}

	private void UI_Proc()
	{
		// Integer arithmetic truncates: 7 life out of 15 gives 7000/15 = 466.
		float num = (float)(this._life * 1000 / this._lifeMax);
		if (this._LifeGain < num)
		{
			this._LifeGain += 10f;
			if (this._LifeGain > num)
			{
				this._LifeGain = num;
			}
		}
		if (this._LifeGain > num)
		{
			this._LifeGain -= 10f;
			if (this._LifeGain < num)
			{
				this._LifeGain = num;
			}
		}
		this._lifeGage.value = this._LifeGain / 1000f;
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Only during the rush modes does touching a Wall-tagged BatServant destroy it.
		if (this._algoMode >= 400 && this._algoMode < 500 && collision.tag == "Wall")
		{
			BatServant component = collision.GetComponent<BatServant>();
			if (component)
			{
				component.DestroyTriger(1);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("shothit", 0);
			}
		}
	}

	private bool ReadyEvent()
	{
		if (!GameDirector._bossEventPlay)
		{
			return false;
		}
		this._localEventTimer += Time.fixedDeltaTime;
		float num = 5f;
		int readyEventSeq = this._ReadyEventSeq;
		switch (readyEventSeq)
		{
		case 0:
		{
			// The real spot becomes the landing target, and the boss is lifted to y 25 facing
			// left.
			Vector3 position = base.transform.position;
			this._targetPos.x = position.x;
			this._targetPos.y = position.y;
			this._startPos.x = position.x;
			this._startPos.y = 25f;
			position.x = this._startPos.x;
			position.y = this._startPos.y;
			base.transform.position = position;
			this._workDirection = -1;
			this.directionUpDate(this._workDirection);
			this.animeSet("in1", "");
			this._ReadyEventSeq++;
			break;
		}
		case 1:
			// Holds at this step until the director enters the boss-ready state.
			if (this._director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
			{
				this._localEventTimer = 0f;
				this._director._player.GetComponent<Player>().StartEffect();
				this._ReadyEventSeq++;
			}
			break;
		case 2:
			if (this._localEventTimer >= 1.5f)
			{
				// From here the script goes directly to step 5.
				this._ReadyEventSeq = 5;
			}
			break;
		case 3:
		case 4:
			break;
		case 5:
			this.RubbleSetUpEvent();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("se0027", 0);
			this._localEventTimer = 0f;
			this._ReadyEventSeq++;
			break;
		case 6:
			if (this._localEventTimer >= 1f)
			{
				this._localEventTimer = 0f;
				this._ReadyEventSeq++;
			}
			break;
		case 7:
			this.RubbleGenerater();
			if (this._localEventTimer >= 1.5f)
			{
				// Starting the fall at one increment means the first step drops 5 ×
				// fixedDeltaTime, which is 0.1 at a 0.02 s step.
				this._locaqlGravity = num * Time.fixedDeltaTime;
				this._ReadyEventSeq++;
			}
			break;
		case 8:
		{
			Vector3 position2 = base.transform.position;
			position2.y -= this._locaqlGravity;
			// Landing snaps the boss to y -4, stuns the player and shakes the camera.
			if (position2.y <= -4f)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Heavyblow", 0);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("hit01", 0);
				this._director.ShakeCameraV(10, 1f);
				this._director._player.GetComponent<Player>().GroundStunTriger(1f);
				this.animeSet("in2", "");
				position2.y = -4f;
				this._localEventTimer = 0f;
				this._ReadyEventSeq++;
			}
			base.transform.position = position2;
			this._locaqlGravity += num * Time.fixedDeltaTime;
			break;
		}
		case 9:
			if (this._localEventTimer >= 1f)
			{
				this._localEventTimer = 0f;
				this._ReadyEventSeq = 20;
			}
			break;
		case 20:
			this._localEventTimer = 0f;
			this._ReadyEventSeq++;
			break;
		case 21:
			if (this._localEventTimer >= 0.5f)
			{
				this.UI_SetUp();
				// Clearing the flag ends the entrance, though this step still returns true; the
				// fight starts on the next step.
				GameDirector._bossEventPlay = false;
				this._localEventTimer = 0f;
				this._ReadyEventSeq++;
			}
			break;
		}
		return true;
	}

	private void AttackSlidePower(float z_pow)
	{
		this._attackSlidePower = z_pow;
	}

	private void AttackSlide()
	{
		float num = 1f;
		// Power falls by 1 per second and is applied each step as a direct position offset in the
		// facing direction.
		if (this._attackSlidePower > 0f)
		{
			this._attackSlidePower -= num * Time.fixedDeltaTime;
			if (this._attackSlidePower < 0f)
			{
				this._attackSlidePower = 0f;
			}
			Vector3 position = base.transform.position;
			position.x += this._attackSlidePower * this._direction;
			base.transform.position = position;
		}
	}

	private void RubbleSetUp()
	{
		int[] array = new int[16];
		for (int i = 0; i < 16; i++)
		{
			array[i] = i;
		}
		// Only the first eight entries are shuffled, and the partner index is always different
		// from the first. Entry 8 therefore stays 8.
		for (int i = 0; i < 100; i++)
		{
			int num = UnityEngine.Random.Range(0, 8);
			int num2 = (UnityEngine.Random.Range(1, 7) + num) % 8;
			int num3 = array[num];
			array[num] = array[num2];
			array[num2] = num3;
		}
		float num4 = UnityEngine.Random.Range(0.2f, 2.3f);
		for (int i = 0; i < 9; i++)
		{
			// Lanes are 3.5 apart, offset by a random 0.2–2.3 plus 0.75. For example, lane 0 with
			// an offset of 1 gives -14.25, and lane 8 gives 13.75.
			float num5 = (float)array[i] * 3.5f - 16f + num4 + 0.75f;
			this._rubbleX[i + 7] = num5;
		}
		// Nine rocks fill slots 7–15, and RubbleGenerater drops them one at a time from the
		// starting slot.
		this._rubbleCount = 7;
		this._rubbleTimer = 0f;
	}

	private void RubbleGenerater()
	{
		this._rubbleTimer -= Time.fixedDeltaTime;
		if (this._rubbleTimer <= 0f && this._rubbleCount < 16)
		{
			float num = this._rubbleX[this._rubbleCount];
			GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this._director.GetEnemyObject(12));
			Vector3 position = gameObject.transform.position;
			position.x = num;
			position.y = 25f;
			gameObject.transform.position = position;
			this._rubbleTimer = UnityEngine.Random.Range(0.01f, 0.1f);
			this._rubbleCount++;
		}
	}

	private void RubbleSetUpEvent()
	{
		int[] array = new int[8];
		for (int i = 0; i < 8; i++)
		{
			array[i] = i;
		}
		for (int i = 0; i < 100; i++)
		{
			// Both random draws exclude their upper bound, so the first index is 0–6 and the
			// offset is 1–5.
			int num = UnityEngine.Random.Range(0, 7);
			// Event rubble uses slots 8–15, a range that differs from RubbleSetUp's.
			int num2 = (UnityEngine.Random.Range(1, 6) + num) % 8;
			int num3 = array[num];
			array[num] = array[num2];
			array[num2] = num3;
		}
		for (int i = 0; i < 8; i++)
		{
			int num4 = array[i];
			// Lanes are 1.5 apart from x 3.75 up to about 15.25, so the entrance rubble lands on
			// the boss's right side.
			float num5 = UnityEngine.Random.Range(0.75f, 1.75f) + (float)num4 * 1.5f + 3f;
			this._rubbleX[i + 8] = num5;
		}
		this._rubbleCount = 8;
		this._rubbleTimer = 0f;
	}

	private void PutQuakeEffect(float z_dir, float z_posx, float z_posy)
	{
		GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(this._director.GetExObject(13));
		Vector3 position = gameObject.transform.position;
		position.x = z_posx;
		position.y = z_posy;
		gameObject.transform.position = position;
		if (z_dir < 0f)
		{
			// A negative direction mirrors the effect by setting its x scale to -1.
			Vector3 localScale = gameObject.transform.localScale;
			localScale.x = -1f;
			gameObject.transform.localScale = localScale;
		}
	}

	public void SwordEnd()
	{
		// Lets death step 4 move on without waiting for its timer.
		this._deadMotionSeq = 10;
	}

	/// <summary>
	/// Defaults to 1 until Start replaces it with the starting life.
	/// </summary>
	private int _lifeMax = 1;

	private int _workDirection = -1;

	/// <summary>
	/// -1 means no attack is queued; any other value is a mode number to jump to.
	/// </summary>
	private int _nextTriger = -1;

	/// <summary>
	/// Attack trigger values are _algoMode case numbers: 100 melee, 200 wave, 500 quake, 600 lava
	/// counter and 700 vertical jump.
	/// </summary>
	private int ATTACK_TRIGER_00 = 100;

	private int ATTACK_TRIGER_01 = 200;

	private int ATTACK_TRIGER_04 = 500;

	private int ATTACK_TRIGER_05 = 600;

	private int ATTACK_TRIGER_06 = 700;
}
