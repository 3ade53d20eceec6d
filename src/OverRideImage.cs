using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ロード開始時にロード別終了画像を貼るが
/// 更にその上にカットシーン画像を貼ったりして
/// 表示順の問題解決用クラス
/// </summary>
[RequireComponent(typeof(Image))]
public class OverRideImage : MonoBehaviour
{

}
