/*
 * A projectile that a Player spawns and sets up through setDirection and SetUQID. Each physics
 * step it moves horizontally or vertically at _speed. FixedUpdate waits until both _parent and its
 * GameDirector exist. It destroys the bat on a tutorial restart and pauses it while progress is
 * blocked. Once _onBlock is set, it spawns an end particle and destroys the bat before moving.
 * _onBlock is set either by the child ChargeBatBody reporting a hard block or by OnTriggerEnter2D.
 * That method damages enemies using _uqID and clears soft tiles through blockBaster.
 */
using UnityEngine;

public class ChargeBat : MonoBehaviour
{
	protected float _direction = 1.0f;
	/// <summary>
	/// A nonzero value makes the bat move along y instead of x; a positive value also changes how
	/// the collider is sized.
	/// </summary>
	protected float _vDirection;

	public float _speed = 10.0f;
	public Player _parent;
	/// <summary>
	/// Passed to every Damage call; stays -1 until SetUQID is called.
	/// </summary>
	protected int _uqID = -1;

	/// <summary>
	/// Trigger contacts are handled only while this is 0; a soft-block hit sets it to 2, which
	/// ignores every later contact.
	/// </summary>
	protected int _workState = 0;
	protected bool _onBlock = false;
	protected BoxCollider2D _colider;
	/// <summary>
	/// Counts physics steps: 2 becomes 1 on the first step (no resize) and 0 on the second, when
	/// the collider resize starts; it keeps going down, so the resize repeats every later step.
	/// </summary>
	protected int _startCount = 2 ;
	protected GameDirector _director;
	protected bool _enemyHit = false;

	public ChargeBatBody _body;




	void Awake()
	{
		_colider = GetComponent<BoxCollider2D>();
	}
	protected void Start()
	{
		_director = _parent.GetGameDirector();
	}

	protected void FixedUpdate()
	{
		if (_parent == null)
		{
			return;
		}
		if (_director == null)
		{
			// Retries the lookup that Start may have missed; movement begins only on the next
			// step.
			_director = _parent.GetGameDirector();
			return;
		}

		if ( _director.isTutrialRestart())
		{
			Destroy( gameObject );
			return;
		}

		if( _director.isProggressBlock())
		{
			return ;
		}

		if (!_onBlock)
		{
			if( _body.isHitHardBlick())
			{
				_onBlock = true;
			}
		}


		// _onBlock may have been set during the previous step by the body or a trigger; either way
		// the bat ends here without moving again.
		if (_onBlock)
		{
			putEndParticle();
			Destroy(gameObject);
			return;
		}


		_startCount--;
		if (_startCount <= 0)
		{
			// Replaces the 1.0×2.1 size that setDirection gives upward bats: width 1.459 with x
			// offset 0.001 when going up, otherwise 1.50; height is always 1.50.
			Vector2 size = _colider.size;
			if (_vDirection > 0)
			{
				size.x = 1.459f;
				Vector2 ofs = _colider.offset;
				ofs.x = 0.001f;
				_colider.offset = ofs;
			}
			else
			{
				size.x = 1.50f;
			}
			size.y = 1.50f;
			_colider.size = size;
		}

		Vector3 pos = transform.position;
		// Vertical movement wins over horizontal; with _speed 10 and a fixed step of 0.02 the bat
		// moves 0.2 units per step.
		if (_vDirection != 0)
		{
			pos.y += _speed * Time.fixedDeltaTime * _vDirection;
		}
		else
		{
			pos.x += _speed * Time.fixedDeltaTime * _direction;
		}
		transform.position = pos;
	}

