/*
 * Drops an orb from SetPosition and lets a player or an EnemyActionE07 collect it by touch once
 * its drop time has run out. FixedUpdate moves it with gravity through Controller2DEN, but returns
 * early while paused, during a progress block, during the wait and then during the 0.5 s drop
 * time, counting each timer down only while the earlier checks pass.
 */
using UnityEngine;

/// <summary>
/// 分離オーブ
/// </summary>
public class OrbSepControl : MonoBehaviour
{
	public int              _mapObjectType;         //0:砂時計 1:オーブ
    protected Controller2DEN controller;

	//	速度
	private Vector2			_velocity;
	//	重力
	private float			_gravity;
	//	ドロップ演出時間
	private float			_doropTime;
	//	待機時間
	private float			_wait;

	//	参照
	private GameDirector	_director;

	// Use this for initialization
	void Start()
	{
		GameObject obj = GameObject.Find("Director");
		if( obj )
		{
			_director = obj.GetComponent<GameDirector>();
		}

		controller = GetComponent<Controller2DEN>();
		controller._flying = false;
		_velocity = new Vector2( 0.0f, 0.0f );

		// 重力=-16 / (0.4 * 0.4)
		_gravity = -16 / Mathf.Pow( 0.4f, 2.0f );
		// -16 / 0.16 gives -100, halved here to -50 units per second squared.
		_gravity /= 2.0f;
	}

	void FixedUpdate()
	{
		if( _director.isPause() )
		{
			return;
		}

		//	ゲーム進行演出ブロック中
		if (_director.isProggressBlock())
		{
			return;
		}

		//	待機中
		if( _wait > 0.0f )
		{
			_wait -= Time.fixedDeltaTime;
			return;
		}

		//	ドロップ演出中
		if( _doropTime > 0.0f )
		{
			_doropTime -= Time.fixedDeltaTime;
			return;
		}

		LocalPysics();
	}

    protected void LocalPysics()
    {
		_velocity.x = 0.0f;
		// Clearing y on the ground stops gravity from piling up while the orb rests.
		if (controller.collisions.below)
		{
			_velocity.y = 0.0f;
		}

		//	重力加速度更新
		_velocity.y += _gravity * Time.fixedDeltaTime;

		//	速度に合わせて移動
		controller.Move( _velocity * Time.fixedDeltaTime, false );
	}

	/// <summary>
	///	初期配置
	/// </summary>
	public void SetPosition( float z_x, float z_y, float z_wait = 0.0f )
	{
		Vector3 pos			= new Vector3( z_x, z_y, 0.0f );

		_velocity.x			= 0.0f;
		// With a 0.02 s step, this upward 10 drops to 9 after one physics step, so the orb rises
		// for about 0.2 s before falling.
		_velocity.y			= 10.0f;

		transform.position	= pos;

		//	ドロップ演出時間
		_doropTime			= 0.5f;

		//	朝ローダー落下時SE
		SoundManager.Instance.PlaySe("se0035");

		//	待機時間
		_wait				= z_wait;
	}

	void OnTriggerStay2D(Collider2D collision)
	{
		Player player = collision.GetComponent<Player>();
		PlayerZasha zasha = collision.GetComponent<PlayerZasha>();
		if( zasha )
		{
			player = zasha.GetPlayerOne().GetComponent<Player>();
		}

		if (player)
		{
			//	ドロップ演出中ではない
			if ( _doropTime <= 0 )
			{
				//	回収SE
				SoundManager.Instance.PlaySe("se0036");

				//	オーブ回収通知
				player.GetOrb();

				gameObject.SetActive( false );
			}
		}
		else
		{
			EnemyActionE07 enemy = collision.GetComponent<EnemyActionE07>();
			if( enemy && _doropTime <= 0 )
			{
				// Only a true result from GetOrb removes the orb.
				if( enemy.GetOrb() == true )
				{
					SoundManager.Instance.PlaySe("se0037");
					gameObject.SetActive( false );
				}
			}
		}
	}
}
