/*
 * Sets the sprite's RGB each frame to one brightness value. That value mixes a slow full sine
 * wave, a fast half sine wave and a base level, and it can also drive the object's scale.
 */
using UnityEngine;

public class SinFlashControler : MonoBehaviour {
  SpriteRenderer _sprite;
  public float _timerMax1 = 3.0f;
  public float _timerMax2 = 0.123f;
  private float _timer1;
  private float _timer2;
  public float _baseAlpha = 1.0f;

  public float _frec00 = 0.5f;
  public float _frec01 = 0.1f;
  public float _frecbase = 0.4f;

  public float _startTimeOfs = 0.0f;
  public bool _scaleChange = false;

	void Awake () {
    _sprite = GetComponent<SpriteRenderer>();
    // Starting `_timer1` at `_startTimeOfs` lets several copies of this component pulse out of
    // step.
    _timer1 = _startTimeOfs;
  }
	
	// Update is called once per frame
	void Update () {
    _timer1 += Time.deltaTime;
    _timer2 += Time.deltaTime;
    // The subtraction loops wrap each timer into its period, so both `_timerMax1` and `_timerMax2`
    // must be positive.
    while (_timer1 > _timerMax1)
    {
      _timer1 -= _timerMax1;
    }
    while (_timer2 > _timerMax2)
    {
      _timer2 -= _timerMax2;
    }
    float level0 = _timer1 / _timerMax1;
    float level1 = _timer2 / _timerMax2;
    float v0 = Mathf.Sin(level0 * Mathf.PI * 2);
    float v1 = Mathf.Sin(level1 * Mathf.PI);
    // With the defaults, the first term runs from 0 to 0.5 and the second from 0 to 0.1, since the
    // half sine never goes below 0. v2 therefore stays between 0.4 and 1.0.
    float v2 = (v0 + 1) * (_frec00/2) + (v1 * _frec01) + _frecbase;
    Color col = _sprite.color;
    col.r = v2;
    col.g = v2;
    col.b = v2;
    col.a = _baseAlpha;

    _sprite.color = col;
    //サイズ拡縮対応
    if (_scaleChange)
    {
      Vector3 scale = gameObject.transform.localScale;
      // The default range of v2 gives a scale of 0.3 to 0.45.
      scale.x = (v2 / 4.0f) + 0.2f;
      scale.y = (v2 / 4.0f) + 0.2f;
      gameObject.transform.localScale = scale;
    }
  }
}
