/*
 * Slides this object in a straight line from a per-type start position to a per-type target after
 * a per-type delay. WorkSetup picks a type and places the object at its start. WorkStart arms the
 * motion, and Update waits out the delay, then interpolates over the move time until it arrives
 * and goes idle. All four arrays are indexed by the same type number, so each needs an entry for
 * it.
 */
using UnityEngine;

/// <summary>
/// GMapマップの縦スクロール
/// </summary>
public class GMapScrollController : MonoBehaviour
{
    /// <summary>
    /// 初期位置
    /// </summary>
    public Vector2[] _start;

    /// <summary>
    /// 移動先の位置
    /// </summary>
    public Vector2[] _target;

    /// <summary>
    /// 移動スタートまでの待ち
    /// </summary>
    public float[] _delay;

    /// <summary>
    /// 移動時間
    /// </summary>
    public float[] _targetTime;

    /// <summary>
    /// 動作状態
    /// </summary>
    private int _mode;

    /// <summary>
    /// 動作種別
    /// </summary>
    private int _workType;

    /// <summary>
    /// タイマー
    /// </summary>
    private float _timer;

    /// <summary>
    /// ディレイ用タイマー
    /// </summary>
    private float _delayTimer;

    //********************************************************************************

    /// <summary>
    /// StartはUpdateの直前に呼ばれます
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Update毎にコールされます
    /// </summary>
    void Update()
    {
        //────────────────────────────────────────
        // 動作中かチェックする

        if (_mode == 0) return;
        //────────────────────────────────────────

        // ディレイ中
        float delay = _delay[_workType];
        // Short mode cuts the delay to a quarter but the move itself only to half.
        if (GMapDirector._ShortMode) delay /= 4.0f;

        if (_delayTimer < delay)
        {
            _delayTimer += Time.deltaTime;
            // ディレイ中にはmoveが走らない
            return;
        }
        //────────────────────────────────────────
        // 再生時間の計算

        float moveTime = _targetTime[_workType];

        if (GMapDirector._ShortMode) moveTime /= 2.0f;

        // Clamping keeps per at most 1, so the last frame lands exactly on the target.
        _timer += Time.deltaTime;
        if (_timer >= moveTime) _timer = moveTime;

        //────────────────────────────────────────
        // 算出されたポジション情報から現在位置を決定する

        float per = _timer / moveTime;
        Vector3 pos = transform.localPosition;

        // Example: start y 0, target y -10, move time 4 s halved to 2 s. At 0.5 s into the move,
        // per = 0.25 and y = -2.5.
        pos.x = (_target[_workType].x - _start[_workType].x) * per + _start[_workType].x;
        pos.y = (_target[_workType].y - _start[_workType].y) * per + _start[_workType].y;
        transform.localPosition = pos;

        // Arrival stops Update until WorkStart is called again.
        if (per >= 1) _mode = 0;
    }

    /// <summary>
    /// スクロールの動作開始
    /// </summary>
    public void WorkStart(int z_type)
    {
        // The position is not touched here. The first moving frame computes it from _start, so an
        // object elsewhere jumps there.
        _mode = 1;
        _timer = 0;
        _workType = z_type;
        _delayTimer = 0;
    }

    /// <summary>
    /// スクロールの初期位置をセットアップ   
    /// </summary>
    /// <param name="z_type"></param>
    public void WorkSetup(int z_type)
    {
        // _mode is not set here, so the object rests at the start until WorkStart.
        _workType = z_type;

        Vector3 pos = transform.localPosition;
        pos.x = _start[_workType].x;
        pos.y = _start[_workType].y;
        transform.localPosition = pos;

        _delayTimer = 0;
    }

    //********************************************************************************
}
