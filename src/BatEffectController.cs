/*
 * Plays a bat flock effect with the first 16 children of this object, in one of three modes.
 * InPlay draws the bats in from a spiralling ring while fading them in. OutPlay scatters them to
 * random distances while fading them out, and PathPlay flies each along a DOTween spline to a
 * target. Each play method places the object, sets a time range and a state; Update then runs a
 * state machine, calls the parent's GateEffectEnd when the mode ends, and destroys the object in
 * state 100.
 */
using UnityEngine;
using DG.Tweening;

public class BatEffectController : MonoBehaviour {

	//---------------------------------------------------------------
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	GameObject[] _bat;
	/// <summary>
	/// Resting heading of each bat in degrees, 45° apart, spun by mainProc.
	/// </summary>
	float[]      _angle;

	Sequence[]   _batSeq; 



	/// <summary>
	/// Set by each bat's sequence callback when its path ends; PathPlayWatch waits for all 16.
	/// </summary>
	bool[]       _fin;

	float        _timer;
	/// <summary>
	/// Overwritten by each play method: 0.75 s for InPlay, 1.5 s for OutPlay and PathPlay.
	/// </summary>
	float        _timeRange = 2.0f;

	/// <summary>
	/// 0–2 run the outward mode, 10–12 the inward mode, 20 the path mode, 100 destroys the object.
	/// </summary>
	int          _state;
	bool         _init;
	/// <summary>
	/// +1 or -1; mirrors the base X positions and flips each sprite's X scale.
	/// </summary>
	int          _direction = 1;

	/// <summary>
	/// Child local positions captured at init; every mode offsets from these, not from the current
	/// position.
	/// </summary>
	Vector3[] _BasePos;
	/// <summary>
	/// Per-bat outward heading and distance, picked at random by OutPlay and read by outProc.
	/// </summary>
	float[]   _angleR;
	float[]   _rangeR;

	public Player _parent = null;



	void Awake()
	{
		initData();
	}



