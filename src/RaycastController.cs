/*
 * Computes the inset corners, center, position and size that ray-casting subclasses use to probe
 * collisions around a BoxCollider2D. Start caches the collider and derives ray spacing from its
 * bounds. UpdateRaycastOrigins has to be called again after the collider moves so the stored
 * origins match its current bounds. Both methods shrink the bounds by skinWidth on every side, so
 * rays begin slightly inside the box.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]

public class RaycastController : MonoBehaviour {
	
	public LayerMask collisionMask;
	public LayerMask collisionMaskDown;
	public LayerMask collisionMaskTarget;
	public LayerMask collisionMaskEnemy;

	public int horizontalRayCount = 4;
	public int verticalRayCount = 4;

	public const float skinWidth = .015f;

	[HideInInspector]
	public float horizontalRaySpacing;
	[HideInInspector]
	public float verticalRaySpacing;

	[HideInInspector]
	public BoxCollider2D _collider;
	public RaycastOrigins raycastOrigins;

	public virtual void Start() {
		_collider = GetComponent<BoxCollider2D> ();
		CalculateRaySpacing ();
	}

	public void UpdateRaycastOrigins() {
		Bounds bounds = _collider.bounds;
		// A negative Expand shrinks each side by skinWidth; a box 1.0 wide becomes 0.97 wide.
		bounds.Expand (skinWidth * -2f);

		raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
		raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
		raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
		raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
		raycastOrigins.center = new Vector2(
		(bounds.max.x + bounds.min.x)/2.0f,
		(bounds.max.y + bounds.min.y)/2.0f);
		// pos is the transform position, which can differ from center when the collider has an
		// offset.
		Vector3 vec = gameObject.transform.position;
		raycastOrigins.pos = vec;
		raycastOrigins.width = bounds.max.x - bounds.min.x;
		raycastOrigins.hight = bounds.max.y - bounds.min.y;
	}

	//Standby時にcolliderをoffにして、Raycastから外す処理
	public bool isStandBy() {
		// Returns false whenever a live collider is cached and true when none is, such as before
		// Start assigns it.
		if (_collider != null) {
			return false;
		}
		return true;
	}

	public void CalculateRaySpacing() {
		Bounds bounds = _collider.bounds;
		bounds.Expand (skinWidth * -2f);

		// Clamping to at least 2 keeps the divisor below at 1 or more; four rays over an inset
		// height of 0.97 are spaced 0.97 / 3 ≈ 0.323 apart.
		horizontalRayCount = Mathf.Clamp (horizontalRayCount, 2, int.MaxValue);
		verticalRayCount = Mathf.Clamp (verticalRayCount, 2, int.MaxValue);

		horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
		verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
	}
		
	public struct RaycastOrigins {
		public Vector2 topLeft, topRight;
		public Vector2 bottomLeft, bottomRight;
		public Vector2 center;
		public Vector2 pos;
		public float width;
		public float hight;
	}

}
