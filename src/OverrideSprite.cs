using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skin swap for an animated SpriteRenderer on the same object: after the animation has picked
/// its sprite, the same rect is shown from overrideTexture instead (same sheet layout).
/// </summary>
public class OverrideSprite : MonoBehaviour
{
    private Texture _overrideTexture;
    private SpriteRenderer _renderer;
    private Dictionary<Sprite, Sprite> _cache = new Dictionary<Sprite, Sprite>();

    public Texture overrideTexture
    {
        get { return _overrideTexture; }
        set
        {
            _overrideTexture = value;
            _cache.Clear();
        }
    }

    void LateUpdate()
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<SpriteRenderer>();
        }
        Texture2D tex = _overrideTexture as Texture2D;
        Sprite s = _renderer.sprite;
        if (tex == null || s == null || s.texture == tex)
        {
            return;
        }
        Sprite o;
        if (!_cache.TryGetValue(s, out o))
        {
            o = Sprite.Create(tex, s.rect, new Vector2(s.pivot.x / s.rect.width, s.pivot.y / s.rect.height), s.pixelsPerUnit);
            o.name = s.name;
            _cache[s] = o;
        }
        _renderer.sprite = o;
    }
}
