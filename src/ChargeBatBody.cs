/*
 * A child trigger that latches its first contact with a collider named "Hard"; ChargeBat polls
 * isHitHardBlick every step and ends on it.
 */
using UnityEngine;

public class ChargeBatBody : MonoBehaviour
{
	bool _isHitHardBlock;

	public bool isHitHardBlick()
	{
		return _isHitHardBlock;
	}

	private void OnTriggerEnter2D(Collider2D z_collision)
	{

		if (_isHitHardBlock )
		{
			return;
		}
		if (z_collision.name == "Hard")
		{
			// The hit sound plays only below y 25.
			if (transform.position.y < 25.0f)
			{
				SoundManager.Instance.PlaySe("shothit");
			}
			_isHitHardBlock = true;
			return;
		}

	}




}
