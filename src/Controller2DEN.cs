using UnityEngine;

/// <summary>
/// Enemy version of Controller2D: the same ray-clamped move, plus the sensors, probes and fall
/// measurement the enemy scripts steer by. Directions given as angles use (sin a, cos a), so 0 is
/// up and 90 is right.
/// </summary>
public class Controller2DEN : RaycastController
{
	public Controller2D.CollisionInfo collisions;

	// Flying bodies need no footing, so the foot sensors always report ground.
	public bool _flying = false;

	// How far beyond the front edge the steering sensors look.
	public float _stareDistance = 0.5f;

	public float _verticalRange = 0.3f;

	LayerMask _effectiveMask;
	bool[] _sencer = new bool[6];
	int _stareRange = -1;
	int _turnObjectID = -1;

	bool _airborne;
	float _fallTop;
	float _fallRange;

	bool _forwardCheck;

	public override void Start()
	{
		base.Start();
		collisions.Reset();
		_effectiveMask = collisionMask;
	}

	/// <summary>
	/// Moves by the clamped velocity, then refreshes the fall measurement and the sensors from the
	/// new position.
	/// </summary>
	public void Move(Vector3 velocity, bool standingOnPlatform = false)
	{
		transform.Translate(MoveU(velocity, standingOnPlatform));
		UpdateRaycastOrigins();
		FallWatch();
		SencerUpdate();
	}

	/// <summary>
	/// Runs the collision pass and returns the clamped velocity without moving; the flags and the
	/// turn object are set as for Move.
	/// </summary>
	public Vector3 MoveU(Vector3 velocity, bool standingOnPlatform = false)
	{
		UpdateRaycastOrigins();
		collisions.Reset();
		collisions.velocityOld = velocity;
		_turnObjectID = -1;

		if (velocity.x != 0.0f)
		{
			HorizontalCollisions(ref velocity);
			// 転ばぬ先の杖: a grounded body stops at the edge instead of stepping off it.
			if (_forwardCheck && !_flying && !isGround(velocity.x))
			{
				velocity.x = 0.0f;
			}
		}
		if (velocity.y != 0.0f)
		{
			VerticalCollisions(ref velocity);
		}
		// As in Controller2D, a horizontal block in the air cancels x movement entirely.
		if (collisions.holizonal && !collisions.below)
		{
			velocity.x = 0.0f;
		}
		if (standingOnPlatform)
		{
			collisions.below = true;
		}
		// The forward check lasts for a single move, like Controller2D's extra platform.
		_forwardCheck = false;
		return velocity;
	}

	void HorizontalCollisions(ref Vector3 velocity)
	{
		float subRng = 0.30f;
		float dirX = Mathf.Sign(velocity.x);
		float rayLength = Mathf.Abs(velocity.x) + skinWidth + subRng;

		for (int i = 0; i < horizontalRayCount; i++)
		{
			Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
			rayOrigin.x -= dirX * subRng;
			rayOrigin += Vector2.up * (horizontalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * dirX, rayLength, _effectiveMask);
			Debug.DrawRay(rayOrigin, Vector2.right * dirX * rayLength, Color.red);

			// A zero-distance hit starts inside a collider and is ignored, as in Controller2D.
			if (hit && hit.distance != 0)
			{
				TurnObjectWatch(hit);
				float VelocityL = velocity.x;
				velocity.x = (hit.distance - (subRng + skinWidth)) * dirX;
				collisions.left = (dirX == -1);
				collisions.right = (dirX == 1);
				if (VelocityL != velocity.x)
				{
					collisions.holizonal = true;
				}
				break;
			}
		}
	}

	void VerticalCollisions(ref Vector3 velocity)
	{
		float subRng = _verticalRange;
		float dirY = Mathf.Sign(velocity.y);
		float rayLength = Mathf.Abs(velocity.y) + skinWidth + subRng;

		for (int i = 0; i < verticalRayCount; i++)
		{
			Vector2 rayOrigin = (dirY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
			rayOrigin.y -= subRng * dirY;
			rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * dirY, rayLength, _effectiveMask);
			Debug.DrawRay(rayOrigin, Vector2.up * dirY * rayLength, Color.red);

			if (hit)
			{
				// The ray is shortened so the nearest surface decides velocity.y.
				velocity.y = (hit.distance - subRng - skinWidth) * dirY;
				rayLength = hit.distance;
				collisions.below = (dirY == -1);
				collisions.above = (dirY == 1);
			}
		}
	}