	private void OnTriggerEnter2D(Collider2D z_collision)
	{
		if (_workState != 0)
		{
			return;
		}
		if (_parent == null)
		{
			return;
		}

		if (z_collision.tag == "Enemy")
		{
			if ( _enemyHit == false )
			{
				EnemyActionE01 paa = z_collision.GetComponent<EnemyActionE01>();
				EnemyBullet pba = z_collision.GetComponent<EnemyBullet>();
				BulletShield pbs = z_collision.GetComponent<BulletShield>();
				MapObject pmo = z_collision.GetComponent<MapObject>();
				EnemyHead   ph = z_collision.GetComponent<EnemyHead>();
				EdgeColiderFromLaser el = z_collision.GetComponent<EdgeColiderFromLaser>();
				EnemyNormalWeapon    pnw = z_collision.GetComponent<EnemyNormalWeapon>() ;

				// Every early return here leaves _enemyHit false, so a rejected or ignored contact
				// does not use up the bat's single enemy hit.
				if( ph != null )
				{
					if( ! ph.Damage( 0, _uqID ) )
					{
						return ;
					}
				}

				if( el != null )
				{
					return;
				}

			
				// A shield always absorbs the contact; the bat ends, with the shield's sound, only
				// when _BulletCancel is set.
				if( pbs)
				{
					if( pbs._BulletCancel)
					{
						pbs.emitSE();
						_onBlock = true;
					}
					return;
				}
				// A rejected Damage ignores the contact; a stun-sound enemy ends the bat without
				// the shot-hit sound and without setting _enemyHit.
				if ( paa != null)
				{
					if (paa.Damage(0, _uqID) == false)
					{
						return;
					}
					Debug.Log("enemy hit " + paa._enName);
					if (paa.isStunSound())
					{
						_onBlock = true;
						return;
					}
				}
				if( pba != null)
				{
					if (pba.Damage(0, _uqID) == false)
					{
						return;
					}
				}


				// MapObject and EnemyNormalWeapon contacts neither count as a hit nor stop the
				// bat, though a component checked earlier on the same collider may already have
				// taken damage.
				if( pmo != null)
				{
					return;
				}

				if( pnw ){
					return ;
				}

				_enemyHit = true;
				SoundManager.Instance.PlaySe("shothit");
				_onBlock = true;
			}
		}

		if (z_collision.name == "Soft")
		{
			if (_onBlock == false)
			{
				// blockBaster reports whether any tile was removed, which picks the break sound
				// over the plain hit sound.
				_workState = 2;
				if (blockBaster() == true)
				{
					SoundManager.Instance.PlaySe("break00");
				}
				else
				{
					SoundManager.Instance.PlaySe("shothit");
				}
				_onBlock = true;
			}
		}

	}


	/// <summary>
	/// Needs _colider, so it must run after Awake.
	/// </summary>
	public virtual void setDirection(float z_dir, float z_vdir)
	{
		_direction = z_dir;
		_vDirection = z_vdir;
		if (_vDirection > 0)
		{
			_colider.size = new Vector2(1.0f, 2.1f);
		}
	}

	public float getDir()
	{
		return _direction;
	}
	public float getVDir()
	{
		return _vDirection;
	}


	/// <summary>
	/// Clears every soft tile in a box ahead of the bat. Example: a horizontal bat with direction 1
	/// at (3.2, 5.0) gives x1 = 4.8. xL = 4.25 floors to 4 and xR = 5.351 floors to 5. yU = 5.55
	/// floors to 5 and yD = 4.45 floors to 4. So cells x 4..5, y 4..5 are cleared. An upward bat
	/// looks 1.6 above with a 0.75 half-width instead. Each removed tile spawns GetExObject(0) at
	/// the cell's integer coordinates.
	/// </summary>
	protected bool blockBaster()
	{

		UnityEngine.Tilemaps.Tilemap tilemapL = _parent._softTile;

		float range = 0.55f;
		float offsetX = 0.0f;
		float offsetY = 0.0f;

		if (_vDirection > 0)
		{
			range = 0.75f;
			offsetY = 1.6f;
		}
		else
		{
			offsetX = (_direction) * 1.6f;
		}
		float x1 = transform.position.x + offsetX;

		float y1 = transform.position.y + offsetY;


		float xL = x1 - range;
		float yU = y1 + 0.55f;
		float xR = x1 + range + 0.001f;
		float yD = y1 - 0.55f;
		int l = (int)Mathf.Floor(xL);
		int u = (int)Mathf.Floor(yU);
		int r = (int)Mathf.Floor(xR);
		int d = (int)Mathf.Floor(yD);

		bool isBreakSound = false;

		for (int i = l; i <= r; i++)
		{
			for (int j = u; j >= d; j--)
			{
				Vector3Int p = new Vector3Int(i, j, 0);
				if (tilemapL.GetTile(p))
				{
					tilemapL.SetTile(p, null);
					GameObject op = GameObject.Instantiate(_parent.GetGameDirector().GetExObject(0));
					Vector3 pos = op.transform.position;
					pos.x = i;
					pos.y = j;
					op.transform.position = pos;
					isBreakSound = true;

				}
			}
		}

		return isBreakSound;

	}

	public void SetUQID(int z_id)
	{
		_uqID = z_id;
	}

	public int GetUqID()
	{
		return _uqID;
	}

	/// <summary>
	/// Uses the cached _director, which FixedUpdate has confirmed before calling this; the particle
	/// appears 0.5 above the bat.
	/// </summary>
	protected void putEndParticle()
	{
		GameObject op = GameObject.Instantiate(_director.GetExObject(2));
		Vector3 pL = transform.position;
		Vector3 pos = op.transform.position;
		pos = pL;
		pos.y += 0.5f;
		op.transform.position = pos;
	}

}
