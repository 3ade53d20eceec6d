/*
 * Hands trigger contacts to the parent's PlayerZasha component.
 */
using UnityEngine;

public class PlayerZ_HitBody : MonoBehaviour
{
	public GameObject _parent;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		_parent.GetComponent<PlayerZasha>().OnHitProc(collision);
	}
}
