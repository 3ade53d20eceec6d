/*
 * Passes trigger contacts to the assigned player and lets callers resize the hit box.
 */
using UnityEngine;

public class PlayerHitBody : MonoBehaviour
{
	public Player _player;

	private BoxCollider2D _box;

	private void Awake()
	{
		_box = GetComponent<BoxCollider2D>();
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		_player.OnHitProc(collision);
	}

	public void SetHitBoxSize(float z_h)
	{
		_box.size = new Vector2(0.9f, z_h);
		// This keeps the box's top edge at 1.4. For example, height 0.8 gives offset 1.0, so the
		// box spans 0.6 to 1.4.
		float num = 1.4f - z_h / 2f;
		_box.offset = new Vector2(0f, num);
	}
}
