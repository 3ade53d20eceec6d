/*
 * Animates this object's Light color and moves it around a circle. Color runs through one-second
 * stages of _colorType: grey 0.5, red rising to 1, green rising to 1, red falling to 0.5, red
 * rising, green falling, then back to the green-rise stage. Position loops every 10 s on a circle
 * of radius 2.5 around (0, 3.24).
 */
using UnityEngine;

public class EndOrbLight : MonoBehaviour {
	
	float _colorTypeTime;
	float _moveTime;


	private Light _glowOver;

	private int _colorType;

	public SpriteRenderer _sprite;

	// Use this for initialization
	void Start () {
		_glowOver = GetComponent<Light> ();
	}

	// Update is called once per frame
	void Update () {

		OrbColorAnime ();

	}


	void OrbColorAnime(){

		_colorTypeTime += Time.deltaTime;
		Color c = _glowOver.color;
		float inc = 1f;
		switch (_colorType) {
		case 0:
			c.r = 0.5f; c.g=0.5f; c.b=0.5f;
			_colorTypeTime = 0f;
			_colorType ++;
			break;
		case 1:
			// per can pass 1 on a stage's last frame; for example, 1.02 gives red 1.01 before the
			// stage resets.
			float per = _colorTypeTime  / inc;
			c.r = per * (1f-0.5f ) + 0.5f;
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType ++;
			}
			break;
		case 2:
			per = _colorTypeTime  / inc;
			c.g = per * (1f-0.5f ) + 0.5f;
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType ++;
			}
			break;
		case 3:
			per = _colorTypeTime  / inc;
			c.r = 1f -(per * (1f-0.5f ) );
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType++;
			}
			break;
		case 4:
			per = _colorTypeTime  / inc;
			c.r = per * (1f-0.5f ) + 0.5f;
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType++;
			}
			break;
		case 5:
			per = _colorTypeTime  / inc;
			c.g = 1f - (per * (1f-0.5f ) );
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType++; 
				_colorType=2;
			}
			break;
		case 6:
			per = _colorTypeTime  / inc;
			c.r = per * (1f-0.5f ) + 0.5f;
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType++;
			}
			break;
		case 7:
			per = _colorTypeTime  / inc;
			c.b = 1f - (per * (1f-0.5f ) );
			if (per >= 1f) {
				_colorTypeTime = 0f;
				_colorType=2;
			}
			break;
		}
		_glowOver.color = c;

		_moveTime += Time.deltaTime;
		if (_moveTime >= 10f) {
			// Subtracting instead of zeroing keeps the leftover time, so the loop does not drift.
			_moveTime -= 10f;
		}
		float z = _moveTime / 10f;
		// At 0 s the orb is at (0, 5.74) and at 2.5 s at (2.5, 3.24), so it circles clockwise.
		float x = Mathf.Sin(z * 2 * Mathf.PI) * 2.5f ;
		float y = Mathf.Cos(z * 2 * Mathf.PI ) * 2.5f ;
		Vector3 p = transform.position;
		p.x = x;
		p.y = y + 3.24f;
		transform.position = p;

	}
}
