/*
 * Walks the enemy horizontally at _speed in the sign of _direction, mirrors its sprite to match,
 * and turns around on touching a trigger tagged Wall. The walk animation starts in the first
 * Update where an Animator was found.
 */
using UnityEngine;

public class EnemyAction00 : MonoBehaviour {

	public float _direction = 1f;
	public float _speed = 2f;

	private GameObject mine;

	private Animator animator;	//アニメーター取得用

	private string _state;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		mine = this.gameObject;
		_state = "wait";
	}

	// Update is called once per frame
	void Update () {

		{
			Vector3 s = transform.localScale;
			// Scale x takes the sign of _direction every frame, so reversing _direction flips the
			// sprite.
			s.x = Mathf.Abs (s.x) * _direction;
			transform.localScale = s;
		}


		{
			Vector3 s = transform.position;
			s.x = s.x + _speed * Time.deltaTime * _direction ;
			transform.position = s;

		}
		if( _state.Equals(  "wait" ) ){
			if (animator != null) {
				_state = "walk";
				animator.Play ("walk");
			}

		}
	}

	//当たった時の判定
	void OnTriggerEnter2D(Collider2D c){

		if (c.gameObject.tag == "Wall") {

			// Reversal only; the next Update applies the matching flip.
			_direction *= -1;


			Vector3 s = transform.localScale;
			float p = Mathf.Abs (s.x);
			transform.localScale = s;


		}
	}

}