	/// <summary>
	/// True when there is ground within the skin plus 0.5 below the leading foot after moving by
	/// z_moveX.
	/// </summary>
	bool isGround(float z_moveX)
	{
		Vector2 origin = (z_moveX < 0) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
		origin.x += z_moveX;
		return Physics2D.Raycast(origin, Vector2.down, skinWidth + 0.5f, _effectiveMask);
	}

	/// <summary>
	/// The drop is the height from the highest point while airborne to the landing point. It is
	/// kept after landing until the next take-off or FallRangeReset.
	/// </summary>
	void FallWatch()
	{
		float y = transform.position.y;
		if (_flying || collisions.below)
		{
			if (_airborne && !_flying)
			{
				_fallRange = y - _fallTop;
			}
			_airborne = false;
			return;
		}
		if (!_airborne)
		{
			_airborne = true;
			_fallTop = y;
			_fallRange = 0.0f;
		}
		_fallTop = Mathf.Max(_fallTop, y);
	}

	/// <summary>
	/// Sensors, looking toward the facing (the sign of the x scale):
	/// 0 front open at mid height, 1 wall ahead at the feet, 2 wall ahead at the head,
	/// 3 ground under the front foot, 4 ground under the point _stareDistance ahead,
	/// 5 vertical contact in the last move.
	/// </summary>
	void SencerUpdate()
	{
		float dirX = (transform.localScale.x < 0) ? -1.0f : 1.0f;
		Vector2 foot = (dirX < 0) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
		Vector2 head = (dirX < 0) ? raycastOrigins.topLeft : raycastOrigins.topRight;
		Vector2 mid = new Vector2(foot.x, raycastOrigins.center.y);
		float range = _stareDistance + skinWidth;

		_sencer[0] = !Physics2D.Raycast(mid, Vector2.right * dirX, range, _effectiveMask);
		_sencer[1] = Physics2D.Raycast(foot, Vector2.right * dirX, range, _effectiveMask);
		_sencer[2] = Physics2D.Raycast(head, Vector2.right * dirX, range, _effectiveMask);
		_sencer[3] = _flying || Physics2D.Raycast(foot, Vector2.down, skinWidth + 0.5f, _effectiveMask);

		// One long ray ahead gives both sensor 4 and the drop depth in whole units (-1: none).
		RaycastHit2D ahead = Physics2D.Raycast(foot + Vector2.right * dirX * _stareDistance, Vector2.down, 32.0f, _effectiveMask);
		_stareRange = ahead ? Mathf.FloorToInt(ahead.distance) : -1;
		_sencer[4] = _flying || (ahead && ahead.distance <= skinWidth + 0.5f);
		_sencer[5] = collisions.above || collisions.below;
	}

	void TurnObjectWatch(RaycastHit2D z_hit)
	{
		if (z_hit.collider.GetComponent<BatServant>() != null)
		{
			_turnObjectID = z_hit.collider.gameObject.GetInstanceID();
		}
	}

	public RaycastOrigins GetRaycastOrigins()
	{
		return raycastOrigins;
	}

	public bool[] getSencer()
	{
		return _sencer;
	}

	public int getStareRange()
	{
		return _stareRange;
	}

	/// <summary>
	/// The bat the last move or probe ran into, as its instance id; -1 when none.
	/// </summary>
	public int GetTurnObjectID()
	{
		return _turnObjectID;
	}

	public void TurnObjectReset()
	{
		_turnObjectID = -1;
	}

	public float getFallRange()
	{
		return _fallRange;
	}

	public void FallRangeReset()
	{
		_fallRange = 0.0f;
	}

	public float getColisionHight()
	{
		return _collider.bounds.size.y;
	}

	public LayerMask GetColisionMask()
	{
		return collisionMask;
	}

