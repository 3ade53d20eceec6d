/*
 * Forwards sound and damage calls to the parent's PlayerZasha. Damage above 1 starts its death,
 * and every call returns true.
 */
using UnityEngine;

public class PlayerZ_WallBody : MonoBehaviour
{
	public GameObject _parent;

	public void PlayCounterSE()
	{
		_parent.GetComponent<PlayerZasha>().PlayCounterSE();
	}

	public bool Damage(int z_damage)
	{
		if (z_damage > 1)
		{
			_parent.GetComponent<PlayerZasha>().deadStart();
		}
		return true;
	}
}
