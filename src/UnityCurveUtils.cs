using UnityEngine;

/// <summary>
/// 曲線計算
/// </summary>
public static class UnityCurveUtils
{
	/// <summary>
	/// Cubic Bezier through control points 0 to 3; t = 0 lands on point 0 and t = 1 on point 3.
	/// </summary>
	public static Vector2 BezierCurve(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3, float t)
	{
		Vector2 lerpPos = Vector2.zero;
		lerpPos.x =
			  Mathf.Pow(1 - t, 3) * x0
			+ Mathf.Pow(1 - t, 2) * 3f * t * x1
			+ (1 - t) * 3 * Mathf.Pow(t, 2) * x2
			+ Mathf.Pow(t, 3) * x3;

		lerpPos.y =
			  Mathf.Pow(1 - t, 3) * y0
			+ Mathf.Pow(1 - t, 2) * 3f * t * y1
			+ (1 - t) * 3 * Mathf.Pow(t, 2) * y2
			+ Mathf.Pow(t, 3) * y3;
		return lerpPos;
	}
}
