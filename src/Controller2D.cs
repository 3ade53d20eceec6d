/*
 * Moves a box-shaped body with raycasts, using origins, ray counts, spacings, skinWidth and masks
 * from RaycastController. Move is the per-step entry point: it refreshes origins, resets
 * collisions, clips x and then y against the masks, translates and records the effective velocity.
 * Most rays start inside the box by an inset (subRng), so surfaces the box already overlaps are
 * still found and the clipped velocity can push back out. EnableExitraPlat must be called before a
 * Move that should use collisionMaskDown while falling; Move clears it again. isOnObject,
 * isFrontWall and isFrontEnemy cast from the origins as the last Move left them.
 */
using UnityEngine;

public class Controller2D : RaycastController
{

	public CollisionInfo collisions;

	float maxDescendAngle = 80;
	bool _batOn;

	/// <summary>
	/// The inset distance for the vertical rays.
	/// </summary>
	public float _verticalRange = 0.3f;
	bool _exPlatOn;

	Vector3 _effectiveVelocity;

	public override void Start()
	{
		base.Start();
		collisions.Reset();
	}

	public void Move( Vector3 velocity, bool standingOnPlatform = false)
	{
		_batOn = false;
		UpdateRaycastOrigins();
		collisions.Reset();
		// Stores the requested velocity before any clipping.
		collisions.velocityOld = velocity;

		if (velocity.x != 0.0f)
		{
			HorizontalCollisionsEX(ref velocity);
		}

		if( velocity.y != 0.0f)
		{
			VerticalCollisions(ref velocity);
		}
		// A horizontal clip while airborne drops horizontal motion entirely; on the ground the
		// clipped x is kept.
		if(collisions.holizonal)
		{
			if (collisions.below == false)
			{
				velocity.x = 0.0f;
			}
		}

		transform.Translate(velocity);
		_effectiveVelocity = velocity;

		// Forced after the checks, so a platform carrying the body always counts as ground.
		if (standingOnPlatform)
		{
			collisions.below = true;
		}

		_exPlatOn = false;
	}


	/// <summary>
	/// Casts from the leading bottom corner upward; the first hitting ray stops the scan, so only
	/// the lowest hitting ray clips x. holizonal is set only if the clip changed the value.
	/// </summary>
	void HorizontalCollisions(ref Vector3 velocity)
	{

		float skinWidth = 1.0f;
		skinWidth = RaycastController.skinWidth;

		float dirX = Mathf.Sign(velocity.x);

		float rayLength = Mathf.Abs(velocity.x) + skinWidth;
		bool[] checkSlopePt = new bool[horizontalRayCount];
		for (int i = 0; i < horizontalRayCount; i++)
		{
			checkSlopePt[i] = false;
		}
		bool hitSomething = false;

		for (int i = 0; i < horizontalRayCount; i++)
		{
			Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
			rayOrigin += Vector2.up * (horizontalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * dirX, rayLength, collisionMask);

			Debug.DrawRay(rayOrigin, Vector2.right * dirX * rayLength, Color.red);

			if (hit)
			{
				hitSomething = true;

				checkSlopePt[i] = true;

				float distance = hit.distance;

				float VelocityL = velocity.x;
				velocity.x = (distance - skinWidth) * dirX;

				if (Mathf.Abs(VelocityL) < Mathf.Abs(distance - skinWidth))
				{
					velocity.x = 0.0f;
				}

				collisions.left = (dirX == -1);
				collisions.right = (dirX == 1);

				if (VelocityL == velocity.x)
				{
					break;
				}


				collisions.holizonal = true;
				break;
			}


		}

	}

	/// <summary>
	/// Origins sit 0.30 inside the box and the rays are 0.30 longer, so x becomes distance − (0.30
	/// + skinWidth) and can point backwards. Example: moving 0.2 right with a hit at 0.25 gives x =
	/// −(0.05 + skinWidth), which pushes out of the wall. Rays hitting at distance 0 are skipped.
	/// </summary>
	void HorizontalCollisionsEX(ref Vector3 velocity)
	{

		float wk = 1.0f;
		wk = skinWidth;
		float subRng = 0.30f;

		float dirX = Mathf.Sign(velocity.x);

		float rayLength = Mathf.Abs(velocity.x) + wk + subRng;
		bool[] checkSlopePt = new bool[horizontalRayCount];
		for (int i = 0; i < horizontalRayCount; i++)
		{
			checkSlopePt[i] = false;
		}
		bool hitSomething = false;

		for (int i = 0; i < horizontalRayCount; i++)
		{
			Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

			rayOrigin.x += dirX * -1.0f * subRng;

			rayOrigin += Vector2.up * (horizontalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * dirX, rayLength, collisionMask);

			Debug.DrawRay(rayOrigin, Vector2.right * dirX * rayLength, Color.red);

			if (hit)
			{
				hitSomething = true;

				checkSlopePt[i] = true;

				if (hit.distance != 0)
				{
					float distance = hit.distance;

					float VelocityL = velocity.x;
					float wkside = distance - (subRng + wk);

					velocity.x = wkside * dirX;


					collisions.left = (dirX == -1);
					collisions.right = (dirX == 1);

					if (VelocityL == velocity.x)
					{
						break;
					}

					collisions.holizonal = true;
					break;
				}
			}




		}

	}


