/*
 * Shows a sprite that repeatedly slides from _start to _target and can also grow toward
 * _targetScale, with waits between runs. Update runs a small state machine: state 0 is the first
 * wait, state 1 plays the movement, and state 2 waits again before looping back to 1. Start copies
 * the inspector values _time and _interval into private fields and then reuses both public fields
 * as running timers, so their meaning changes once play begins. All timers halt while the
 * GameDirector found under the name "Director" reports a pause.
 */
using UnityEngine;

public class RelayEffectControl : MonoBehaviour
{
    public float _wait = 2.0f;
    public float _waitRange; // waitにすごすランダムの値
    public float _time; // 演出の時間
    public Vector2 _start; // 演出のスタートポジション
    public Vector2 _target; // 演出の最終ポジション
    public float _interval; // 演出が終わってから次に移るのインターバル
    public bool _scaleChange; // 拡大するか
    public Vector2 _targetScale; // スケールを変える場合の最終値

    Vector2 _startSc;
    float _timeTarget; // 演出の時間
    float _timeInterval; // 演出が終わってから次に移るのインターバル
    int _state;
    GameDirector _director;

    void Awake()
    {
        // The sprite stays hidden through the first wait and is shown only once state 1 starts.
        GetComponent<SpriteRenderer>().enabled = false;
        _startSc = transform.localScale;
    }

    // Start is called before the first frame update
    void Start()
    {
        GameObject directorObj = GameObject.Find("Director");
        if (directorObj)
        {
            _director = directorObj.GetComponent<GameDirector>();
        }
        
        // From here on _timeTarget holds the run's duration and _timeInterval the gap, while _time
        // counts elapsed time and _interval counts down.
        _timeTarget = _time;
        _timeInterval = _interval;
        _interval = _wait;
        if (_waitRange > 0)
        {
            // For example, _wait 2 and _waitRange 1 give a first delay of between 2 and 3 seconds.
            _interval += Random.Range(0, _waitRange); // ランダムで足した値を使う
        }

    }

    // Update is called once per frame
    void Update()
    {
        // While paused no timer advances, so a wait or run resumes where it stopped.
        if (_director.isPause())
        {
            return;
        }
        switch (_state)
        {
            case 0: // 演出をまつ
                _interval -= Time.deltaTime;
                if (_interval <= 0)
                {
                    _time = 0; // 今回の演出の場合これは必要ない
                    _state = 1;
                }
                break;

            case 1: // 演出中
                GetComponent<SpriteRenderer>().enabled = true;
                _time += Time.deltaTime;
                // Clamp01 pins the last frame to the end point; with _timeTarget 0.5 and 0.6
                // seconds elapsed, interpolate is 1 and the sprite sits exactly at _target.
                float interpolate = Mathf.Clamp01( _time/_timeTarget );
                float tgX = (_target.x - _start.x) * interpolate + _start.x;
                float tgY = (_target.y - _start.y) * interpolate + _start.y;
                Vector3 vec = transform.position;
                vec.x = tgX;
                vec.y = tgY;
                transform.position = vec;
                if (_scaleChange)
                {
                    // Squaring makes growth start slowly and finish quickly: halfway through the
                    // run (0.5) the scale has covered only 0.25 of its change.
                    float siz = interpolate * interpolate; // おそらく一番遅いはず、sqrtだと逆かな
                    Vector3 tmp = transform.localScale;
                    tmp.x = (_targetScale.x - _startSc.x) * siz + _startSc.x;
                    tmp.y = (_targetScale.y - _startSc.y) * siz + _startSc.y;
                    transform.localScale = tmp;
                }

                // At the end the sprite hides, the next gap is drawn with the same random extra as
                // the first wait, and the state moves to 2.
                if (interpolate >= 1.0f)
                {
                    GetComponent<SpriteRenderer>().enabled = false;
                    _interval = _timeInterval;
                    if (_waitRange > 0)
                    {
                        _interval += Random.Range(0, _waitRange); // ランダムで足した値を使う
                    }
                    _state ++;
                }
                break;

            // Resetting _time sends the next run back to _start and to the starting scale, because
            // interpolate begins again at 0.
            case 2:
                _interval -= Time.deltaTime;
                if (_interval <= 0)
                {
                    _time = 0; // 今回の演出の場合これは必要ない
                    _state = 1;
                }
                break;
        }
    }
}