	//---------------------------------------------------------------
	void initData()
	{
		// The flag lets Awake and every play method call this while the arrays are built only
		// once.
		if( _init == false ){

			_init = true;

			_bat = new GameObject[16];
			_angle = new float[16];
			_BasePos = new Vector3[16];

			_batSeq = new Sequence[16];

			_fin = new bool[16];

			_angleR = new float[16];
			_rangeR = new float[16];

			string anime = "another";
			int bodyType = GameDirector._playerBodyType;

			// Body type 5 is treated as 0, and types 10 and above are mapped through
			// GameDirector's Ex tables to a bat color. A result from 1 to 4 picks "another" +
			// (type+1), so 2 gives "another3"; 0 and 5 or more keep "another".
			if( bodyType == 5 ) bodyType = 0;

			var ExID = bodyType - 10;

			if( ExID >= 0 )
				bodyType = GameDirector._ExColorBatColor[GameDirector._ExColorIDTbl[ExID]];
			
			if( bodyType > 0 ){
				if( bodyType >= 5 ) bodyType = 0;
				anime = "another" + (bodyType+1).ToString();
			}



			for( int i=0; i<16; i++ ){
				
				// Needs at least 16 children.
				_bat[i] = this.transform.GetChild( i ).gameObject;
				// i*45 reaches at most 675, so one subtraction of 360 is enough: bat 9 gets 45,
				// bat 15 gets 315.
				_angle[i] = i * 45;


				if( _angle[i] >= 360 )
					_angle[i] -= 360f;

				Vector3 v = _bat[i].transform.localPosition;
				_BasePos[i] = new Vector3( v.x, v.y, v.z );

				_bat[i].GetComponent<Animator>().Play( anime +"" );
				
			}


		}
	}
	//---------------------------------------------------------------
	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		
		switch( _state )
		{
		case 0:
				// OutPlay runs this step itself and leaves the state at 1.
				_timer = 0.0f;
				outProc( _timer, _timeRange );
				_state++;
				break;

		case 1 :
				_timer += Time.deltaTime;
				// RGB rises from 0 toward 1 over 0.3 s at full alpha, while outProc(0) has left
				// the bats at their base positions.
				SetColorAll( _timer/0.3f, 1f );
				if( _timer >= 0.3f ){
					_timer = 0f;
					_state++;
				}
				break;

		case 2:
				_timer += Time.deltaTime;
				// Bats move out with an ease-out curve and fade in the second half of the range.
				outProc( _timer, _timeRange );
				if( _timer >= _timeRange ){
					_state = 100;

					if( _parent )
						_parent.GateEffectEnd();
				}
				break;



		case 10 :
				_timer = 0f;
				mainProc( _timeRange - _timer, _timeRange );
				_state++;
				break;
		case 11:
				_timer += Time.deltaTime;
				// Time is passed counting down, so the bats start on the outer ring, transparent,
				// and end at their base positions, opaque.
				mainProc( _timeRange - _timer, _timeRange );

				if( _timer >= _timeRange ){
					_timer = 0f;
					_state++;
				}
				break;
		case 12 :
				
				
				_timer += Time.deltaTime;
				// Once gathered, the bats darken from white to black over 0.3 s at full alpha
				// before the parent is told.
				SetColorAll( 1f - _timer/0.3f, 1f );
				if( _timer >= 0.3f ){
					
					
					if( _parent )
						_parent.GateEffectEnd();


					_timer = 0f;
					_state = 100;
				}
				break;



		case 20:
				// PathPlayWatch also advances the timer and shrinks the bats; once every path has
				// finished the sequences are killed and the object moves to destruction.
				if( !PathPlayWatch() ){
					for( int i=0; i<16; i++ ){
						if( _batSeq[i] != null ){
							DG.Tweening.TweenExtensions.Kill( _batSeq[i] );
						}
					}
					
					
					if( _parent )
						_parent.GateEffectEnd();


					_timer = 0f;
					_state = 100;
				}
				break;




		case 100:
				// Destroying this object removes the bat children with it.
				GameObject.Destroy( this.gameObject );
				break;




		}
		

	}
	//---------------------------------------------------------------
	public void InPlay( float z_x, float z_y, int z_direction, bool z_silent = false )
	{
		initData();
		// With _timer at 0, the first mainProc call passes the full range and puts the bats on the
		// outer ring, fully transparent.
		_timeRange = 0.75f;

		_direction = z_direction;

		Vector3 v = transform.position;
		v.x = z_x;
		v.y = z_y;
		transform.position = v;

		// State 10's step runs here and the state is left at 11, so the starting pose is set
		// before the first Update.
		_state = 10;
		mainProc( _timeRange - _timer, _timeRange );
		_state++;


		if( !z_silent )
			SoundManager.Instance.PlaySe( "se0042a" );
	}
	//---------------------------------------------------------------
	public void OutPlay( float z_x, float z_y, int z_direction )
	{
		initData();
		_timeRange = 1.5f;

		_direction = z_direction;

		Vector3 v = transform.position;
		v.x = z_x;
		v.y = z_y;
		transform.position = v;

		for( int i=0; i<16; i++ ){

			// Each bat gets a random heading inside its own 45° sector centred on 180 + i*45; bat
			// 0 spans 157.5–202.5°, and the loops below wrap it into [0,360).
			float rangeAngle = UnityEngine.Random.Range( 0f, 45f );
			float angle = 180 + i * 45 - 45f/2f + rangeAngle;
			for( ;angle<0;){ angle+=360; }
			for( ;angle>=360; ){ angle-=360; }

			// 外にいくだけの角度
			_angleR[i] = angle;
			// 外にいくだけの距離
			// 0 => 8 , 1 => 7.7
			float range = 8f - i * 0.3f - UnityEngine.Random.Range( 0f, 3f );
			// Distance shrinks with the index, less a random amount: bat 0 gets 5–8, bat 15 gets
			// 0.5–3.5.
			_rangeR[i] = range;


		}
		// As in InPlay, state 0 runs here and Update resumes at state 1, the brightening step.
		_state = 0;
		outProc( _timer, _timeRange );
		_state++;

		SoundManager.Instance.PlaySe( "se0042a" );

	}
	//---------------------------------------------------------------
	public void PathPlay( float z_x, float z_y, float z_tx, float z_ty, int z_direction )
	{
		initData();

		// The target becomes relative to the start point, in the local space the bat paths use.
		z_tx -= z_x;
		z_ty -= z_y;

		_direction = z_direction;

		Vector3 v = transform.position;
		v.x = z_x;
		v.y = z_y;
		transform.position = v;



		
		_timeRange = 1.5f;


		
		int leftright = 1;
		// leftright mirrors the arcs according to whether the target lies left or right of the
		// start.
		if( z_tx < 0 ) leftright = -1;




		var basePath = new Vector3( 0.5f, 0.6f, 0f );
	
		for( var i=0; i<16; i++ ){



			Transform batT = _bat[i].transform;
			Sequence seq = DOTween.Sequence();

			Vector3 v1 = _BasePos[i];
			v1.x = v1.x * _direction;
			_bat[i].transform.localPosition = v1;

			// Each bat flies 0.1 s longer than the one before: bat 0 takes 1.5 s, bat 15 takes 3.0
			// s.
			float startTime = _timeRange + 0.1f * i;

			float angle = _angle[i];
			// Starting heading is 300° for bat 0 toward the right and 60° toward the left, moving
			// 4° per bat.
			angle = 180 + ( 120 - i * 4 ) * leftright;


			float angle2 = angle;

			// angle2 folds the left case onto the right one so both sides use the same step: for
			// bat 0, (90 + 300) / 7 ≈ 55.7°.
			if( leftright < 0 )
				angle2 = 360 - angle;

			float angleRange = ( 90 + angle2 ) / 7;

			float angleS = angle;

			float actAngle = angleS * 0.017453292f;
			float xs = Mathf.Sin( actAngle );
			float ys = Mathf.Cos( actAngle );
			// Six more headings follow, each stepped by angleRange in the leftright direction and
			// wrapped into [0,360).
			angleS += angleRange * leftright;


			if( angleS >= 360 ){ angleS -= 360; }
			if( angleS < 0    ){ angleS += 360; }
			float actAngle1 = angleS * 0.017453292f;

			float xs1 = Mathf.Sin( actAngle1 );
			float ys1 = Mathf.Cos( actAngle1 );
			angleS += angleRange * leftright;

			if( angleS >= 360 ){ angleS -= 360; }
			if( angleS < 0    ){ angleS += 360; }
			float actAngle2 = angleS * 0.017453292f;

			float xs2 = Mathf.Sin( actAngle2 );
			float ys2 = Mathf.Cos( actAngle2 );
			angleS += angleRange * leftright;

			if( angleS >= 360 ){ angleS -= 360; }
			if( angleS < 0    ){ angleS += 360; }
			float actAngle3 = angleS * 0.017453292f;

			float xs3 = Mathf.Sin( actAngle3 );
			float ys3 = Mathf.Cos( actAngle3 );
			angleS += angleRange * leftright;

			if( angleS >= 360 ){ angleS -= 360; }
			if( angleS < 0    ){ angleS += 360; }
			float actAngle4 = angleS * 0.017453292f;

			float xs4 = Mathf.Sin( actAngle4 );
			float ys4 = Mathf.Cos( actAngle4 );
			angleS += angleRange * leftright;

			if( angleS >= 360 ){ angleS -= 360; }
			if( angleS < 0    ){ angleS += 360; }
			float actAngle5 = angleS * 0.017453292f;

			float xs5 = Mathf.Sin( actAngle5 );
			float ys5 = Mathf.Cos( actAngle5 );
			angleS += angleRange * leftright;

			if( angleS >= 360 ){ angleS -= 360; }
			if( angleS < 0    ){ angleS += 360; }
			float actAngle6 = angleS * 0.017453292f;

			float xs6 = Mathf.Sin( actAngle6 );
			float ys6 = Mathf.Cos( actAngle6 );




			// The spline passes seven loop points with radii 2,3,4,3,2,1,0.5 around points on the
			// line from the bat's start to the target at fractions 0.1 to 0.9, then ends on the
			// target, so each bat swoops in a widening then tightening arc.
			seq.Append( batT.DOLocalPath(
					          new Vector3[]{
									new Vector3( v1.x, v1.y, 0f ),
									
									new Vector3( xs *2f + GetPar( v1.x, z_tx, 0.1f ), ys * 2f + GetPar( v1.y, z_ty, 0.1f ), 0f ),
									new Vector3( xs1*3f+ GetPar( v1.x, z_tx, 0.2f ), ys1 * 3f+ GetPar( v1.y, z_ty, 0.2f ), 0f ),
									// 2
									new Vector3( xs2*4f+ GetPar( v1.x, z_tx, 0.4f ), ys2 * 4f + GetPar( v1.y, z_ty, 0.4f ), 0f ),
									// 3
									new Vector3( xs3*3f+ GetPar( v1.x, z_tx, 0.5f ), ys3 * 3f + GetPar( v1.y, z_ty, 0.5f ), 0f ),
									// 4
									new Vector3( xs4*2f+ GetPar( v1.x, z_tx, 0.6f ), ys4 * 2f + GetPar( v1.y, z_ty, 0.6f ), 0f ),
									// 5
									new Vector3( xs5*1f+ GetPar( v1.x, z_tx, 0.7f ), ys5 * 1f + GetPar( v1.y, z_ty, 0.7f ), 0f ),
									new Vector3( xs6*0.5f+ GetPar( v1.x, z_tx, 0.9f ), ys6 * 0.5f + GetPar( v1.y, z_ty, 0.9f ), 0f ),

									new Vector3( z_tx, z_ty, 0f ) }, startTime, PathType.CatmullRom, PathMode.Full3D, 10 ));

					// cntI copies the loop index so each callback marks its own bat rather than a
					// shared loop variable.
					int cntI = i;
					_fin[i] = false;

					seq.AppendCallback(()=>
			    	{
				        CallBackStateEnd( cntI );
			        });


			 _batSeq[i] = seq;
			 // Every bat starts the path at full size and white.
			 SetScale( i, 1f );

			 SetColorSep( i, 1f, 1f );


		}




		_timer = 0f;
		_state = 20;

		SoundManager.Instance.PlaySe( "se0042a" );

	}
	//---------------------------------------------------------------
	float GetPar( float z_s, float z_t, float z_par )
	{
		// Linear interpolation from z_s toward z_t: z_s 0, z_t 4, z_par 0.25 gives 1.
		return ( z_t - z_s ) * z_par + z_s;
	}
	//---------------------------------------------------------------
	bool PathPlayWatch()
	{
		// Returns true while any bat is still flying and false once all 16 have finished.
		bool retBool = true;
		for( int i=0; i<16; i++ ){
			if( _fin[i] == false ) retBool = false;
		}

		_timer += Time.deltaTime;
		for( var i=0; i<16; i++ ){
			// Bat i shrinks and fades over 0.5 s from 1 + 0.1i s, reaching zero at 1.5 + 0.1i s,
			// when its path also ends. Example: bat 0 at 1.25 s gives addTimer 0.5, scale 0.15,
			// gray and alpha 0.5.
			if( _timer > 1f + i * 0.1f ){
				float addTimer = ( _timer - ( 1f + i * 0.1f ) ) / 0.5f;
				if( addTimer > 1f ) addTimer = 1f;
				SetScale( i, 1f - addTimer );
				SetColorSep( i, 1f-addTimer, 1f-addTimer );
			}


		}


		if( retBool ){

			return false;

			

		}


		return true;
	}
	//---------------------------------------------------------------
	void CallBackStateEnd( int z_i ){
		// Run by DOTween when bat z_i's path sequence completes.
		_fin[z_i] = true;
	}
	//---------------------------------------------------------------
	void mainProc( float z_time, float z_timeRange )
	{




		for( int i=0; i<16; i++ ){

			// Bats 8–15 spin at 120° per unit of time instead of 90° and, below, use half the
			// radius.
			float angle = _angle[i] + z_time * 90f;

			if( i >= 8 )
				angle = _angle[i] + z_time * 120f;

			for( ;angle>=360; ){ angle -= 360; }
			for( ;angle<0;)   { angle += 360; }
			
			float angleRa = angle * 0.017453292f;

			float x = Mathf.Sin( angleRa );
			float y = Mathf.Cos( angleRa );
			
			float progress = z_time / z_timeRange;
			// Ease curve p*(2-p): p = 0.5 gives 0.75, so radius 3.75 (1.875 for bats 8–15).
			float range = progress * ( 2f - progress ) * 5f;

			if( i >= 8 )
				range /= 2;


			Vector3 v1 = _BasePos[i];
			v1.x = v1.x * _direction;

			v1.x += x * range;
			v1.y += y * range;
			
			_bat[i].transform.localPosition = v1;
			
			float colAlp = 1f;
			// Alpha stays 1 for the first half of the range and falls linearly to 0 at z_time =
			// z_timeRange; since InPlay counts down, the bats fade in.
			if( z_time > z_timeRange/2 ){
				
				float colAlpProgs = ( z_time - z_timeRange/2 ) / ( z_timeRange/2 );
				
				colAlp = 1f - colAlpProgs;
				
			}
			SetColorSep( i, 1f, colAlp );

			SetScale( i, 1f );


			Vector3 s = _bat[i].transform.localScale;
			// Keeps the sprite facing _direction whatever sign the scale had before.
			s.x = Mathf.Abs(s.x) * _direction;

			_bat[i].transform.localScale = s;

			
		}
		

	}
	//---------------------------------------------------------------
	void outProc( float z_time, float z_timeRange )
	{


		for( int i=0; i<16; i++ ){

			// Heading and distance are fixed per bat, so each flies in a straight line from its
			// base position.
			float angle = _angleR[i];

			for( ;angle>=360; ){ angle -= 360; }
			for( ;angle<0;)   { angle += 360; }
			
			float angleRa = angle * 0.017453292f;

			float x = Mathf.Sin( angleRa );
			float y = Mathf.Cos( angleRa );
			
			float progress = z_time / z_timeRange;
			float wow = progress * ( 2f - progress );

			// Reaches the full _rangeR at progress 1, slowing to zero speed there.
			float range = _rangeR[i] * wow;


			Vector3 v1 = _BasePos[i];
			v1.x = v1.x * _direction;

			v1.x += x * range;
			v1.y += y * range;
			
			_bat[i].transform.localPosition = v1;
			
			float colAlp = 1f;
			if( z_time > z_timeRange/2 ){
				
				float colAlpProgs = ( z_time - z_timeRange/2 ) / ( z_timeRange/2 );
				
				colAlp = 1f - colAlpProgs;
				
			}
			SetColorSep( i, 1f, colAlp );
			SetScale( i, 1f );

			Vector3 s = _bat[i].transform.localScale;
			s.x = Mathf.Abs(s.x) * _direction;

			_bat[i].transform.localScale = s;

			
		}
	}
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	void SetScale( int z_id, float z_scl ){
		
		Vector3 v = _bat[z_id].transform.localScale;
		
		// 0.3 is the base bat scale; X carries the facing sign from _direction.
		v.x = Mathf.Abs( 0.3f * z_scl ) * _direction;
		v.y = 0.3f * z_scl;
		
		_bat[z_id].transform.localScale = v;
	}
	//---------------------------------------------------------------
	void SetColorAll( float z_col, float z_alp ){
		
		// Writes the same gray level and alpha to all 16 bats; 1 leaves the sprite's own colors, 0
		// makes it black.
		for( int i=0; i<16; i++ ){
			Color c = _bat[i].GetComponent<SpriteRenderer>().color;
			c.r = z_col;
			c.g = z_col;
			c.b = z_col;
			c.a = z_alp;
			
			_bat[i].GetComponent<SpriteRenderer>().color = c;
		}
	}
	//---------------------------------------------------------------
	void SetColorSep( int z_id, float z_col, float z_alp ){
		
		
		// Single-bat version, used where bats fade or shrink at different times.
		Color c = _bat[z_id].GetComponent<SpriteRenderer>().color;
		c.r = z_col;
		c.g = z_col;
		c.b = z_col;
		c.a = z_alp;
		
		_bat[z_id].GetComponent<SpriteRenderer>().color = c;
	}
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	//---------------------------------------------------------------
}
