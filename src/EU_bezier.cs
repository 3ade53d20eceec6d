/*
 * Runs in edit mode too and lays out the g_parts along a cubic Bezier curve from the four control
 * points each frame. Each part also gets a sine and cosine wobble of 0.1, delayed by 0.1 s per
 * part.
 */
using UnityEngine;

/// <summary>
/// ベジェ曲線！
/// </summary>
// 編集モードで実行
[ExecuteInEditMode]
public class EU_bezier : MonoBehaviour
{
	// 制御点
	public Transform[] controlpoint = new Transform[4];
	// 並べるエフェクト
	public Transform[] g_parts = new Transform[6];

	void Update()
	{
		Vector3[] cpos = new Vector3[4];
		// 指定した値をcposへ代入
		for (int i = 0; i < 4; i++)
		{
			cpos[i] = controlpoint[i].localPosition;
		}

		// 比較対象と同じ数しか処理しない
		for (int i = 0; i < g_parts.Length; i++)
		{
			// 0 ~ 1になるよ
			float t = i * (1f / (g_parts.Length - 1));

			Vector3 lerpPos = UnityCurveUtils.BezierCurve(cpos[0].x, cpos[0].y, cpos[1].x, cpos[1].y, cpos[2].x, cpos[2].y, cpos[3].x, cpos[3].y, t);

			//	リズムに合わせて左右にゆらゆら〜してるよ
			lerpPos.x += Mathf.Sin((Time.time - 0.1f * i) * 5) * 0.1f;
			//	リズムに合わせて上下に移動しているよ
			lerpPos.y += Mathf.Cos((Time.time - 0.1f * i) * 8) * 0.1f;

			g_parts[i].localPosition = lerpPos;
		}
	}
}