	/// <summary>
	/// Ignores velocity and probes both sides with fixed-length rays. The push is (0.30 − (distance
	/// − skinWidth − 0.10)) away from the wall. A left-side hit overwrites a right-side result.
	/// </summary>
	void HorizontalCollisions2(ref Vector3 velocity)
	{
		float subRng = 0.30f;
		float dirX = 1.0f;
		float rayLength = subRng + skinWidth + 0.10f;

		for (int i = 0; i < horizontalRayCount; i++)
		{
			Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

			rayOrigin.x += dirX * -1.0f * subRng;


			rayOrigin += Vector2.up * (horizontalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * dirX, rayLength, collisionMask);

			Debug.DrawRay(rayOrigin, Vector2.right * dirX * rayLength, Color.red);

			if (hit)
			{


				float VelocityL = velocity.x;

				if (hit.distance - skinWidth - 0.10f > subRng)
				{
					break;
				}

				velocity.x = (subRng - (hit.distance - skinWidth - 0.10f)) * dirX * -1.0f;


				collisions.left = (dirX == -1);
				collisions.right = (dirX == 1);

				if (VelocityL == velocity.x)
				{
					break;
				}


				collisions.holizonal = true;
				break;

			}


		}

		dirX = -1;
		for (int i = 0; i < horizontalRayCount; i++)
		{
			Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

			rayOrigin.x += dirX * -1.0f * subRng;


			rayOrigin += Vector2.up * (horizontalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * dirX, rayLength, collisionMask);

			Debug.DrawRay(rayOrigin, Vector2.right * dirX * rayLength, Color.red);

			if (hit)
			{


				float VelocityL = velocity.x;

				if (hit.distance - skinWidth - 0.10f > subRng)
				{
					break;
				}

				velocity.x = (subRng - (hit.distance - skinWidth - 0.10f)) * dirX * -1.0f;


				collisions.left = (dirX == -1);
				collisions.right = (dirX == 1);

				if (VelocityL == velocity.x)
				{
					break;
				}


				collisions.holizonal = true;
				return;

			}


		}


	}


