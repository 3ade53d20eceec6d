using UnityEngine;

/// <summary>
/// Letter sprites for the end credits: _sprites[i] draws _chars[i].
/// </summary>
public class FontSpriteManager : MonoBehaviour
{
    public string _chars;
    public Sprite[] _sprites;

    // 無い文字（空白など）は null
    public Sprite GetTextSprite(char z_c)
    {
        int index = (_chars == null) ? -1 : _chars.IndexOf(z_c);
        if (index < 0 || index >= _sprites.Length)
        {
            return null;
        }
        return _sprites[index];
    }
}
