using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen Image on the same object; its alpha moves from one end to the other over the given
/// time, a step per frame. The scene's directors hold it in an inspector field.
/// </summary>
public class FadeScreen : MonoBehaviour
{
    private Image _image;
    private float _from;
    private float _to;
    private float _time;
    private float _timeMax;
    private bool _work;

    void Update()
    {
        if (!_work)
        {
            return;
        }
        _time += Time.deltaTime;
        float t = (_timeMax > 0) ? Mathf.Clamp01(_time / _timeMax) : 1.0f;
        SetAlpha(Mathf.Lerp(_from, _to, t));
        if (t >= 1.0f)
        {
            _work = false;
        }
    }

    // 黒→透明
    public void FedeIn(float z_sec)
    {
        StartFade(1.0f, 0.0f, z_sec);
    }
    // 透明→黒
    public void FedeOut(float z_sec)
    {
        StartFade(0.0f, 1.0f, z_sec);
    }

    // 呼び出した時点から終了まで true
    public bool isFadeWork()
    {
        return _work;
    }

    public void FadeSkip()
    {
        if (_work)
        {
            SetAlpha(_to);
            _work = false;
        }
    }

    public void SetFadeScreenAlpha(float z_alpha)
    {
        _work = false;
        SetAlpha(z_alpha);
    }

    public float GetAlpha()
    {
        return GetImage().color.a;
    }

    void StartFade(float z_from, float z_to, float z_sec)
    {
        _from = z_from;
        _to = z_to;
        _time = 0;
        _timeMax = z_sec;
        _work = true;
        SetAlpha(z_from);
    }

    Image GetImage()
    {
        // Directors may set the alpha from their own Awake, before this object's first frame.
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
