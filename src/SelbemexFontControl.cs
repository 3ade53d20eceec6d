using UnityEngine;

/// <summary>
/// One letter of the end credits: the sprite it shows and its size.
/// </summary>
public class SelbemexFontControl : MonoBehaviour
{
    public void SetSpriteImage(Sprite z_sprite)
    {
        GetComponent<SpriteRenderer>().sprite = z_sprite;
    }

    public void SetScale(float z_scale)
    {
        transform.localScale = new Vector3(z_scale, z_scale, 1.0f);
    }
}
