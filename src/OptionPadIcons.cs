/*
 * Swaps the icon of pad slots 0 and 1 to the _icons sprite indexed by each slot's pad type ID.
 */
using UnityEngine;
using UnityEngine.UI;

//
//	パッドアイコンの動的取得クラス（かいた
//
public class OptionPadIcons : MonoBehaviour
{
	public Sprite[] _icons;

	/// <summary>
	/// パッド種類を反映したアイコンに変更
	/// </summary>
	public void UpdateOptionPadIcon(UIIconsInterface z_ui)
	{
		for (int ii = 0; ii < 2; ii++)
		{
			int id = InputEX.GetPadTypeID(ii);

			var img = z_ui.GetIcon(ii);
			if (img != null)
			{
				img.sprite = _icons[id];
			}
		}
	}
}
