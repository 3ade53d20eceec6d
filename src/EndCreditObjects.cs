/*
 * Holds the prefabs the credits instantiate: enemies by index, letter, carrier.
 */
using UnityEngine;

public class EndCreditObjects : MonoBehaviour {

	public GameObject[] _enemys; 
	public GameObject[] _enemyBullets; 
	public GameObject  _font;
	public GameObject  _carrier;

}
