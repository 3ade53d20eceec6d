/*
 * Sways three child objects left and right on a shared 10-second sine cycle, each centred at its
 * own x (0, -10, +10) with an amplitude of 2. The second and third are shifted by 3.3 and 6.6
 * seconds, so all three move out of step.
 */
using UnityEngine;

public class BGsmokeControl : MonoBehaviour {

	//---------------------------------------------------------------
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	public GameObject[] _childs;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Wrapping keeps the timer in [0,10), so it never grows without bound and the sine period
		// stays 10 s.
		_loacalTime += Time.deltaTime;
		if( _loacalTime >= 10.0f ){
			_loacalTime -= 10.0f;
		}
		
		float sin = Mathf.Sin( _loacalTime / 10.0f * 3.1415927f * 2.0f );
		
		Vector3 v = _childs[0].transform.localPosition;
		v.x = 2f * sin;
		_childs[0].transform.localPosition = v;


		float sin1 = Mathf.Sin( (_loacalTime+3.3f) / 10.0f * 3.1415927f * 2.0f );
		Vector3 v1 = _childs[1].transform.localPosition;
		v1.x = 2 * sin1 -10;
		_childs[1].transform.localPosition = v1;


		float sin2 = Mathf.Sin( (_loacalTime + 6.6f) / 10.0f * 3.1415927f * 2.0f );
		Vector3 v2 = _childs[2].transform.localPosition;
		v2.x = 2 * sin2 + 10;
		_childs[2].transform.localPosition = v2;



	}
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	float _loacalTime;
}
