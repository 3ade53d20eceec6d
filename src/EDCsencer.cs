/*
 * Sets a flag when an object tagged "Player" enters the trigger; the flag stays set until
 * FindReset clears it.
 */
using UnityEngine;

public class EDCsencer : MonoBehaviour
{
	bool _isTarget;

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Player")
		{
			_isTarget = true;
		}
	}


	//-----
	public bool isFindTarget()
	{
		return _isTarget;
	}
	public void FindReset()
	{
		_isTarget = false;
	}
}