	/// <summary>
	/// Sets the mask that moves, sensors and probes are cast against.
	/// </summary>
	public void SetEffectiveMask(LayerMask z_mask)
	{
		_effectiveMask = z_mask;
	}

	public void GravityGainForwordCheck(bool z_on)
	{
		_forwardCheck = z_on;
	}

	public void GravityGainOff()
	{
		_forwardCheck = false;
	}

	// Called during attacks, so a lunge is never held back at an edge.
	public void AutoGainOff()
	{
		_forwardCheck = false;
	}

	/// <summary>
	/// True when the first thing along z_dir from the centre, walls included, is the player.
	/// </summary>
	public bool isPlayerSerch(Vector2 z_dir, float z_range)
	{
		RaycastHit2D hit = Physics2D.Raycast(raycastOrigins.center, z_dir, z_range, collisionMask | collisionMaskTarget);
		Debug.DrawRay(raycastOrigins.center, z_dir * z_range, Color.yellow);
		return hit && hit.collider.tag == "Player";
	}

	public float surfaceDistH(float z_dirX, float z_range)
	{
		return SurfaceDist(Vector2.right * z_dirX, z_range);
	}

	public float surfaceDistV(float z_dirY, float z_range)
	{
		return SurfaceDist(Vector2.up * z_dirY, z_range);
	}

	// Distance from the centre to the surface along z_dir; 0 when there is none within range.
	float SurfaceDist(Vector2 z_dir, float z_range)
	{
		RaycastHit2D hit = Physics2D.Raycast(raycastOrigins.center, z_dir, z_range, _effectiveMask);
		return hit ? hit.distance : 0.0f;
	}

	/// <summary>
	/// Casts rays from the leading side (shifted by z_move.y, the coming vertical step). On a hit,
	/// z_weight is how far the ray reaches past the wall, i.e. what to step back to stay clear.
	/// </summary>
	public bool isWallTouchHorizontal(Vector2 z_move, float z_dir, float z_range, ref float z_weight)
	{
		Vector2 origin = (z_dir < 0) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
		origin.y += z_move.y;
		return WallTouch(origin, Vector2.up * horizontalRaySpacing, horizontalRayCount, Vector2.right * Mathf.Sign(z_dir), z_range, ref z_weight);
	}

	public bool isWallTouchVertical(Vector2 z_move, float z_dir, float z_range, ref float z_weight)
	{
		Vector2 origin = (z_dir < 0) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
		origin.x += z_move.x;
		return WallTouch(origin, Vector2.right * verticalRaySpacing, verticalRayCount, Vector2.up * Mathf.Sign(z_dir), z_range, ref z_weight);
	}

	bool WallTouch(Vector2 z_origin, Vector2 z_step, int z_count, Vector2 z_dir, float z_range, ref float z_weight)
	{
		for (int i = 0; i < z_count; i++)
		{
			RaycastHit2D hit = Physics2D.Raycast(z_origin + z_step * i, z_dir, z_range, _effectiveMask);
			if (hit)
			{
				TurnObjectWatch(hit);
				z_weight = z_range - hit.distance;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Casts one ray from the centre; z_dist gets the hit distance. A ray starting inside a
	/// collider is ignored unless z_bury says the body is inside a wall on purpose.
	/// </summary>
	public bool IsWallTouchFreeFromCenter(Vector2 z_dir, float z_range, ref float z_dist, bool z_bury = false)
	{
		return IsWallTouchFreeFromCenterShift(z_dir, Vector2.zero, z_range, ref z_dist, z_bury);
	}

	public bool IsWallTouchFreeFromCenterShift(Vector2 z_dir, Vector2 z_shift, float z_range, ref float z_dist, bool z_bury = false)
	{
		Vector2 origin = raycastOrigins.center + z_shift;
		RaycastHit2D hit = Physics2D.Raycast(origin, z_dir, z_range, _effectiveMask);
		Debug.DrawRay(origin, z_dir * z_range, Color.green);
		if (hit && (z_bury || hit.distance != 0))
		{
			TurnObjectWatch(hit);
			z_dist = hit.distance;
			return true;
		}
		return false;
	}
}
