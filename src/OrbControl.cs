/*
 * Gives a room key to a player touching the orb and opens both doors, or lets a touching enemy
 * lock it, but only while _state is 0. Claiming sets _state to 1, which nothing here resets, so
 * the orb is claimed at most once. A PlayerZasha collider counts as its first player, and a player
 * holding an orb overrides a lock. After the claim, Update drives the light color cycle each frame
 * if Awake found the light child.
 */
using UnityEngine;
using SpriteGlow;

/// <summary>
/// オーブコントローラ
/// 重低音基準で気持ちいいと思った見た目の再生速度が
/// SE再生速度と同時刻ぽいのでanimatorに実装しました
/// 鍵取得時演出追加
/// </summary>
public class OrbControl : MonoBehaviour
{
	/// <summary>最上位オブジェクト</summary>
	public GameObject	_top;
	/// <summary>ロック状態フラグ</summary>
	public bool			_lock;
	/// <summary>専用ドアオブジェクト</summary>
	public DoorControl	_door;
	/// <summary>別ドアオブジェクト</summary>
	public DoorControl	_AnotherDoor;

	//	ステート
	private int				_state;
	//	見た目コンポ
	private Animator		_orb;
	//	光アニメーション定義
	private SpriteGlowEffect _glow;
	//	LightOver
	private Light			_glowOver;
	//	SpriteOver
	private SpriteRenderer	_glowOver2;
	//	変化時間
	private float			_colorTypeTime;
	//	変化番号
	private int				_colorType;

	// Use this for initialization
	void Awake()
	{
		// _top must have a Light as child 0 and a SpriteRenderer as child 1; it stays hidden until
		// the orb is claimed.
		_orb	 = GetComponent<Animator>();
		if( _top != null )
		{
			_glow	 = _top.GetComponent<SpriteGlowEffect>();
			_glowOver=_top.transform.GetChild(0).gameObject.GetComponent<Light>();
			_glowOver2=_top.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>();
			_top.SetActive( false );
		}
	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if( _state == 1 && _glowOver != null )
		{
			OrbColorAnime();
		}
	}
	void OnTriggerStay2D(Collider2D collision)
	{
		if( _state == 0 )
		{
			Player player = collision.GetComponent<Player>();
			PlayerZasha zasha = collision.GetComponent<PlayerZasha>();
			if( zasha )
			{
				player = zasha.GetPlayerOne().GetComponent<Player>();
			}

			if( player && player.isOrbHave() )
			{
				_lock = false;
			}

			if( player && _lock == false )
			{
				player.GetRoomKey();
				_state = 1;
				SoundManager.Instance.PlaySe("se0038");
				if( _top != null )
				{
					// IsName guards keep an already playing state from restarting.
					if( !_orb.GetCurrentAnimatorStateInfo(0).IsName("orb_ani_lost")){ _orb.Play("orb_ani_lost"); }
					_top.SetActive( true );
					_top.GetComponent<Animator>().Play( "on" );
				}
				else
				{
					if( !_orb.GetCurrentAnimatorStateInfo(0).IsName("orb_ani_on")){ _orb.Play("orb_ani_on"); }
				}
				// Neither door is null-checked, so both must be assigned.
				_door.Open();

				//	別ドアオブジェクト
				_AnotherDoor.Open();
				// Returning skips the enemy check, which would otherwise still see _lock as false
				// in this call.
				return;
			}

			// Reached with _lock false only when no player touched the orb.
			if( _lock == false )
			{
				EnemyActionE07 enemy = collision.GetComponent<EnemyActionE07>();
				if( enemy )
				{
					OrbLock();
					SoundManager.Instance.PlaySe("se0037");
					enemy.GetOrb();
				}
			}
		}
	}

	/// <summary>
	/// オーブロック
	/// falseの時、既にロックされていたことを示す
	/// </summary>
	public bool OrbLock()
	{
		// True only when it locks an unlocked orb in state 0; an orb that is already locked or
		// claimed returns false.
		if( _state == 0 )
		{
			if( _lock == false )
			{
				if( !_orb.GetCurrentAnimatorStateInfo(0).IsName("orb_ani_lost")){ _orb.Play("orb_ani_lost"); }
				_lock = true;
				return true;
			}
			_lock = true;
		}
		return false;
	}
	public void OrbUnLock()
	{
		if( _state == 0 )
		{
			if( _lock == true )
			{
				if( !_orb.GetCurrentAnimatorStateInfo(0).IsName("off")){ _orb.Play("off"); }
			}

			_lock = false;
		}
	}

	/// <summary>
	/// オーブのアニメーションを制御する
	/// いちいち色を変化させている
	/// </summary>
	void OrbColorAnime()
	{
		_colorTypeTime 		+= Time.deltaTime;
		Color color			= _glowOver.color;
		float time			= 1.0f;

		// Case 0 starts every channel at 0.2, then each case ramps one channel between 0.2 and 1
		// over one second: r up, g up, r down, r up, g down, after which case 5 restarts at case
		// 2.
		switch( _colorType )
		{
		case 0:
			color.r			= 0.2f;
			color.g			= 0.2f;
			color.b			= 0.2f;
			_colorTypeTime	= 0.0f;

			_colorType++;
			break;
		case 1:
			float timeRate1	= (_colorTypeTime / time);

			// At 0.5 s, timeRate1 is 0.5 and r is 0.5 * 0.8 + 0.2 = 0.6.
			color.r 		= timeRate1 * (1.0f - 0.2f) + (0.2f);

			if( timeRate1 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType ++;
			}
			break;
		case 2:
			float timeRate2	= (_colorTypeTime / time);

			color.g 		= timeRate2 * (1.0f - 0.2f) + (0.2f);

			if( timeRate2 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType ++;
			}
			break;
		case 3:
			float timeRate3	= (_colorTypeTime / time);

			color.r 		= (1.0f) - (timeRate3 * (1.0f - 0.2f));

			if( timeRate3 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType ++;
			}
			break;
		case 4:
			float timeRate4	= (_colorTypeTime / time);

			color.r 		= timeRate4 * (1.0f - 0.2f) + (0.2f);

			if( timeRate4 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType ++;
			}
			break;
		case 5:
			float timeRate5	= (_colorTypeTime / time);

			color.g 		= (1.0f) - (timeRate5 * (1.0f - 0.2f));

			if( timeRate5 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType ++;

				_colorType		= 2;
			}
			break;
		case 6:
			float timeRate6	= (_colorTypeTime / time);

			color.r 		= timeRate6 * (1.0f - 0.2f) + (0.2f);

			if( timeRate6 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType ++;
			}
			break;
		case 7:
			float timeRate7 = (_colorTypeTime / time);

			color.b 		= (1.0f) - (timeRate7 * (1.0f - 0.2f));

			if( timeRate7 >= 1)
			{
				_colorTypeTime	= 0.0f;

				_colorType		= 2;
			}
			break;
		}

		_glowOver.color = color;
	}
}
