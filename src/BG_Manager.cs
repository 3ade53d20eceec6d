/*
 * Sets the stage backdrop from a stage number, split into a world (stage / 8) and a sub-stage
 * (stage % 8). Together these pick the back and front sprites, the back layer's scale, the tilemap
 * material and the ground frame sprites. BG_Update drives all of it and spawns at most one effect
 * prefab per instance. The front tint is a brightness factor times a stored base RGB, so
 * SetFrontBaseColors only shows at the next SetFrontColors call.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class BG_Manager : MonoBehaviour {

	//---------------------------------------------------------------
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	public GameObject _back;
	public GameObject _flont;
	public GameObject _HardTile;
	public GameObject _SoftTile;
	/// <summary>
	/// Indexed through the per-world rules in BG_Update and the sub-stage tables below, so it must
	/// cover every index they produce.
	/// </summary>
	public Sprite[]   _backBGs;
	/// <summary>
	/// Laid out in blocks of eight per world: world n, sub-stage s reads index n*8 + s.
	/// </summary>
	public Sprite[]   _frontBGs;
	public GameObject[] _Effects;
	/// <summary>
	/// Three consecutive sprites per world, read by SetFreames.
	/// </summary>
	public Sprite[] _frames;
	public GameObject[] _frameRender;

	/// <summary>
	/// Holds the effect spawned by BG_Update; while it is non-null no further effect is created.
	/// </summary>
	GameObject _goEffect;

	/// <summary>
	/// With the default base colors of 1, this makes the front tint white at full brightness.
	/// </summary>
	void Awake(){
		SetFrontColors( 1.0f );
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	//---------------------------------------------------------------
	public void BG_Update( int z_stage ){



		// Example: stage 19 gives world 2, sub-stage 3, so the back uses _backBGs[_bbg03Tbl[3]] =
		// _backBGs[7] and the front uses _frontBGs[19].
		int BG  = z_stage / 8;
		int sBG = z_stage % 8;
		
		// Worlds above 4 match no case, so the sprites and scale keep their earlier values while
		// the tile material and frames below still use the world index.
		switch( BG ){
		case 0:
				//back
				_back.GetComponent<SpriteRenderer>().sprite = _backBGs[ BG ];
				//flont
				_flont.GetComponent<SpriteRenderer>().sprite = _frontBGs[ sBG ];
				Vector3 v = _back.transform.localPosition;
				// Only world 0 slides the back layer: sub-stage 0 puts it at x = -5, sub-stage 7
				// at -5 - 7*0.875 = -11.125.
				v.x = -5.0f -sBG * 0.875f;
				_back.transform.localPosition = v;
				Vector3 scl = _back.transform.localScale;
				scl.x = 1.25f;
				scl.y = 1.25f;
				_back.transform.localScale = scl;
				break;
		// Two sub-stages share each back sprite here: sub-stages 0..7 map to back indices
		// 1,1,2,2,3,3,4,4.
		case 1:
				//back
				_back.GetComponent<SpriteRenderer>().sprite = _backBGs[ 1 + sBG/2 ];
				//flont
				_flont.GetComponent<SpriteRenderer>().sprite = _frontBGs[ sBG + 8 ];
				Vector3 v2 = _back.transform.localScale;
				v2.x = 1.25f;
				v2.y = 1.25f;
				_back.transform.localScale = v2;
				break;
		// From world 2 on, the back sprite comes from a per-world table indexed by sub-stage, and
		// the back layer is enlarged to 1.56.
		case 2:
				//back
				_back.GetComponent<SpriteRenderer>().sprite = _backBGs[ _bbg03Tbl[sBG] ];
				//flont
				_flont.GetComponent<SpriteRenderer>().sprite = _frontBGs[ sBG + 16 ];
				Vector3 v3 = _back.transform.localScale;
				v3.x = 1.56f;
				v3.y = 1.56f;
				_back.transform.localScale = v3;
				break;
		case 3:
				//back
				_back.GetComponent<SpriteRenderer>().sprite = _backBGs[ _bbg04Tbl[sBG] ];
				//flont
				_flont.GetComponent<SpriteRenderer>().sprite = _frontBGs[ sBG + 24 ];
				Vector3 v4 = _back.transform.localScale;
				v4.x = 1.56f;
				v4.y = 1.56f;
				_back.transform.localScale = v4;
				break;
		case 4:
				//back
				_back.GetComponent<SpriteRenderer>().sprite = _backBGs[ _bbg05Tbl[sBG] ];
				//flont
				_flont.GetComponent<SpriteRenderer>().sprite = _frontBGs[ sBG + 32 ];
				Vector3 v5 = _back.transform.localScale;
				v5.x = 1.56f;
				v5.y = 1.56f;
				_back.transform.localScale = v5;

				break;
		}


		// The effect list is indexed by the full stage number, not the world; the length check
		// skips stages past its end and a null entry means no effect.
		if( _goEffect == null && _Effects.Length > z_stage && _Effects[ z_stage ] != null ){

			GameObject go = GameObject.Instantiate( _Effects[ z_stage ] );
			_goEffect = go;

		}


		// Tile material and frames change per world, not per sub-stage.
		SetTileMaterial( BG );

		// 地面のフレーム
		SetFreames( BG );
	}
	//---------------------------------------------------------------
	public void SetFrontColors( float z_c ){
		
		// Only RGB is scaled; alpha keeps its current value. Example: base (1, 0.8, 0.6) with z_c
		// 0.5 gives (0.5, 0.4, 0.3).
		Color c = _flont.GetComponent<SpriteRenderer>().color;
		c.r = z_c * _frontColR;
		c.g = z_c * _frontColG;
		c.b = z_c * _frontColB;
		_flont.GetComponent<SpriteRenderer>().color = c;
	}
	//---------------------------------------------------------------
	int[] _bbg03Tbl = new int[]{ 5,5,6,7,8,8,8,8};
	/// <summary>
	/// Back sprite indices for worlds 3 and 4 (the table above serves world 2), one entry per
	/// sub-stage.
	/// </summary>
	int[] _bbg04Tbl = new int[]{ 9,9,10,10,11,12,13,8};
	int[] _bbg05Tbl = new int[]{ 14,15,16,17,18,19,20,21};

	//---------------------------------------------------------------
	float _frontColR = 1f;
	/// <summary>
	/// Base tint that SetFrontColors multiplies by its brightness; white by default.
	/// </summary>
	float _frontColG = 1f;
	float _frontColB = 1f;
	//---------------------------------------------------------------
	public void SetFrontBaseColors( float z_colR, float z_colG, float z_colB ){
		// Only stores the values; the renderer is untouched until SetFrontColors runs again.
		_frontColR = z_colR;
		_frontColG = z_colG;
		_frontColB = z_colB;
	}
	//---------------------------------------------------------------
	public void SetTileMaterial( int z_world ){

		// Looked up on this same GameObject on each call; its _material array is indexed by world.
		TileManager tileM = GetComponent<TileManager>();
		
		_HardTile.GetComponent<TilemapRenderer>().material = tileM._material[ z_world ];
		_SoftTile.GetComponent<TilemapRenderer>().material = tileM._material[ z_world ];

	}
	//---------------------------------------------------------------
	public void SetFreames( int z_world ){
		
		// Each world owns three consecutive sprites, so world 2 uses indices 6, 7 and 8.
		_frameRender[0].GetComponent<SpriteRenderer>().sprite = _frames[ z_world * 3 ];
		_frameRender[1].GetComponent<SpriteRenderer>().sprite = _frames[ z_world * 3 + 1];
		_frameRender[2].GetComponent<SpriteRenderer>().sprite = _frames[ z_world * 3 + 2 ];
		// The fourth renderer reuses the world's first sprite.
		_frameRender[3].GetComponent<SpriteRenderer>().sprite = _frames[ z_world * 3 ];

	}
	//---------------------------------------------------------------

}