	void VerticalCollisions(ref Vector3 velocity)
	{

		if (velocity.y < 0.0f && _exPlatOn)
		{
			VerticalColisionsToLayer(ref velocity, collisionMaskDown);
		}
		else
		{
			VerticalColisionsToLayer(ref velocity, collisionMask);
		}

	}
	/// <summary>
	/// Rays are shifted by the already clipped velocity.x to test where the box will be. Each hit
	/// shortens rayLength, so later rays accept only nearer surfaces and the nearest one wins.
	/// </summary>
	void VerticalColisionsToLayer(ref Vector3 velocity, LayerMask z_colisionMask )
	{

		float subRng = _verticalRange;

		float dirY = Mathf.Sign(velocity.y);

		float rayLength = Mathf.Abs(velocity.y) + skinWidth + subRng;

		for (int i = 0; i < verticalRayCount; i++)
		{

			Vector2 rayOrigin = (dirY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
			rayOrigin.y += subRng * (dirY * -1.0f);

			rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x );
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * dirY, rayLength, z_colisionMask);
			Debug.DrawRay(rayOrigin, Vector2.up * dirY * rayLength, Color.red);

			hitVertical(hit,ref velocity, dirY, ref rayLength, subRng);

		}
	}

	/// <summary>
	/// While falling, a BatServant whose position is less than 0.8 below the origin position is
	/// ignored, letting the body pass through it.
	/// </summary>
	void hitVertical(RaycastHit2D z_hitParam, ref Vector3 z_vel, float z_dirY, ref float z_ralLength, float z_range )
	{

		if (z_hitParam)
		{
			BatServant bs = z_hitParam.transform.gameObject.GetComponent<BatServant>();
			if(bs!=null )
			{
				if( z_dirY < 0 )
				{
					Vector3 pos = z_hitParam.transform.position;
					if( (raycastOrigins.pos.y -pos.y) < 0.8f)
					{
						return ;
					}
				}
			}

			// Example: falling with range 0.3 and a hit at 0.4 gives y = −(0.1 − skinWidth), which
			// lands exactly on the surface.
			z_vel.y = (z_hitParam.distance - z_range - skinWidth) * z_dirY;
			z_ralLength = z_hitParam.distance;

			// While climbing, x is recomputed from the clipped y so the move stays on the slope
			// line.
			if (collisions.climbingSlope)
			{
				z_vel.x = z_vel.y / Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) * Mathf.Sign(z_vel.x);

			}


			collisions.below = (z_dirY == -1);
			collisions.above = (z_dirY == 1) ;


			if ((bs != null))
			{
				_batOn = true;
			}

		}

	}

	/// <summary>
	/// Turns horizontal distance into movement along the slope: at 30° with |x| = 1, y = 0.5 and x
	/// ≈ 0.866. It does not apply while y is already higher, such as during a jump.
	/// </summary>
	void ClimbSlope(ref Vector3 velocity, float slopeAngle)
	{
		float moveDistance = Mathf.Abs(velocity.x);
		float climbVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

		if (velocity.y <= climbVelocityY)
		{
			velocity.y = climbVelocityY;
			velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);
			collisions.below = true;
			collisions.climbingSlope = true;
			collisions.slopeAngle = slopeAngle;

		}

	}
	/// <summary>
	/// Casts straight down from the trailing bottom corner. It applies only when the slope faces
	/// the way of travel and the ground is no farther than the drop that slope would cause.
	/// </summary>
	void DescendSlope(ref Vector3 velocity)
	{


		float dirX = Mathf.Sign(velocity.x);
		Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.bottomRight : raycastOrigins.bottomLeft;

		RaycastHit2D hit = Physics2D.Raycast(rayOrigin, -Vector2.up, Mathf.Infinity, collisionMask);

		if (hit)
		{
			float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
			if (slopeAngle != 0 && slopeAngle <= maxDescendAngle)
			{
				if (Mathf.Sign(hit.normal.x) == dirX)
				{
					if (hit.distance - skinWidth <= Mathf.Tan(slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x))
					{
						float moveDistance = Mathf.Abs(velocity.x);
						float descendVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;
						velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);
						velocity.y -= descendVelocityY;

						collisions.slopeAngle = slopeAngle;
						collisions.descendingSlope = true;
						collisions.below = true;
					}

				}

			}

		}



	}


	/// <summary>
	/// True as soon as any downward ray, only skinWidth long, from the bottom edge hits.
	/// </summary>
	public bool isOnObject()
	{
		float wkRay = skinWidth;

		for (int i = 0; i < verticalRayCount; i++)
		{
			Vector2 rayOrigin = raycastOrigins.bottomLeft + Vector2.right * (verticalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * -1.0f, wkRay, collisionMask);
			if (hit)
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// z_ofs shifts the origins along x; z_merikomi receives the first hit's distance, or 0 when
	/// nothing is hit.
	/// </summary>
	public bool isFrontWall(float z_direction,float z_length,float z_ofs,ref float z_merikomi )
	{

		z_length = Mathf.Abs(z_length);

		for (int i = 0; i < horizontalRayCount; i++)
		{
			Vector2 rayOrigin = (z_direction == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

			rayOrigin.x += z_ofs;

			rayOrigin += Vector2.up * (horizontalRaySpacing * i);

			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * z_direction, z_length , collisionMask);

			if (hit)
			{
				z_merikomi = hit.distance;
				return true;
			}
		}
		z_merikomi = 0.0f;
		return false;
	}

	/// <summary>
	/// Six rays 3/5 of a spacing apart cover three horizontal spacings of height against
	/// collisionMaskEnemy. The first hit's object is returned; z_distance is left unchanged when
	/// nothing is hit.
	/// </summary>
	public GameObject isFrontEnemy(float z_direction, float z_length ,ref float z_distance)
	{
		GameObject go = null;
		z_length = Mathf.Abs(z_length);

		for (int i = 0; i < 6 ; i++)
		{
			Vector2 rayOrigin = (z_direction == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

			rayOrigin += Vector2.up * (horizontalRaySpacing * 3.0f/5.0f * i);

			RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * z_direction, z_length,collisionMaskEnemy);

			if (hit)
			{

				GameObject go2 = hit.transform.gameObject;
				if (go2 != null)
				{
					{
						z_distance = hit.distance;
						EnemyActionE01 paa = go2.GetComponent<EnemyActionE01>();
						Debug.DrawRay(rayOrigin, Vector2.right * z_direction * z_length, Color.green);
						return go2;
					}
				}

			}
			Debug.DrawRay(rayOrigin, Vector2.right * z_direction * z_length, Color.cyan);
		}

		return go;

	}

	public bool isOnBat()
	{
		return _batOn;
	}


	public void EnableExitraPlat()
	{
		_exPlatOn = true;
	}

	public Vector3 GetEffectiveVelocity()
	{
		return _effectiveVelocity;
	}

	/// <summary>
	/// Moves without collision checks and leaves _effectiveVelocity unchanged.
	/// </summary>
	public void OverVelocity( Vector3 z_vect )
	{
		transform.Translate(z_vect);
	}





	/// <summary>
	/// Holds the results of one Move. Reset moves slopeAngle into slopeAngleOld and leaves
	/// velocityOld alone.
	/// </summary>
	public struct CollisionInfo
	{
		public bool above, below;
		public bool left, right;
		public bool holizonal;

		public bool climbingSlope;
		public bool descendingSlope;

		public float slopeAngle, slopeAngleOld;
		public Vector3 velocityOld;

		public void Reset()
		{
			above = below = false;
			left = right = holizonal = false;
			climbingSlope = false;
			descendingSlope = false;

			slopeAngleOld = slopeAngle;
			slopeAngle = 0;
		}

	}

	
}
