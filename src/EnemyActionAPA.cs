/*
 * Moves toward the player in bursts. After 1.5 s it takes the unit vector toward the player's
 * current position, then travels along it at 4 units per second for 1.5 s, about 6 units, and
 * repeats. It stays still while the GameDirector blocks progress, without a player, or while the
 * player hides; the timer still runs while hiding.
 */
using UnityEngine;

public class EnemyActionAPA : MonoBehaviour {

	private int _direction = 1;
	public GameObject _player;

	private GameDirector _director;

	private float _timer;
	private Vector3 _targetPos;
	private int _state;

	// Use this for initialization
	void Start () {
		getDirector ();	
		// The player comes from the GameDirector on the object named Director.
		_player = _director._player;
	}

	void FixedUpdate () {

		if (_director.isProggressBlock ()) {
			return;
		}

		if (_player == null) {
			return;
		}


		_timer += Time.fixedDeltaTime;

		if( _player.GetComponent<Player> ().isHide() ){
			return;
		}

		switch (_state) {
			case 0:
			if (_timer >= 1.5f) {
				_timer = 0f;
				Vector3 s = transform.position;
				_targetPos = _player.transform.position;
				Vector3 p = _targetPos - s ;
				Vector3 t = p.normalized;
				// From here _targetPos holds a direction, not a position.
				_targetPos = t;

				if (t.x < 0f) {
					_direction = -1;
				} else {
					_direction = 1;
				}


				Vector3 u = transform.localScale;
				// Scale x gets the sign opposite to the travel direction.
				u.x = Mathf.Abs (u.x) * _direction * -1f;
				transform.localScale = u;
				_state = 1;
			}
			break;
			case 1:


			Vector3 q = transform.position;
			q += _targetPos * Time.fixedDeltaTime * 4f;
			transform.position = q;

			if (_timer >= 1.5f) {
				_timer = 0f;
				_state = 0;
			}

			break;
		}

	}

	void getDirector(){
		
		GameObject t = GameObject.Find( "Director" );

		if (t) {
			_director = t.GetComponent<GameDirector> ();
		}

	}


}
