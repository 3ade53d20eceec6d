/*
 * Drifts background cloud sprites around their rest positions and fades them out on request.
 * GMapSmokeConvination finds a GMapSmokeController on each _smoke object in Awake and gives each a
 * staggered time offset. It then calls their LocalUpdate every frame, so the clouds move only
 * while it is active. SetFadeBlind starts a staggered fade on every cloud, and WakeUp makes them
 * all opaque again.
 */
using UnityEngine;

/// <summary>
/// GMapの遠景で動いている雲用スクリプト
/// </summary>
public class GMapSmokeController : MonoBehaviour
{
    /// <summary>
    /// 基準位置
    /// </summary>
    private Vector3 _basePos;

    /// <summary>
    /// 基準色
    /// </summary>
    private Color _baseCol;

    /// <summary>
    /// レンダラー
    /// </summary>
    private SpriteRenderer _sprite;

    /// <summary>
    /// 動作モード
    /// </summary>
    private int _mode;

    /// <summary>
    /// 制御シーケンス
    /// </summary>
    private int _seq;

    /// <summary>
    /// タイマー
    /// </summary>
    private float _timer;

    /// <summary>
    /// タイマー
    /// </summary>
    private float _dirayTime;

    /// <summary>
    /// タイマー
    /// </summary>
    private float _fadeTime;

    /// <summary>
    /// アニメーション時間
    /// </summary>
    private float _fadeTimeTarget;

    /// <summary>
    /// 循環タイマー
    /// </summary>
    private float _tmMax = 16.0f;

    //********************************************************************************
    /// <summary>
    /// 制御内容のイニシャル
    /// </summary>
    public void FirstInit(float z_timeOfs)
    {
        // Must run before LocalUpdate: it captures the rest position the drift centers on and the
        // renderer FadeProc writes to.
        _timer = z_timeOfs;
        _basePos = transform.localPosition;
        _sprite = GetComponent<SpriteRenderer>();
        _baseCol = _sprite.color;
    }

    /// <summary>
    /// 制御
    /// </summary>
    public void LocalUpdate()
    {
        //────────────────────────────────────────
        // 基本動作

        _timer += Time.deltaTime;

        // The horizontal swing takes 16 s per cycle and the vertical one 8 s. The timer wraps
        // after 16 s, and anb is folded back into 0..1. Example: at _timer 4, ang = 0.25 gives x
        // +0.5 and anb = 0.5 gives y -0.25.
        float ang = _timer / (_tmMax / 1.0f);
        float anb = _timer / (_tmMax / 2.0f);

        if (_timer > _tmMax) _timer -= _tmMax;
        while (anb > 1.0f) anb -= 1.0f;

        float swU = Mathf.Sin(ang * Mathf.PI * 2.0f);
        float swV = Mathf.Cos(anb * Mathf.PI * 2.0f);

        //────────────────────────────────────────
        // 位置決め

        Vector3 pos = transform.localPosition;
        // The drift is 0.5 sideways and 0.25 vertically around _basePos.
        pos.x = _basePos.x + swU * 0.5f;
        pos.y = _basePos.y + swV * 0.25f;
        transform.localPosition = pos;

        //────────────────────────────────────────
        // モードによって参照先を変更する

        if (_mode == 1) FadeProc();
    }

    /// <summary>
    /// モードセット
    /// </summary>
    public void SetMode(int z_mode)
    {
        _mode = z_mode;
        _seq = 0;
    }

    /// <summary>
    /// フェードの演出をセットする
    /// </summary>
    public void SetFadeTime(float z_dirayTime, float z_fadeTime)
    {
        _dirayTime = z_dirayTime;
        _fadeTimeTarget = z_fadeTime;
        _fadeTime = 0;
        SetMode(1);
    }

    /// <summary>
    /// フェードの動作
    /// </summary>
    private void FadeProc()
    {
        // The delay counts down first. Once it is used up, alpha moves from 1 toward 0 over
        // _fadeTimeTarget seconds and then stays at 0.
        _dirayTime -= Time.deltaTime;
        if (_dirayTime > 0) return;
        //────────────────────────────────────────

        _fadeTime += Time.deltaTime;
        if (_fadeTime > _fadeTimeTarget) _fadeTime = _fadeTimeTarget;

        // Alpha starts from 1 whatever the sprite's current alpha is: with a 0.5 s fade, 0.2 s in
        // gives 0.6.
        float fad = 1.0f - _fadeTime / _fadeTimeTarget;

        Color col = new Color();
        col = _sprite.color;
        col.a = fad;
        _sprite.color = col;
    }

    /// <summary>
    /// フェードを戻す
    /// </summary>
    public void WakeUp()
    {
        Color col = new Color();
        col = _sprite.color;
        col.a = 1;
        _sprite.color = col;

        // Setting _mode to 0 stops FadeProc, so any pending delay or partial fade is dropped and
        // the cloud stays opaque.
        _mode = 0;

    }
    //********************************************************************************
}


/// <summary>
/// GMAPの雲をまとめて制御する
/// </summary>
public class GMapSmokeConvination : MonoBehaviour
{
    /// <summary>
    /// けぶり
    /// </summary>
    public GameObject[] _smoke;

    /// <summary>
    /// 実体
    /// </summary>
    private GMapSmokeController[] _objs;

    //********************************************************************************

    void Awake()
    {
        // Each _smoke entry needs a GMapSmokeController.
        int max = _smoke.Length;
        _objs = new GMapSmokeController[max];

        for (int ct = 0; ct < max; ct++)
        {
            _objs[ct] = _smoke[ct].GetComponent<GMapSmokeController>();
            // Offsets of 0, 0.35, 0.7 s and so on keep the clouds out of step with each other.
            _objs[ct].FirstInit(ct * 0.35f);
        }
    }


    void Start()
    {
    }

    /// <summary>
    /// Update毎にコールされます
    /// </summary>
    void Update()
    {
        foreach (GMapSmokeController wk in _objs) wk.LocalUpdate();
    }

    /// <summary>
    /// フェードの演出を設定する
    /// </summary>
    public void SetFadeBlind(float z_delay = 0f)
    {
        float del = z_delay;

        foreach (GMapSmokeController wk in _objs)
        {
            // Each cloud fades over 0.5 s, starting 0.2 s after the previous one. With z_delay 0.1
            // and three clouds they begin at 0.1, 0.3 and 0.5 s, and the last is fully clear at
            // 1.0 s.
            wk.SetFadeTime(del, 0.5f);
            del += 0.2f;
        }
    }

    /// <summary>
    /// オブジェクトの無効化
    /// </summary>
    public void Disenable()
    {
        // Deactivating this object stops its Update, so the clouds stop drifting and fading.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 状態を戻す
    /// </summary>
    public void WakeUp()
    {
        foreach (GMapSmokeController wk in _objs) wk.WakeUp();
    }
    //********************************************************************************
}
