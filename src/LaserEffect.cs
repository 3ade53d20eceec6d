/*
 * Draws a laser as a two-point LineRenderer whose width grows or shrinks over a requested time and
 * wobbles while shown. SetSeq(1, t) raises the thickness from 0 to 1 over t seconds, SetSeq(2, t)
 * lowers it from 1 to 0, and isFinish reports when that change has completed. Endpoints are set
 * through SetPosotion and written to the line every frame.
 */
using UnityEngine;

public class LaserEffect : MonoBehaviour
{

    private LineRenderer _line;
    private float _cycle=0.1f;
    private float _timer;
    private float _tinkness=1.0f;
    private Vector3 _pos0;
    private Vector3 _pos1;
    private int _seq;
    private float _effectivTimer;
    private float _effectivTimerRange;
    private bool _end;

    private void Awake()
    {
        _line = GetComponent<LineRenderer>();
        // Width and _tinkness both start at zero, so the line stays invisible until SetSeq(1, t).
        // The default endpoints (3,3) and (-3,-3) apply until SetPosotion is called.
        _line.startWidth = 0;
        _line.endWidth = 0;

        _pos0 = new Vector3();
        _pos1 = new Vector3();

        SetPosotion(3, 3, -3, -3);

        _tinkness = 0;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _effectivTimer += Time.deltaTime;
        switch (_seq)
        {
            // 活性化
            case 1:
                // Fraction of the requested duration that has elapsed, clamped to 0–1; for
                // example, 0.25 s into a 0.5 s activation gives a thickness of 0.5.
                float rate0 = Mathf.Clamp(_effectivTimer / _effectivTimerRange,0,1);
                _tinkness = rate0;
                if (rate0 >= 1)
                {
                    _end = true;
                    _seq = 10;
                }
                break;

            // 非活性化
            case 2:
                float rate1 = Mathf.Clamp(_effectivTimer / _effectivTimerRange, 0, 1);
                _tinkness = 1-rate1;
                if (rate1 >= 1)
                {
                    _end = true;
                    _seq = 10;
                }
                break;
        }

        _timer += Time.deltaTime;
        if (_timer >= _cycle)
        {
            _timer -= _cycle;
        }
        // A wobble of ±30 % of the thickness, repeating every _cycle of 0.1 s; at thickness 1 the
        // width swings between 0.7 and 1.3.
        float vibrate = Mathf.Sin((_timer / _cycle) * Mathf.PI * 2)*0.3f*_tinkness;
        float work = _tinkness + vibrate;
        if (work < 0)
        {
            work = 0;
        }
        _line.startWidth = work;
        _line.endWidth = work;

        _line.SetPosition(0, _pos0);
        _line.SetPosition(1, _pos1);
    }

    //-----------------------------------
    // 外部メソッド
    public void SetPosotion(float z_X1,float z_Y1,float z_X2,float z_Y2)
    {
        // Only x and y are written, so z keeps the 0 given in Awake.
        _pos0.x = z_X1;
        _pos0.y = z_Y1;
        _pos1.x = z_X2;
        _pos1.y = z_Y2;
    }

    // z_seq 1なら表示開始,2なら表示停止
    public void SetSeq(int z_seq, float z_time)
    {
        // Restarts the timer and clears _end, so isFinish returns false until the new change has
        // completed.
        _seq = z_seq;
        _effectivTimer = 0f;
        _effectivTimerRange = z_time;
        _end = false;
    }

    public bool isFinish()
    {
        return _end;
    }

    public Vector2 GetStartPos()
    {
        return _pos0;
    }

    public Vector2 GetEndPos()
    {
        return _pos1;
    }
}
