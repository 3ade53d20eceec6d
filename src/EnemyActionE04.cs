/*
 * Drives a wall-crawling enemy that clings to the floor, walls or ceiling and walks around their
 * corners in half-unit steps. FixedUpdate first applies stun and initial-placement corrections,
 * then calls MoveProc. MoveProc picks one of two ray-probe sets to test for surface contact. With
 * contact, fixMove pulls the body against the surface, plans a step from the probe results,
 * interpolates toward it and turns the sprite to match. Without contact, the body falls under
 * gravity. Race type 2 also runs a timed sequence: it vanishes, moves at high speed while
 * invisible, reappears, and ignores damage meanwhile.
 */
using UnityEngine;
using Rewired;

/// <summary>
/// Every angle in this class is in degrees, measured clockwise from straight up, because directions
/// are built as (sin a, cos a): 0 is up, 90 is +x, 180 is down and 270 is -x.
/// </summary>
public class EnemyActionE04 : EnemyActionE01 
{
	//---------------------------------
	// 【定義】
	//---------------------------------
	
	// 先頭方向
	float[,] _wallDist = new float[2,8];
	/// <summary>
	/// Together with _wallDist these hold per-ray contact results from wallCheck00/wallCheck01.
	/// Only row _checkTurn is used, and only slots 0–5 are written; slot 2 is the ray toward the
	/// clung surface that fixMove reads.
	/// </summary>
	bool[,] _wallHit = new bool[2,8];
	/// <summary>
	/// Heading in degrees. moveDirectionRefresh eases it toward the actual step direction, so it
	/// can differ from the snapped _moveAngleF.
	/// </summary>
	float _frontDirection = 90.0f;
	/// <summary>
	/// Direction from the body to the surface it clings to, kept as _frontDirection + 90*_direction
	/// wrapped into [0,360). With _direction 1 and heading 90 it is 180, meaning standing on a
	/// floor.
	/// </summary>
	float _stuckDirection = 180.0f;
	[Header("=個別パラメータ=")]
	public GameObject _draw;
	bool _firstWork = true;
	/// <summary>
	/// firstDistance decrements this before testing it, so placement is first attempted on the
	/// third FixedUpdate (2→1, 1→0, 0→-1).
	/// </summary>
	int _firstWorkCount = 2;
	/// <summary>
	/// Sub-step of the race-type-2 sequence: 0 start fading, 1 wait for fade, 10 fast invisible
	/// movement, 20 reappear.
	/// </summary>
	int _localState = 0;
	/// <summary>
	/// Set to 0 in Start and not changed here, so the first row of the wall arrays is the one
	/// always used.
	/// </summary>
	int _checkTurn = 0;
	float _localLotate;

	// 行動方法
	int _actionState = 0;
	/// <summary>
	/// Seconds left in the current action state, counted down in FixedUpdate and clamped at 0 so
	/// the exact ==0.0f checks can fire.
	/// </summary>
	float _actionStateTimer = 0;

	// 移動関係
	int _moveSeq = 0;
	/// <summary>
	/// With _moveSeq (0 = plan a step, 1 = moving), these time one interpolated step from _basePos
	/// to _nextPos.
	/// </summary>
	float _baseMoveTimer;
	float _baseMoveTimerTarget;
	Vector2 _nextPos = new Vector2(0,0);
	Vector2 _basePos = new Vector2(0,0);
	/// <summary>
	/// Snapped movement heading and its surface-side direction; angleRefresh keeps them at
	/// 0/90/180/270 with _moveAngleB = _moveAngleF + 90*_direction.
	/// </summary>
	float _moveAngleF;
	float _moveAngleB;
	Vector2 _moveVector = new Vector2(0,0);
	/// <summary>
	/// Results of SearchFrontSetup's probes; only slots 0–7 are filled, and a distance of 0 means
	/// no hit.
	/// </summary>
	float[] _moveCkDist = new float[16];
	bool[] _moveCkHit = new bool[16];
	float _frontDistance;
	/// <summary>
	/// A forward hit farther than this makes getMovePosType walk up to the wall (type 1) rather
	/// than take a corner step.
	/// </summary>
	float _coreSize = 0.5f;
	/// <summary>
	/// Number of contact frames that fixMove spends only snapping to the surface before stepping;
	/// the air branch resets it to 4 so a landing settles first.
	/// </summary>
	int _fallCount = 2;
	/// <summary>
	/// Reset when the body becomes invisible and incremented each fast-move frame.
	/// </summary>
	int _moveCheckCounter;


