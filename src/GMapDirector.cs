using UnityEngine;

/// <summary>
/// GMap（全体マップ）シーンの管理
/// </summary>
public class GMapDirector : MonoBehaviour
{
    /// <summary>
    /// 短縮演出: GMapMove and GMapScrollController shorten their waits and moves while it is set.
    /// </summary>
    public static bool _ShortMode = false;
}
