using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen Image drawn over the menus: dims the game behind pause/options, and with
/// TraceFadeOut follows the scene's FadeScreen to black.
/// </summary>
public class FadeScreenOver : MonoBehaviour
{
    private Image _image;
    private FadeScreen _trace;

    void Update()
    {
        // 追従中は暗い方へだけ合わせる
        if (_trace != null)
        {
            SetAlpha(Mathf.Max(GetImage().color.a, _trace.GetAlpha()));
        }
    }

    public void SetFadeScreenAlpha(float z_alpha, bool z_on)
    {
        _trace = null;
        SetAlpha(z_alpha);
        _image.enabled = z_on;
    }

    public void TraceFadeOut()
    {
        _trace = FindObjectOfType<FadeScreen>();
        GetImage().enabled = true;
    }

    Image GetImage()
    {
        if (_image == null)
        {
            _image = GetComponent<Image>();
        }
        return _image;
    }

    void SetAlpha(float z_alpha)
    {
        Color c = GetImage().color;
        c.a = z_alpha;
        _image.color = c;
    }
}