	//---------------------------------
	// 【関数】
	//---------------------------------
	// Use this for initialization
	void Start () 
	{
		base.Start();
		// Disables the shown per-race switch for 4 s: race type 2 first enters the vanish sequence
		// once _actionStateTimer reaches 0.
		_checkTurn = 0;
		velocity.y = 0;

		_actionState = 0;
		_actionStateTimer = 4.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void FixedUpdate () 
	{
		// Runs before the damage and animation early returns, so a stunned body is reset to floor
		// orientation even on frames that skip movement.
		StunDirection();

		// 最初の調整
		firstDistance();

		// ダメージ
		if(CommonHeadProc00( "walk" ) )
		{
			return;	
		}

		if( _animater.GetCurrentAnimatorStateInfo( 0 ).IsName("shadow") )
		{
			return;
		}

		// 行動ステートタイマ進⾏
		_actionStateTimer-= Time.fixedDeltaTime;
		// Clamping keeps the timer at exactly 0 once expired; the state switches below compare
		// with == 0.0f and would miss a negative value.
		if( _actionStateTimer < 0.0f )
		{
			_actionStateTimer = 0.0f;
		}

		// 移動状態と着ぐるみ化状態で処理を分ける

		// 移動本体
		if( _actionState == 0 )
		{
			// 進⾏
			MoveProc();

			// Only race type 2 leaves normal walking, and only after the 4 s timer from Start or
			// from the end of the last sequence has run out.
			if( _RaceType == 2 && _actionStateTimer == 0.0f)
			{
				_actionStateTimer = 2.0f;
				_actionState = 10;
				_localState = 0;
			}
		}
		// 着ぐるみ化・戻り
		else
		{
			// The sequence takes at least 2 s of fast movement, and it leaves case 10 only when a
			// step has finished (_moveSeq 0), so the body reappears on a step boundary.
			switch( _localState )
			{
				// 消える開始
				case 0:
					_unTouchable = true;
					animeSet( "dead" , "");
					_localState++;
					break;

					// 消えた
				case 1:
					// Waits until _animeRange drops to 0 or below, then hides the sprite through
					// alpha rather than deactivating it, so MoveProc and rotateAction keep working
					// on it.
					if( _animeRange <= 0 )
					{
						_actionStateTimer = 2.0f;
						_localState = 10;
						Color color = _sprite.color;
						color.a = 0.0f;
						_sprite.color = color;
						_moveCheckCounter = 0;
					}
					break;

					// 高速移動
				case 10:
					_moveCheckCounter++;

					// 速度変更
					moveSpeed = 14;

					// 進⾏
					MoveProc();

					// 行動時間用
					if( _actionStateTimer == 0.0f && _moveSeq == 0 )
					{
						// 速度を戻す
						moveSpeed = moveSpeedNormal;
						_localState = 20;
						
						Color color = _sprite.color;
						color.a = 1.0f;
						_sprite.color = color;
						animeSet( "shadow" , "");
					}
					break;

					// 出現取り⾏き
				case 20:
					// FixedUpdate returns early while the animator is in the "shadow" state, so
					// this case runs only once the animator has left that state.
					if( _animeRange <= 0 )
					{
						_unTouchable = false;
						_actionStateTimer = 4.0f;
						_localState = 0;
						_actionState = 0;
						animeSet( "walk" , "");
					}
					break;
			}
		}
	}

	/// <summary>
	/// 移動
	/// </summary>
	void MoveProc( )
	{
		// One movement tick: refresh ray origins, derive the surface direction, test for the
		// player and for contact, then walk or fall, and always re-rotate the sprite at the end.
		controller.UpdateRaycastOrigins();

		// フラグ初期化
		controller.TurnObjectReset();
		
		// 方向を決める
		roundDirectionCheck();
		
		// 対プレイヤー索敵
		bool find = playerSearch();

		// 壁チェック
		bool hit = false;
		// Seeing the player skips the wall checks, so hit stays false and the body takes the air
		// branch and drops.
		if( !find )
		{
			if( _actionState != 0 )
			{
				hit = wallCheck01();
			}
			else
			{
				hit = wallCheck00();
			}
		}

		// 接地判定
		if( hit )
		{
			velocity.y = 0;
		}

		// 歩き体制
		if( hit )
		{
			// Contact: vertical speed has already been zeroed, and fixMove does the snapping, step
			// planning and interpolation.
			BatTurnWatch();
			animeSet( "walk" , "");

			// 固着された
			fixMove();
		}
		// 空中
		else
		{
			// No contact: the probes are still refreshed, and the heading is forced to
			// floor-walking (90 or 270), so the body lands upright.
			SearchFrontSetup();

			animeSet( "wait" , "");

			// 進行方向を変更する
			if( _direction > 0 )
			{
				_frontDirection = 90;
			}
			else
			{
				_frontDirection = 270;
			}

			// ⾓度は同じものを利⽤
			_moveAngleF = _frontDirection;

			// ⾼度⼤きくする
			velocity.y += gravity * Time.fixedDeltaTime;
			// Gravity is integrated by hand: velocity.y gains gravity*dt, then moves the position
			// by velocity.y*dt.
			Vector3 v = transform.position;
			v.y+= velocity.y * Time.fixedDeltaTime;
			transform.position = v;
			
			// ⼊⼒受け取り停⽌
			_moveSeq = 0;
			
			// 台場落ち⾒直し
			_fallCount = 4;
		}
		
		// 回転處理
		rotateAction();
	}

	/// <summary>
	/// Probes six fixed directions around the surface side and reports contact. With _direction 1
	/// and heading 90 the rays go to 90, 135, 180, 225, 112.5 and 247.5 degrees.
	/// </summary>
	bool wallCheck00()
	{
		bool hit = false;
		float merikomi = 0;

		for( int j=0; j<8; j++ )
		{
			_wallDist[_checkTurn, j] = 0;
			_wallHit[_checkTurn, j] = false;
		}

		// Ray lengths: i0 0.5, i1 and i3 0.8, i4 and i5 1.2, and i2 (toward the surface) 1.0 plus
		// this frame's fall distance.
		for(int i=0; i<6; i++)
		{
			float range = 0.5f;
			if( i%2 == 1)
			{
				range = 0.8f;
			}
	
			if( i == 2 )
			{
				range = 1.0f;
			}
	
			if( i >= 4 )
			{
				range = 1.2f;
			}
	
			// 真下だけ判定増やす
			if( i == 2 )
			{
				// Lengthening the surface ray by |velocity.y|*dt keeps a fast fall from passing
				// the surface in one step; at velocity.y -20 and dt 0.02 it reaches 1.4.
				range = 1.0f + Mathf.Abs(velocity.y) * Time.fixedDeltaTime;
			}

			// レイキャストチェック
			if( RayCheckWall( i, range, ref merikomi ) )
			{
				_wallDist[_checkTurn, i] = merikomi;
				_wallHit[_checkTurn, i] = true;

				// While stunned, only the surface ray counts as contact, so touching a side wall
				// alone does not stop a fall.
				if( _state == EN_STATE.ST_STUN )
				{
					if( i == 2 )
					{
						hit = true;
					}
				}
				else
				{
					hit = true;
				}
			}
		}
		
		// A positive result marks the surface ray as hit and keeps the shorter of the two
		// distances.
		float apDist = wallCheck00_ap();
		if( apDist > 0 )
		{
			hit = true;
			_wallHit[_checkTurn, 2] = true;
			if( apDist < _wallDist[_checkTurn, 2] )
			{
				_wallDist[_checkTurn, 2] = apDist;
			}
		}
		
		// 固着判定
		if(!hit)
		{
			// 着ぐるみ化してなければ
			if( _state != EN_STATE.ST_STUN && isStuck() )
			{
				hit = true;
			}
		}

		return hit;
	}
	
	/// <summary>
	/// Runs only when clinging to a floor (surface direction exactly 180). contDist starts at 0 and
	/// only takes a nonzero probe distance smaller than its current value.
	/// </summary>
	float wallCheck00_ap()
	{
		float contDist = 0;
		
		if( _stuckDirection == 180 )
		{
			float kyori = 1 + Mathf.Abs( velocity.y ) * Time.fixedDeltaTime;
			float ckDist = 0;
			
			if( SearchDirUnder( 180, kyori, ref ckDist ) )
			{
				if( ckDist != 0 )
				{
					if( contDist > ckDist )
					{
						contDist = ckDist;
					}
				}
			}
			if( SearchDirTop( 180, kyori, ref ckDist ) )
			{
				if( ckDist != 0 )
				{
					if( contDist > ckDist )
					{
						contDist = ckDist;
					}
				}
			}
		}
		
		return contDist;
	}
	
	/// <summary>
	/// Fallback contact test. It checks one horizontal and one vertical side at 0.75, choosing -1
	/// when either move angle is 270 (x) or 180 (y), and +1 otherwise.
	/// </summary>
	bool isStuck()
	{
		float lineX = 1.0f;
		float lineY= 1.0f;

		if( _moveAngleF == 270.0f || _moveAngleB == 270.0f )
		{
			lineX = -1.0f;
		}
		
		if( _moveAngleF == 180 || _moveAngleB == 180 )
		{
			lineY = -1.0f;
		}
	
		if( controller.surfaceDistH( lineX, 0.75f ) > 0 )
		{
			return true;
		}
		
		if( controller.surfaceDistV( lineY, 0.75f ) > 0 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Contact test used during the race-type-2 sequence. Unlike wallCheck00, any hit also zeroes
	/// vertical speed, and the isStuck fallback applies even when stunned.
	/// </summary>
	bool wallCheck01()
	{
		bool hit = false;
		float merikomi = 0.0f;

		for( int j=0; j<8; j++ )
		{
			_wallDist[_checkTurn, j] = 0;
			_wallHit[_checkTurn, j] = false;
		}
		
		for(int i=0; i<3; i++)
		{
			_wallDist[_checkTurn, i] = 0;
			_wallHit[_checkTurn, i] = false;

			float range = 1.0f;
			
			float merianlge = ( _frontDirection + (_direction * (45 * i)) ) * Mathf.Deg2Rad;
			float x = Mathf.Sin( merianlge );
			float y = Mathf.Cos( merianlge );
			
			Vector2 line = new Vector2( x, y );

			// 開始位置修正あり
			if( controller.IsWallTouchFreeFromCenter( line, range, ref merikomi, false))
			{
				hit = true;
				_wallDist[_checkTurn, i] = merikomi;
				_wallHit[_checkTurn, i] = true;

				velocity.y = 0;
			}
		}

		// Sweeps 16 rays from _frontDirection+11.25 to _frontDirection+180 in 11.25-degree steps,
		// always clockwise whatever _direction is, and records only whether something was hit.
		for( int i=0; i<16; i++ )
		{
			float range = 1.0f;
			float merianlge = ( _frontDirection + (11.25f * i) + 11.25f ) * Mathf.Deg2Rad;
			float x = Mathf.Sin( merianlge );
			float y = Mathf.Cos( merianlge );
			
			Vector2 line = new Vector2( x, y );

			// 開始位置修正あり
			if( controller.IsWallTouchFreeFromCenter( line, range, ref merikomi, false))
			{
				hit = true;
				velocity.y = 0;
			}
		}

		// 固着判定
		if(!hit)
		{
			if( isStuck() )
			{
				hit = true;
				velocity.y = 0;
			}
		}
	
		return hit;
	}
	
	/// <summary>
	/// 指定方向の当たり判定チェック
	/// </summary>
	/// <returns><c>true</c>, if wall check was RayChecked, <c>false</c> otherwise.</returns>
	/// <param name="z_direction">Z_direction.</param>
	/// <param name="z_range">Z_range.</param>
	/// <param name="z_merikomi">Z_merikomi.</param>
	bool RayCheckWall(int z_direction , float z_range, ref float z_merikomi)
	{
		// Maps wallCheck00's ray index to an angle offset from the heading, mirrored by
		// _direction: 0–3 are multiples of 45, 4 is 22.5 and 5 is 157.5.
		float merianlge = 0;
		
		if( z_direction == 4 )
		{
			merianlge = ( _frontDirection + (_direction * 22.5f) );
		}
		else if( z_direction == 5 )
		{
			merianlge = ( _frontDirection + (_direction * 157.5f) );
		}
		else
		{
			merianlge = ( _frontDirection + (_direction * (45 * z_direction)) );
		}

		merianlge *= Mathf.Deg2Rad;
		
		float x = Mathf.Sin( merianlge );
		float y = Mathf.Cos( merianlge );

		Vector2 line = new Vector2( x, y );
		
		// 開始位置修正あり
		if( controller.IsWallTouchFreeFromCenter( line, z_range, ref z_merikomi, false))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The sprite angle is 180 - surface direction (surface direction + 180 when facing left),
	/// wrapped into [0,360). Standing on a floor (180) gives 0, and a ceiling (0) gives 180.
	/// </summary>
	void rotateAction()
	{
		// 画像の表示角度を変化
		_localLotate = 180 - _stuckDirection;

		if( _direction < 0 )
		{
			_localLotate = _stuckDirection + 180;
		}

		while( _localLotate < 0.0f )
		{
			_localLotate+= 360.0f;
		}
		while( _localLotate >= 360.0f )
		{
			_localLotate-= 360.0f;
		}
	
		Transform draw = _draw.GetComponent<Transform>();
		draw.localRotation = Quaternion.Euler( 0f, 0f, _localLotate);

		// ずらす
		float x = Mathf.Sin(  _localLotate / 360.0f * Mathf.PI * 2.0f ) * 0.5f;
		float y = -Mathf.Cos(  _localLotate / 360.0f * Mathf.PI * 2.0f ) * 0.5f;
		// Pushes the sprite 0.5 units away from its rotated bottom, plus 0.5 up. At 0 degrees the
		// offset is (0,0); at 180 it is (0,1), so a ceiling-clinging sprite sits one unit higher.
		Vector3 v = draw.localPosition;
		v.x = x;
		v.y = y + 0.5f;
		draw.localPosition = v;
	}
	
	/// <summary>
	/// 壁に対する向きを更新する
	/// </summary>
	void roundDirectionCheck()
	{
		// Example: _direction -1 with heading 270 gives 180, the floor, the same as _direction 1
		// with heading 90.
		_stuckDirection = (_frontDirection +(90.0f * _direction));
		while( _stuckDirection >= 360.0f)
		{
			_stuckDirection-= 360.0f;
		}

		while( _stuckDirection < 0)
		{
			_stuckDirection+= 360.0f;
		}
	}
	
	/// <summary>
	/// 向いた方向を過去に移す
	/// </summary>
	public override void directionUpDate( int z_dir )
	{
		// Any facing change resets the body to floor-walking orientation, with heading 90 or 270
		// and the surface below.
		base.directionUpDate( z_dir );
		
		if( _direction > 0 )
		{
			_frontDirection = 90;
			_stuckDirection = 180;
		}
		else
		{
			_frontDirection = 270;
			_stuckDirection = 180;
		}
		
		// ⾓度は同じものを利⽤
		_moveAngleF = _frontDirection;
		_moveAngleB = _stuckDirection;
	}
	
	/// <summary>
	/// ⾓度強制更新
	/// </summary>
	void StunDirection()
	{
		// Stun always snaps the body to floor orientation and cancels the current step, setting
		// _fallCount to 4 so it settles again once it has contact.
		if( _state == EN_STATE.ST_STUN)
		{
			// 現在の方向から固着向きを決める
			if( _direction > 0 )
			{
				_frontDirection = 90;
			}
			else
			{
				_frontDirection = 270;
			}
			
			// ⽅向による移動向きを変える
			roundDirectionCheck();
			
			// 回転判定
			rotateAction();
			
			// ⼊⼒受け取り停⽌
			_moveSeq = 0;
			
			// 台場落ち⾒直し
			_fallCount = 4;
		}
	}
	
	/// <summary>
	/// 対プレイヤー索敵
	/// </summary>
	bool playerSearch()
	{
		// Only race type 1 searches, and only for a player who is not hiding, is found by the
		// downward search within 32 units and is lower than this body.
		if( _RaceType == 1 )
		{
			if( _director._player.GetComponent< Player >().isHide() != false )
			{
				return false;
			}
	
			Vector3 v = transform.position;
			
			if( controller.isPlayerSerch( new Vector2( 0, -1 ), 32.0f ) )
			{
				Vector3 playerv = _director._player.transform.position;
				if( v.y > playerv.y )
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// 初回起動時の調整_監視対応
	/// </summary>
	void firstDistance()
	{
		if( _firstWork == false)
		{
			return;
		}
		
		// Until the count passes below zero this returns immediately. After that, every call
		// retries until ground is found within 30 units below, and only then is _firstWork
		// cleared.
		_firstWorkCount--;
		
		if( _firstWorkCount >= 0 )
		{
			return;
		}

		controller.UpdateRaycastOrigins();
		
		float dist = 0;
		
		if( controller.IsWallTouchFreeFromCenter( new Vector2( 0, -1 ), 30 , ref dist, false ) == false)
		{
			return;
		}
		
		_firstWork = false;
		
		float MoveX = 0;
		float MoveY = 0;
		float dist_c = 0;
		float dist_l = 0;
		float dist_r = 0;
		bool top = false;
		bool bottom = false;
		bool left = false;
		bool right = false;
		
		// Measures the ceiling (2.4 up), the floor (1.1 down, distance into MoveY) and the sides
		// (1.1, with ray starts raised 0.5) to decide which surface the body should start on.
		if( controller.IsWallTouchFreeFromCenter( new Vector2( 0, 1 ), 2.4f , ref dist_c, false ) )
		{
			top = true;
		}
		if( controller.IsWallTouchFreeFromCenter( new Vector2( 0, -1 ), 1.1f , ref MoveY, false ) )
		{
			bottom = true;
		}
		if( controller.IsWallTouchFreeFromCenterShift( new Vector2( -1, 0 ), new Vector2( 0, 0.5f ), 1.1f , ref dist_l, false ) )
		{
			left = true;
		}
		if( controller.IsWallTouchFreeFromCenterShift( new Vector2( 1, 0 ), new Vector2( 0, 0.5f ), 1.1f , ref dist_r, false ) )
		{
			right = true;
		}
		
		// Ceiling attach: taken when the ceiling is closer than a measured floor, or when no floor
		// distance was measured but a ceiling was. The body moves up by ceiling distance - 0.5.
		if( ( ( dist_c < MoveY ) && top && MoveY > 0 ) || ( dist_c>0 && MoveY == 0 && top ) )
		{
			// 地面によっている
			if( _direction > 0 )
			{
				_frontDirection = 270;
				_stuckDirection = 0;
			}
			else
			{
				_frontDirection = 90;
				_stuckDirection = 0;
			}

			// 強制移動
			Vector3 v = transform.position;
			v.y += dist_c-0.5f;
			transform.position = v;
			
			// 回転判定
			rotateAction();
		}
		else if( left && !bottom )
		{
			// 左によっている(ぎり)
			if( _direction > 0 )
			{
				// Side-wall attach needs no floor within 1.1. Each heading/surface pair keeps
				// surface = heading + 90*_direction; for example 180 + 90 = 270 puts the wall on
				// the -x side.
				_frontDirection = 180;
				_stuckDirection = 270;
			}
			else
			{
				_frontDirection = 0;
				_stuckDirection = 270;
			}

			// 強制移動
			Vector3 v = transform.position;
			v.x-= 0.5f;
			v.y+= 0.5f;
			transform.position = v;
			
			// 回転判定
			rotateAction();
		}
		else if( right && !bottom )
		{
			// 右によっている(ぎり)
			if( _direction > 0 )
			{
				_frontDirection = 0;
				_stuckDirection = 90;
			}
			else
			{
				_frontDirection = 180;
				_stuckDirection =90;
			}

			// 強制移動
			Vector3 v = this.transform.position;
			v.x+= 0.5f;
			v.y+= 0.5f;
			transform.position = v;

			// 回転判定
			rotateAction();
		}
		
		// ⾓度は同じものを利⽤
		_moveAngleF = _frontDirection;
		// Copies the chosen orientation into the movement angles; when no branch matched, this
		// repeats the current floor orientation.
		_moveAngleB = _stuckDirection;
	}

	/// <summary>
	/// 動きの微修正
	/// </summary>
	void fixMove()
	{
		// Runs every contact frame. It snaps to the surface, plans a step when none is active,
		// advances the active step, and then updates the heading and sprite.
		angleRefresh();
		
		// 向きがあっているかをチェック
		bool front = false;
		if( Mathf.Abs( _frontDirection - _moveAngleF ) < 1 )
		{
			front = true;
		}
		
		// Snapping runs during the settle frames, or when the heading matches the snapped move
		// angle and the surface ray hit.
		if( _fallCount > 0 || ( front && _wallHit[_checkTurn, 2] == true ) )
		{
			{
				// 壁方向に移動する
				float x = 0;
				float y = 0;
				float d = 0;

				d = _wallDist[_checkTurn, 2];
				if( d > 0 )
				{
					// Moves by d - 0.49 along the surface direction so the center ends up 0.49
					// from the surface. At d 0.6 the body moves 0.11 toward it; at d 0.3 it moves
					// 0.19 away.
					float hosei = - ( 0.49f - d );

					float merianlge = _moveAngleB * Mathf.Deg2Rad;
					float x2 = Mathf.Sin( merianlge );
					float y2 = Mathf.Cos( merianlge );
					
					x = x2 * hosei;
					y = y2 * hosei;
					
					Vector3 v = transform.position;
					v.x+= x;
					v.y+= y;
					transform.position = v;
				}

				// ⾓度処理を若⼲遅らせる
				if( _fallCount > 0 )
				{
					// Returning here keeps the body from stepping until the settle frames are used
					// up.
					_fallCount--;
					return;
				}
			}
		}

		// 指⽰受け取り
		if( _moveSeq == 0 )
		{
			// Planning order matters: moveSearchSetup records _basePos, and SerchFront then probes
			// and writes _nextPos relative to it.
			moveSearchSetup();
			int lineType = SerchFront();
			_moveSeq++;

			if( lineType == 1 )
			{
				// A step lasts 0.5/moveSpeed seconds, or a quarter of that for type 1. Adding to
				// the leftover negative time from the last step carries the overshoot over: at
				// moveSpeed 2 with 0.01 s left over, 0.25 becomes 0.24.
				_baseMoveTimer+= (1/2.0f) / (moveSpeed * 4.0f);
			}
			else
			{
				_baseMoveTimer+= (1/2.0f) / moveSpeed;
			}

			if( _baseMoveTimer < 0 )
			{
				_baseMoveTimer = 0;
			}				
			_baseMoveTimerTarget = _baseMoveTimer;
			
			// Type 5 leaves _nextPos unchanged, so the step vector is replaced by the unit vector
			// of the new move angle, which turns the heading even without displacement.
			_moveVector = _nextPos - _basePos;
			
			// 直線移動
			if( lineType == 5 )
			{
				float merianlge = _moveAngleF * Mathf.Deg2Rad;
				_moveVector.x = Mathf.Sin( merianlge );
				_moveVector.y = Mathf.Cos( merianlge );
			}
		}

		// 移動処理
		if( _moveSeq == 1 )
		{
			// 時間での移動処理
			_baseMoveTimer-= Time.fixedDeltaTime;
			
			// Linear interpolation by elapsed fraction. With target 0.25 and 0.15 s remaining, the
			// rate is 0.4. A zero target gives rate 1, an instant jump.
			float temp2 = _baseMoveTimer;
			if( temp2 < 0 )
			{
				temp2 = 0;
			}

			float rate = 1;
			if( _baseMoveTimerTarget > 0 )
			{
				rate = 1 - ((float)temp2/(float)_baseMoveTimerTarget);
			}

			float x2 = ( _nextPos.x - _basePos.x ) * rate + _basePos.x;
			float y2 = ( _nextPos.y - _basePos.y ) * rate + _basePos.y;
			
			Vector3 vv = transform.position;
			vv.x = x2;
			vv.y = y2;
			transform.position = vv;

			// 移動完了時
			if( _baseMoveTimer <= 0 )
			{
				// Clearing _moveSeq makes the next contact frame plan a new step.
				_moveSeq = 0;
			}
		}


		// 進行⽅向更新
		moveDirectionRefresh();

		// ⽅向による移動向きを変える
		roundDirectionCheck();
		
		// 回転判定
		rotateAction();
	}
	
	/// <summary>
	/// 進⾏⽅向のベースポス記録
	/// </summary>
	void moveSearchSetup()
	{
		angleRefresh();
		
		// 現在位置記録、現状	
		Vector3 v = transform.position;
		// The step start is the position at planning time, not the previous _nextPos, so any
		// snapping correction is kept.
		_basePos.x = v.x;
		_basePos.y = v.y;
		
		float merianlge = _moveAngleB + 180.0f;
		while( merianlge > 360 )
		{
			merianlge-= 360;
		}
		
		getRound4direction( merianlge );
	}

	void moveDirectionRefresh()
	{
		// ⾓度の取得
		float moveangle = Mathf.Atan2( _moveVector.x , _moveVector.y ) * Mathf.Rad2Deg;
		
		// 現在の進⾏向きとの差を取る
		float frontangle = _frontDirection;
		float nextangle = moveangle;
		
		// Atan2(x, y) yields the same clockwise-from-up angle. The difference is wrapped into
		// [-180,180).
		float nextangle_minus = nextangle - frontangle;
		
		if( nextangle_minus < -180 )
		{
			nextangle_minus+= 360;
		}
		
		if( nextangle_minus >= 180 )
		{
			nextangle_minus-= 360;
		}
		
		// 差が０以外のとき
		if( !( nextangle_minus > 170 || nextangle_minus < -170 ) && nextangle_minus != 0 )
		{
			// The heading turns at most 5 degrees per frame toward the step direction and snaps
			// when within 5. Differences beyond ±170 are ignored. Example: heading 90 with a step
			// toward 180 gives 95 this frame.
			if( nextangle_minus < 0 )
			{
				if( nextangle_minus >= -5 )
				{
					frontangle = nextangle;
				}
				else
				{
					frontangle-= 5;
				}
			}
			else
			{
				if( nextangle_minus <= 5 )
				{
					frontangle = nextangle;
				}
				else
				{
					frontangle+= 5;
				}
			}
		}
		
		// 着ぐるみ化の時
		if( _actionState != 0 )
		{
			// During the race-type-2 sequence the heading jumps straight to the step direction.
			frontangle = nextangle;
		}
		
		_frontDirection = frontangle;
	}

	/// <summary>
	/// 方向のチェック
	/// z_angle:探索する角度
	/// z_range:探索する距離
	/// z_dist :戻り値
	/// </summary>
	bool SearchDir( float z_angle, float z_range, ref float z_dist )
	{
		// The bury flag passed to the controller is set only in action state 10.
		bool bury = false;
		if( _actionState == 10 )
		{
			bury = true;
		}

		float merianlge = z_angle * Mathf.Deg2Rad;
		float x = Mathf.Sin( merianlge );
		float y = Mathf.Cos( merianlge );

		if( controller.IsWallTouchFreeFromCenter( new Vector2( x , y ), z_range, ref z_dist, bury ) )
		{
			return true;
		}

		// A miss zeroes z_dist, so callers read distance 0 as no hit.
		z_dist = 0;
		return false;
	}
	
	/// <summary>
	/// 方向のチェック
	/// z_angle:探索する角度
	/// z_range:探索する距離
	/// z_dist :戻り値
	/// </summary>
	bool SearchDirUnder( float z_angle, float z_range, ref float z_dist )
	{
		bool bury = false;
		if( _actionState == 10 )
		{
			bury = true;
		}
		
		float merianlge1 = z_angle * Mathf.Deg2Rad;
		float x = Mathf.Sin( merianlge1 );
		float y = Mathf.Cos( merianlge1 );
		
		
		// Shifts the ray start 0.25 toward the surface side (angle + 90*_direction). With heading
		// 90 and _direction 1 the start moves by (0,-0.25), the lower half of the body.
		float nai = z_angle + ( _direction * 90 );
		while(nai >= 360)
		{
			nai-= 360;
		}
		while(nai < 0)
		{
			nai+= 360;
		}
		float merianlge2 = nai * Mathf.Deg2Rad;
		
		float mozi = Mathf.Sin( merianlge2 ) * 0.25f;
		float mozi2 = Mathf.Cos( merianlge2 ) * 0.25f;

		if( controller.IsWallTouchFreeFromCenterShift( new Vector2( x , y ) , new Vector2( mozi , mozi2 ) , z_range, ref z_dist, bury ) )
		{
			return true;
		}
		
		z_dist = 0;
		return false;
	}
	
	/// <summary>
	/// 方向のチェック
	/// z_angle:探索する角度
	/// z_range:探索する距離
	/// z_dist :戻り値
	/// </summary>
	bool SearchDirTop( float z_angle, float z_range, ref float z_dist )
	{
		bool bury = false;
		if( _actionState == 10 )
		{
			bury = true;
		}
		
		float merianlge1 = z_angle * Mathf.Deg2Rad;
		float x = Mathf.Sin( merianlge1 );
		float y = Mathf.Cos( merianlge1 );
		
		
		// Mirrors SearchDirUnder by shifting the start 0.25 away from the surface side.
		float nai = z_angle + ( _direction * -90 );
		while(nai >= 360)
		{
			nai-= 360;
		}
		while(nai < 0)
		{
			nai+= 360;
		}
		float merianlge2 = nai * Mathf.Deg2Rad;
		
		float mozi = Mathf.Sin( merianlge2 ) * 0.25f;
		float mozi2 = Mathf.Cos( merianlge2 ) * 0.25f;

		if( controller.IsWallTouchFreeFromCenterShift( new Vector2( x , y ) , new Vector2( mozi , mozi2 ) , z_range, ref z_dist, bury ) )
		{
			return true;
		}
		
		z_dist =0;
		return false;
	}

	/// <summary>
	/// _moveDirに次に進⾏する⽅向をいれる
	/// </summary>
	int SerchFront( )
	{
		// ⽅向設定
		SearchFrontSetup();
		
		// 進⾏方向確定
		int type = getMovePosType();
		
		// 確定した方向に合わせて新規位置をきめ_nextPosに入れる
		setMovePos( type );
		
		return type;
	}
	
	
	/// <summary>
	/// 進行方向を決める
	/// 0:壁がないので直進
	/// 1:直進壁にあたる移動限界まで進める
	/// 2:右直進あたる90右進む
	/// 3:右直進あたる前右あたる90右45進む
	/// 4:右直進あたる前右あたる上2進む
	/// 5:右直進あたる前右あたる上斜め2直進
	/// 6:右直進あたる真上に進む
	/// 10:直線移動
	/// </summary>

	int getMovePosType()
	{
		// Turns the probe hits into a step type (see the list above). The order matters: a forward
		// hit beyond _coreSize always wins as type 1, so types 3–5 occur only with close forward
		// hits.
		if( _moveCkHit[4] == false && _moveCkHit[5] == false && _moveCkHit[1] == true )
		{
			return 0;
		}
		else if( _moveCkHit[4] == true && _moveCkDist[4] > _coreSize )
		{
			_frontDistance = _moveCkDist[4];
			return 1;
		}
		else if( _moveCkHit[5] == true && _moveCkDist[5] > _coreSize )
		{
			_frontDistance = _moveCkDist[5];
			return 1;
		}
		else if( _moveCkHit[4] == false && _moveCkHit[1] == false )
		{
			// Nothing ahead at body height and nothing forward-down, so this is an outer edge. A
			// longer low probe still hitting gives a walk-to-wall step, a hit straight down from
			// 0.25 ahead turns around the corner (type 2), and otherwise the result is type 6.
			if( _moveCkHit[7] == true )
			{
				_frontDistance = _moveCkDist[7];
				return 1;
			}
			else if( _moveCkHit[6] == true )
			{
				return 2;
			}
			else
			{
				// 待つ
				return 6;
			}
		}
		else if( _moveCkHit[4] == true && _moveCkHit[5] == false && _moveCkHit[1] == true )
		{
			// The low forward ray hits close by while the upper one is clear, so the step goes
			// diagonally forward and away from the surface without turning.
			return 3;
		}
		else if( _moveCkHit[4] == true && _moveCkHit[5] == true && _moveCkHit[1] == true && _moveCkHit[3] == false ||
		    _moveCkHit[4] == true && _moveCkHit[5] == true && _moveCkHit[1] == false && _moveCkHit[3] == false )
		{
			// Because && binds tighter than ||, the two conditions together mean: both forward
			// rays hit and the away-side ray (3) is clear, whatever ray 1 shows.
			return 4;
		}
		else if( _moveCkHit[4] == true && _moveCkHit[5] == true && _moveCkHit[1] == true && _moveCkHit[2] == true && _moveCkHit[3] == true )
		{
			// Boxed in on every side: with no hit straight ahead the result is type 10, otherwise
			// type 5.
			if( _moveCkDist[0] == 0 )
			{
				return 10;
			}
			else
			{
				return 5;
			}
		}

		// エラー
		return 0;
	}
	
	/// <summary>
	/// 進⾏⽅向を確定したら、指定した座⽀に移動する_nextPosに指⽰する
	/// z_type:座⽅向タイプ
	/// </summary>
	void setMovePos( int z_type )
	{
		// Fills _nextPos from _basePos and may turn _moveAngleF by ±90. With _direction 1, +90
		// turns toward the surface side and -90 away from it.
		switch( z_type )
		{
				// 直線進行
			case 0:
			{
				float merianlge = _moveAngleF * Mathf.Deg2Rad;
				float x = Mathf.Sin( merianlge );
				float y = Mathf.Cos( merianlge );
				
				// 決められている進行方向に0.5ふむ
				_nextPos.x = x * 0.5f + _basePos.x;
				_nextPos.y = y * 0.5f + _basePos.y;
			}
				break;

				// 壁に当たるとこまで
			case 1:
			{
				// Walks to 0.49 short of the forward wall, then turns away from the surface to
				// climb it. Example: heading 90 and a distance of 1.1 advance 0.61 and turn the
				// heading to 0 (up).
				float merianlge = _moveAngleF * Mathf.Deg2Rad;
				float x = Mathf.Sin( merianlge );
				float y = Mathf.Cos( merianlge );
				
				// 決められている進行方向に0.5ふむ
				_nextPos.x = x * (_frontDistance-0.49f);
				_nextPos.y = y * (_frontDistance-0.49f);
				_nextPos.x += _basePos.x;
				_nextPos.y += _basePos.y;

				// 進行方向を変更する
				_moveAngleF+= ( _direction * -90 );
				angleRefresh();
			}
				break;
				
				// 壁に当たる90
			case 2:
			{
				// Half a step forward, then a turn toward the surface side to wrap around an outer
				// corner, for example from 90 to 180.
				float merianlge = _moveAngleF * Mathf.Deg2Rad;
				float x = Mathf.Sin( merianlge );
				float y = Mathf.Cos( merianlge );
				
				// 決められている進行方向に0.5ふむ
				_nextPos.x = x * 0.5f;
				_nextPos.y = y * 0.5f;
				_nextPos.x += _basePos.x;
				_nextPos.y += _basePos.y;

				// 進行方向を変更する
				_moveAngleF+= ( _direction * 90 );
				angleRefresh();
			}
				break;

				// 壁に4⽅向に当たる 壁に当たら⾓度前に前進
			case 3:
			{
				// Steps 0.5 forward plus 0.5 away from the surface with the heading unchanged.
				// With heading 90 and _direction 1 the offset is (0.5, 0.5).
				float merianlge = _moveAngleF * Mathf.Deg2Rad;
				float x = Mathf.Sin( merianlge );
				float y = Mathf.Cos( merianlge );
				
				// 決められている進行方向に0.5ふむ
				_nextPos.x = x * 0.5f;
				_nextPos.y = y * 0.5f;
				
				float nai = _moveAngleF - ( 90 * _direction );
				while(nai >= 360)
				{
					nai-= 360;
				}
				while(nai < 0)
				{
					nai+= 360;
				}
					
				float merianlge2 = nai * Mathf.Deg2Rad;
				float x2 = Mathf.Sin( merianlge2 );
				float y2 = Mathf.Cos( merianlge2 );
				
				// 決められている進行方向に0.5ふむ
				_nextPos.x+= x2 * 0.5f;
				_nextPos.y+= y2 * 0.5f;
				
				_nextPos.x += _basePos.x;
				_nextPos.y += _basePos.y;
			}
				break;
				
				// 壁 前に行き止まりあり
			case 4:
			{
				// Steps 0.5 away from the surface and turns the heading the same way, for example
				// from 90 to 0 at an inside corner.
				float nai = _moveAngleF - ( 90 * _direction );
				while(nai >= 360)
				{
					nai-= 360;
				}
				while(nai < 0)
				{
					nai+= 360;
				}
				
				// 進⾏⽅向を挿げる
				float merianlge = nai * Mathf.Deg2Rad;
				float x = Mathf.Sin( merianlge );
				float y = Mathf.Cos( merianlge );
				
				// 決められている進⾏⽅向に2ふむ
				_nextPos.x = x * 0.5f;
				_nextPos.y = y * 0.5f;
				_nextPos.x += _basePos.x;
				_nextPos.y += _basePos.y;
				
				// 進⾏⽅向を変更する
				_moveAngleF-= ( 90 * _direction );
				angleRefresh();
			}
				break;
				
				
				// 壁上に張り付く
			case 5:
			{
				// 進⾏⽅向を変更する
				_moveAngleF-= ( 90 * _direction );
				// Turns only; _nextPos keeps its previous value.
				angleRefresh();
			}
				break;
				
				
				// 壁に下⾯からぶつかる 壁に当たら⾓度後に前進
			case 6:
			{
				{
					// Steps 0.5 forward plus 0.5 toward the surface side and turns the heading
					// that way. Heading 90 gives (0.5, -0.5) and a new heading of 180.
					float merianlge = _moveAngleF * Mathf.Deg2Rad;
					float x = Mathf.Sin( merianlge );
					float y = Mathf.Cos( merianlge );
					
					// 決められている進行方向に0.5ふむ
					_nextPos.x = x * 0.5f;
					_nextPos.y = y * 0.5f;
				}
				
				float nai = _moveAngleF + ( 90 * _direction );
				while(nai >= 360)
				{
					nai-= 360;
				}
				while(nai < 0)
				{
					nai+= 360;
				}
				
				float merianlge2 = nai * Mathf.Deg2Rad;
				float x2 = Mathf.Sin( merianlge2 );
				float y2 = Mathf.Cos( merianlge2 );
				
				// 決められている進行方向に0.5ふむ
				_nextPos.x+= x2 * 0.5f;
				_nextPos.y+= y2 * 0.5f;
				
				_nextPos.x += _basePos.x;
				_nextPos.y += _basePos.y;
				
				// 進⾏⽅向を変更する
				_moveAngleF += ( 90 * _direction );
				angleRefresh();
			}
				break;

			case 10:
			{
				// 上に行けるだけ行く
				{
					// The target direction is opposite the heading; for _direction ±1, subtracting
					// 180*_direction gives the same result.
					float nai = _moveAngleF - ( 180 * _direction );
					while(nai >= 360)
					{
						nai-= 360;
					}
					while(nai < 0)
					{
						nai+= 360;
					}
					
					// 進⾏⽅向を挿げる
					float merianlge = nai * Mathf.Deg2Rad;
					float x = Mathf.Sin( merianlge );
					float y = Mathf.Cos( merianlge );

					if (_moveCkDist[0] > 0)
					{
						// 決められている進⾏⽅向に2ふむ
						_nextPos.x = x * _moveCkDist[0];
						_nextPos.y = y * _moveCkDist[0];
					}
					else
					{
						// 決められている進⾏⽅向に2ふむ
						_nextPos.x = x * 0.5f;
						_nextPos.y = y * 0.5f;
					}
					
					_nextPos.x += _basePos.x;
					_nextPos.y += _basePos.y;
				}
			}
				break;
				
				
		}

		// 加速状態で暗転中　移動は整数値
		if( _actionState == 10 && _localState == 10 )
		{
			// Rounds the target to the nearest half unit while invisible and fast: 3.26 becomes
			// Round(6.52)/2 = 3.5.
			_nextPos.x = Mathf.Round(_nextPos.x * 2) / 2;
			_nextPos.y = Mathf.Round(_nextPos.y * 2) / 2;
		}
	}
	

	/// <summary>
	/// 進⾏⽅向の道のりをチェックする
	/// </summary>
	void SearchFrontSetup( )
	{
		// Clears all 16 slots, then fills 0–7 relative to _moveAngleF: 0 ahead, 1
		// ahead-toward-surface, 2 ahead-away, 3 away from surface, 4 and 5 ahead from the
		// lower/upper shifted starts, 6 toward the surface from a start 0.25 ahead, 7 a longer low
		// ahead ray.
		float range = 0;
		float merikomi = 0;
		
		// 判定クリア
		range = 0.75f;
		for( int j=0; j<16; j++ )
		{
			_moveCkDist[j] = 0;
			_moveCkHit[j] = false;
		}
		
		// 前方
		merikomi = 0;
		range = 0.75f;
		float angle = _moveAngleF;
		if( SearchDir( angle , range, ref merikomi ) )
		{
			_moveCkDist[0] = merikomi;
			_moveCkHit[0] = true;
		}
		
		//------------------------------------------
		// 右直進
		//------------------------------------------
		
		// 結果初期化
		merikomi = 0;
		// The offset of 43 rather than 45 tilts this diagonal slightly toward the heading. With
		// heading 90 and _direction 1 it points at 133.
		range = 1.2f;
		
		// 角度修正
		angle = _moveAngleF + ( 43 *_direction );
		while( angle < 0 )
		{
			angle += 360;
		}
		while( angle >= 360 )
		{
			angle -= 360;
		}
		
		// 現在角度での壁の距離比較
		if( SearchDir( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[1] = merikomi;
			_moveCkHit[1] = true;
		}

		//------------------------------------------
		// 左直進
		//------------------------------------------
		
		// 結果初期化
		merikomi = 0;
		range = 1.0f;
		
		// 角度修正
		angle = _moveAngleF - ( 46 * _direction );
		while( angle < 0 )
		{
			angle += 360;
		}
		while( angle >= 360 )
		{
			angle -= 360;
		}
		
		// 現在角度での壁の距離比較
		if( SearchDir( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[2] = merikomi;
			_moveCkHit[2] = true;
		}
		
		//------------------------------------------
		// 右90度
		//------------------------------------------

		// 右直進
		merikomi = 0;
		// With heading 90 and _direction 1 this points at 0, straight up from a floor.
		range = 0.75f;
		
		// 角度修正
		angle = _moveAngleF - ( 90 * _direction );
		while( angle < 0 )
		{
			angle += 360;
		}
		while( angle >= 360 )
		{
			angle -= 360;
		}
		
		// 現在角度での壁の距離比較
		if( SearchDir( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[3] = merikomi;
			_moveCkHit[3] = true;
		}
		
		//------------------------------------------
		// 真下
		//------------------------------------------

		// 真下
		merikomi = 0;
		range = 0.75f;
		
		// 角度修正
		angle = _moveAngleF;
		
		// 現在角度での壁の距離比較
		if( SearchDirUnder( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[4] = merikomi;
			_moveCkHit[4] = true;
		}
		
		//------------------------------------------
		// 真上
		//------------------------------------------

		// 真上
		merikomi = 0;
		range = 0.75f;
		
		// 角度修正
		angle = _moveAngleF;
		
		// 現在角度での壁の距離比較
		if( SearchDirTop( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[5] = merikomi;
			_moveCkHit[5] = true;
		}
		
		//------------------------------------------
		// 真上right
		//------------------------------------------
		merikomi = 0;
		range = 0.75f;

		// Casts along the surface direction. SearchDirTop's shift of _moveAngleB - 90*_direction
		// equals the heading, so the start is 0.25 ahead.
		angle = _moveAngleB;
		
		// 現在角度での壁の距離比較
		if( SearchDirTop( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[6] = merikomi;
			_moveCkHit[6] = true;
		}
		
		//------------------------------------------
		// 右下　中心点から計測やり直し 横移動のみ
		//------------------------------------------
		
		// 右直進
		merikomi = 0;
		angle = _moveAngleF;
		range = 1.1f;
		
		// 現在角度での壁の距離比較
		if( SearchDirUnder( angle , range, ref merikomi ) )
		{
			// 結果代入
			_moveCkDist[7] = merikomi;
			_moveCkHit[7] = true;
		}
	}
	
	/// <summary>
	/// ⾓度を正す
	/// </summary>
	void angleRefresh()
	{
		// Wraps the heading into [0,360), snaps it to the nearest cardinal and rebuilds
		// _moveAngleB from it, keeping the two perpendicular.
		while( _moveAngleF < 0 )
		{
			_moveAngleF+= 360;
		}
		while( _moveAngleF >= 360 )
		{
			_moveAngleF-= 360;
		}
		
		_moveAngleF = getRound4direction( _moveAngleF );
		
		_moveAngleB = _moveAngleF + ( 90*_direction );
		while( _moveAngleB >= 360 )
		{
			_moveAngleB-= 360;
		}
		while( _moveAngleB < 0 )
		{
			_moveAngleB+= 360;
		}
	}

	float getRound4direction( float z_nowAngle )
	{
		// Buckets 90 wide centered on the cardinals: 100 gives 90, 300 gives 270, and both 350 and
		// any value outside [45,315) give 0.
		if( z_nowAngle >= 45 && z_nowAngle < 45+90 )
		{
			return 90;
		}
		else if( z_nowAngle >= 45+90 && z_nowAngle < 45+180 )
		{
			return 180;
		}
		else if( z_nowAngle >= 45+180 && z_nowAngle < 45+270 )
		{
			return 270;
		}
		else
		{
			return 0;
		}
	}
	
	float getRound8direction( float z_nowAngle )
	{
		// Buckets 45 wide centered on multiples of 45: 30 gives 45, 200 gives 180, and 350 gives
		// 0.
		if( z_nowAngle >= 22.5f && z_nowAngle < 22.5f+45 )
		{
			return 45;
		}
		else if( z_nowAngle >= 22.5f+45 && z_nowAngle < 22.5f+90 )
		{
			return 90;
		}
		else if( z_nowAngle >= 22.5f+90 && z_nowAngle < 22.5f+135 )
		{
			return 135;
		}
		else if( z_nowAngle >= 22.5f+135 && z_nowAngle < 22.5f+180 )
		{
			return 180;
		}
		else if( z_nowAngle >= 22.5f+180 && z_nowAngle < 22.5f+225 )
		{
			return 225;
		}
		else if( z_nowAngle >= 22.5f+225 && z_nowAngle < 22.5f+270 )
		{
			return 270;
		}
		else if( z_nowAngle >= 22.5f+270 && z_nowAngle < 22.5f+315 )
		{
			return 315;
		}
		else
		{
			return 0;
		}
	}


	public override void SetRaceType( int z_type)
	{
		// Of children 0–2, all but index z_type are deactivated. The remaining child becomes _draw
		// and supplies the Animator and SpriteRenderer that later animation and alpha changes use.
		_RaceType = z_type;

		// 消す
		for( int i=0; i<3; i++ )
		{
			if( i != z_type )
			{
				transform.GetChild(i).gameObject.SetActive( false );
			}
		}

		// 自身確認
		_draw = transform.GetChild(z_type).gameObject;
		_draw.SetActive( true );

		// アニメ取得
		_animater = _draw.GetComponent<Animator>();
		_sprite = _draw.GetComponent<SpriteRenderer>();
	}

	public override bool Damage( int z_attackType , int z_attackID )
	{
		// 着ぐるみ化以外は基本特殊処理つけない
		if( _RaceType == 2 && _actionState != 0 )
		{
			// Race type 2 takes no damage during its vanish/fast-move/reappear sequence and
			// reports false without calling the base handler.
			return false;
		}

		return base.Damage( z_attackType, z_attackID );
	}

}
