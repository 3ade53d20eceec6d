using UnityEngine;

/// <summary>
/// One actor of the show scene, driven by ShowSeq00-03. A move goes in a straight line to an
/// absolute point; a jump is laid over it (its dx is added to the ground position, its arc only to
/// the drawn height); a knock-off starts once the actor passes its trigger point while moving.
/// </summary>
public class ShowCharControl : MonoBehaviour
{
	public int _id;

	private Vector3 _pos;			// 地面上の位置（ジャンプの高さを含まない）
	private Vector3 _moveVel;
	private float _moveTime;		// 残り移動時間
	private float _jumpVelX;
	private float _jumpPower;
	private float _jumpTime;
	private float _jumpTimeMax;		// 0ならジャンプしていない
	private int _jumpCount;
	private string _jumpEndAnime;
	private bool _deadWait;
	private Vector3 _deadTriger;
	private Vector3 _deadFly;
	private int _priority;

	private const float STEP_POWER = 2.0f;	// SetStepの跳ねる高さ
	private const float DEAD_TIME = 1.0f;	// 吹き飛びにかける時間
	private const float DEAD_POWER = 3.0f;

	void Update()
	{
		if (_moveTime <= 0f && _jumpTimeMax <= 0f)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (_moveTime > 0f)
		{
			float t = Mathf.Min(dt, _moveTime);
			_moveTime -= t;
			_pos += _moveVel * t;
			// Passing the trigger along the move direction (or standing on it) knocks the actor off.
			if (_deadWait && Vector3.Dot(_deadTriger - _pos, _moveVel) <= 0f)
			{
				KnockOff();
			}
		}
		float arc = 0f;
		if (_jumpTimeMax > 0f)
		{
			float t = Mathf.Min(dt, _jumpTimeMax - _jumpTime);
			_jumpTime += t;
			_pos.x += _jumpVelX * t;
			// Each of the _jumpCount hops is a parabola peaking at _jumpPower.
			float hop = (_jumpTime / _jumpTimeMax * _jumpCount) % 1.0f;
			arc = _jumpPower * 4.0f * hop * (1.0f - hop);
			if (_jumpTime >= _jumpTimeMax)
			{
				_jumpTimeMax = 0f;
				if (!string.IsNullOrEmpty(_jumpEndAnime))
				{
					SetAnime(_jumpEndAnime);
				}
			}
		}
		transform.position = new Vector3(_pos.x, _pos.y + arc, _pos.z);
	}

	/// <summary>
	/// Places the actor and stops any move or jump. z_dir 1 faces right, -1 left.
	/// </summary>
	public void SetPos(Vector3 z_pos, int z_dir)
	{
		_pos = z_pos;
		_moveTime = 0f;
		_jumpTimeMax = 0f;
		transform.position = z_pos;
		SetDirection(z_dir);
	}

	/// <summary>
	/// Walks in a straight line from where it stands to the absolute point z_target in z_time seconds.
	/// </summary>
	public void SetMove(Vector3 z_target, float z_time)
	{
		_pos.z = z_target.z;
		if (z_time <= 0f)
		{
			_pos = z_target;
			_moveTime = 0f;
			transform.position = z_target;
			return;
		}
		_moveVel = (z_target - _pos) / z_time;
		_moveTime = z_time;
	}

	/// <summary>
	/// A hop to the absolute point z_target in z_time seconds, then the z_endAnime animation.
	/// </summary>
	public void SetStep(Vector3 z_target, float z_time, string z_endAnime)
	{
		SetMove(z_target, z_time);
		SetJump(0f, STEP_POWER, z_time, 1, z_endAnime);
	}

	/// <summary>
	/// z_count hops of height z_power over z_time seconds, moving z_dx sideways on top of any move;
	/// z_endAnime plays when they end.
	/// </summary>
	public void SetJump(float z_dx, float z_power, float z_time, int z_count, string z_endAnime)
	{
		_jumpVelX = z_dx / z_time;
		_jumpPower = z_power;
		_jumpTime = 0f;
		_jumpTimeMax = z_time;
		_jumpCount = Mathf.Max(1, z_count);
		_jumpEndAnime = z_endAnime;
	}

	/// <summary>
	/// Arms the knock-off: when the actor reaches z_triger it plays "dead" and flies off by z_fly.
	/// </summary>
	public void SetTrigerDead(Vector3 z_triger, Vector3 z_fly)
	{
		_deadWait = true;
		_deadTriger = z_triger;
		_deadFly = z_fly;
	}

	private void KnockOff()
	{
		_deadWait = false;
		SetAnime("dead");
		SetMove(_pos + _deadFly, DEAD_TIME);
		SetJump(0f, DEAD_POWER, DEAD_TIME, 1, "");
	}

	public void SetAnime(string z_name, int z_layer = 0)
	{
		GetComponentInChildren<Animator>().Play(z_name, z_layer, 0.0f);
	}

	public void SetAnimeSpeed(float z_speed)
	{
		GetComponentInChildren<Animator>().speed = z_speed;
	}

	public void SetDirection(int z_dir)
	{
		Vector3 sca = transform.localScale;
		sca.x = Mathf.Abs(sca.x);
		if (z_dir < 0)
		{
			sca.x = -sca.x;
		}
		transform.localScale = sca;
	}

	/// <summary>
	/// Higher draws in front. The step is added to every renderer's own order, so the parts of one
	/// actor keep their order among themselves.
	/// </summary>
	public void SetPriority(int z_priority)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.sortingOrder += z_priority - _priority;
		}
		_priority = z_priority;
	}
}
