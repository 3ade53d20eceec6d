/*
 * Moves three child sprites sideways on sine waves with a 10-second period, a 4-unit swing and
 * phase offsets of 3.3 and 6.6 seconds. The first is centred on x = 0, the second on x = -10 and
 * the third on x = 10. Their alpha, and the RGB of a fourth child, follow `_alpha`. On and Off
 * start a fade over the given time: state 1 fades in, state 2 fades out and then deactivates the
 * object, and state 0 holds the current value.
 */
using UnityEngine;
using System;


//ケムリ
public class SmokeScroll : MonoBehaviour {
  public GameObject[] _childs;
  private float _fadeTime;//表示、非表示用フェードタイマー
  private float _fadeTimeBase;
  private float _loacalTime;//ローカルタイマー
  private int _state;//内部ステータス
  private float _alpha;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
    switch ( _state ) {
    case 1://フェードイン
      _fadeTime += Time.deltaTime;
      if ( _fadeTime >= _fadeTimeBase ) {
        _fadeTime = _fadeTimeBase;
        _state = 0;
      }
      // Because `_fadeTime` never goes above `_fadeTimeBase`, this equals `_fadeTime` /
      // `_fadeTimeBase`. For example, a base of 2 and a time of 0.5 gives 0.25. The base must be
      // positive.
      _alpha = (1.0f-(Math.Abs(_fadeTime - _fadeTimeBase) / _fadeTimeBase)) * 1.0f;
      setSpriteAlpha(_alpha);
      break;
    case 2://フェードアウト
      _fadeTime += Time.deltaTime;
      if ( _fadeTime >= _fadeTimeBase ) {
        _fadeTime = _fadeTimeBase;
        _state = 0;
        gameObject.SetActive(false);
      }
      _alpha = 1.0f - (_fadeTime / _fadeTimeBase);
      setSpriteAlpha(_alpha);
      break;
    case 0://処理しない
      break;
    }
    _loacalTime += Time.deltaTime;
    // Wrapping at 10 keeps the sine phase within one period.
    if (_loacalTime >= 10) _loacalTime -= 10;


    float sin_work = (float)Math.Sin((_loacalTime     / 10) * (float)Math.PI * 2);
    Vector3 pos0 = _childs[0].transform.localPosition;
    pos0.x = 4.0f * sin_work;
    _childs[0].transform.localPosition = pos0;

    float sin_work2 = (float)Math.Sin(((_loacalTime+3.3f) / 10) * (float)Math.PI * 2);
    Vector3 pos1 = _childs[1].transform.localPosition;
    pos1.x = 4.0f * sin_work2-10.0f;
    _childs[1].transform.localPosition = pos1;

    float sin_work3 = (float)Math.Sin(((_loacalTime+6.6f) / 10) * (float)Math.PI * 2);
    Vector3 pos2 = _childs[2].transform.localPosition;
    pos2.x = 4.0f * sin_work3+10.0f;
    _childs[2].transform.localPosition = pos2;

    // This runs every frame, even in state 0, so the last faded value keeps being applied.
    setSpriteAlpha(_alpha);

  }

  /// <summary>
  /// `_alpha` is left as it was, so it still applies if the object is turned back on without On.
  /// </summary>
  public void OffDirect()
  {
    gameObject.SetActive(false);
    _state = 0;
  }

  public void Off(float z_time)
  {
    _fadeTimeBase = z_time;
    _fadeTime = 0.0f;
    _state = 2;
  }
  public void On(float z_time)
  {
    _fadeTime = 0.0f;
    _fadeTimeBase = z_time;
    _state = 1;
    _alpha = 0.0f;
    setSpriteAlpha(_alpha);
  }

  void setSpriteAlpha(float z_alp)
  {
    // `_childs` needs at least four entries, each with a SpriteRenderer.
    for (int i = 0; i < 3; i++) {
      Color color = _childs[i].GetComponent<SpriteRenderer>().color;
      color.a = z_alp;
      _childs[i].GetComponent<SpriteRenderer>().color = color;
    }
    {//メインのスプライトです
      // The fourth child is darkened through its RGB instead of its alpha, so at 0 it turns black
      // rather than transparent.
      Color color = _childs[3].GetComponent<SpriteRenderer>().color;
      color.r = z_alp;
      color.g = z_alp;
      color.b = z_alp;
      _childs[3].GetComponent<SpriteRenderer>().color = color;
    }
  }
}
