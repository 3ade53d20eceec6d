/*
 * Sets a flag while an object tagged "Player" stays in the trigger; it stays set until FindReset
 * is called.
 */
using UnityEngine;

public class EDCsencerStay : MonoBehaviour
{
	bool _isTarget;

	void OnTriggerStay2D(Collider2D collision)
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
