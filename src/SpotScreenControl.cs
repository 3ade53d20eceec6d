/*
 * Runs one of two timed screen effects through a sequence number that Update advances each frame.
 * SetSpotMaskAction shows the screen and, after an optional delay, scales the mask's x and y
 * linearly from its current x scale to a target. SetFadeOutAction hides the mask and, after an
 * optional delay, raises the screen sprite's alpha from 0 to 1. Either setter resets the timers
 * and sequence, so a new call replaces an effect in progress, and the sequence drops back to 0
 * (idle) when an effect ends.
 */
using UnityEngine;

public class SpotScreenControl : MonoBehaviour
{
    public GameObject _screen;
    public GameObject _mask;

    private float _delayTime;
    private float _targetTime;
    private float _workTime;
    /// <summary>
    /// Sequence state: 0 idle, 1 mask delay, 2 mask scaling, 10 fade delay, 11 fade; Update acts
    /// only on 1, 2, 10 and 11.
    /// </summary>
    private int _seq;
    private float _startScale = 0.4f;
    private float _targetScale = 0.4f;



    void Awake()
    {
        this._screen.SetActive(false);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        switch (_seq)
        {
            case 1:
                {
                    _delayTime -= Time.deltaTime;
                    if (_delayTime <= 0.0f)
                    {
                        _seq++;
                    }
                    break;
                }
            case 2:
                {
                    _workTime += Time.deltaTime;
                    // A positive elapsed time over a zero _targetTime divides to infinity, which
                    // Clamp caps at 1, so the effect finishes in a single frame.
                    float w_Work = Mathf.Clamp(_workTime / _targetTime, 0.0f, 1.0f);
                    // Linear interpolation: with start 0.4, target 2.0 and progress 0.5 the scale
                    // is 1.6 * 0.5 + 0.4 = 1.2.
                    float w_scale = (_targetScale - _startScale) * w_Work + _startScale;
                    // Only x and y are changed; z keeps the mask's current value.
                    Vector3 Vec = this._mask.transform.localScale;
                    Vec.x = w_scale;
                    Vec.y = w_scale;

                    this._mask.transform.localScale = Vec;
                    
                    if (w_Work >= 1.0f)
                    {
                        _seq = 0; //終わり
                    }
                    break;
                }
            case 10:
                {
                    _delayTime -= Time.deltaTime;
                    if (_delayTime <= 0.0f)
                    {
                        _seq++;
                    }
                    break;
                }
            //色フェードアウト
            case 11:
                {
                    _workTime += Time.deltaTime;
                    float w_Work = Mathf.Clamp(_workTime / _targetTime, 0.0f, 1.0f);
                    SpriteRenderer renderer = _screen.GetComponent<SpriteRenderer>();
                    Color colorA = renderer.color; // 元の色を保持する用の変数
                    // Alpha follows progress directly, so the sprite goes from transparent to
                    // opaque over _targetTime.
                    colorA.a = w_Work;
                    renderer.color = colorA;

                    if (w_Work >= 1.0f)
                    {
                        _seq = 0; //終わり
                    }
                    break;
                }
        }
    }


    //呼ばれた時から作動
    public void SetSpotMaskAction(float z_targetScale,float z_time , float z_delay)
    {
        _screen.SetActive(true);

        this._delayTime = z_delay;
        this._targetTime = z_time;
        this._workTime = 0.0f;
        Vector3 Vec = this._mask.transform.localScale;
        // The start scale is read from x alone and then applied to both x and y while scaling.
        _startScale = Vec.x;
        _targetScale = z_targetScale;
        this._seq = 1;
        // Only an exact zero skips the delay state; a negative delay still enters it and leaves on
        // the first frame.
        if (z_delay == 0.0f) //ディレイなし
        {
            this._seq = 2;
        }
    }

    //テキスト全体を消す用
    public void SetFadeOutAction(float z_time, float z_delay)
    {
        _screen.SetActive(true);
        // Hiding the mask leaves only the screen sprite visible during the fade.
        _mask.SetActive(false);
        //
        SpriteRenderer renderer = _screen.GetComponent<SpriteRenderer>();
        Color colorA = renderer.color; // 元の色を保持する用の変数
        // Alpha starts at 0 so the fade begins from fully transparent.
        colorA.a = 0.0f;
        renderer.color = colorA;
        

        this._delayTime = z_delay;
        this._targetTime = z_time;
        this._workTime = 0.0f;
        this._seq = 10;
        if (z_delay == 0.0f) //ディレイなし
        {
            this._seq = 11;
        }
    }
}
