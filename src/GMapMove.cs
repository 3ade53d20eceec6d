/*
 * Moves a map marker along fixed routes and plays an appear effect when it arrives. SetPosition
 * puts the object at a route's start and stores in _targetPos where it will end up: the route's
 * last point in short mode, otherwise that same start. SetRoot then starts the _timer countdown.
 * When the countdown runs out, Update snaps the object to _targetPos and raises _seq from 0 to 10,
 * switching from keeping the sprite hidden to FieldInEffect's bat burst, pause and fade-in.
 * Calling SetRoot00–04 with 1 instead tweens along a point path, moving this object or, in short
 * mode, a spawned dot line over a quarter of the time.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// GMap自機移動用
/// </summary>
public class GMapMove : MonoBehaviour
{
    /// <summary>
    /// 点線オブジェクト
    /// </summary>
    public GameObject _dotLineObject;
    //────────────────────────────────────────

    /// <summary>
    /// 移動するボディ
    /// </summary>
    public GameObject _body;

    /// <summary>
    /// バットエフェクト
    /// </summary>
    public GameObject _BatEffect;
    //────────────────────────────────────────

    /// <summary>
    /// sprite
    /// </summary>
    private SpriteRenderer _sprite;

    /// <summary>
    /// タイマー   
    /// </summary>
    private float _timer;

    /// <summary>
    /// タイマー   
    /// </summary>
    private float _alpTimer;
    //────────────────────────────────────────

    /// <summary>
    /// 最終位置を保存しておく
    /// </summary>
    private Vector3 _targetPos;
    //────────────────────────────────────────

    /// <summary>
    /// シーケンス
    /// </summary>
    private int _seq;

    /// <summary>
    /// シーケンス
    /// </summary>
    private int _seqLocal;
    //────────────────────────────────────────
    //********************************************************************************

    /// <summary>
    /// 最初に呼ばれる
    /// </summary>
    void Awake()
    {
        // Cached once, because Update and FieldInEffect rewrite this renderer's color and material
        // every frame; _body must carry a SpriteRenderer.
        _sprite = _body.GetComponent<SpriteRenderer>();
        bool shortMode = GMapDirector._ShortMode;
    }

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
        // _timer is nonzero only after SetRoot, or after a SetRoot00–04 call with 1, so the
        // arrival step below runs once per countdown.
        if (_timer != 0)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                // Clamping to zero ends the countdown so later frames skip this block. The object
                // is then forced to _targetPos wherever any tween left it.
                _timer = 0;
                transform.localPosition = _targetPos;
                //────────────────────────────────────────

                if (_seq < 10)
                {
                    // _seq is not lowered anywhere in this class, so only the first arrival starts
                    // the appear sequence; later countdowns only snap the position.
                    _alpTimer = 0;
                    _seq = 10;
                }
                //────────────────────────────────────────
            }
        }
        //────────────────────────────────────────

        switch (_seq)
        {
            // While waiting (_seq starts at 0) the sprite is kept fully transparent and _seqLocal
            // is held at 0, so FieldInEffect begins at its spawn step. _alpTimer is clamped into
            // 0..1 here: the 2.0 set by SetPosition drops to 1, then runs down to 0.
            case 0:
                _alpTimer -= Time.deltaTime;
                if (_alpTimer <= 0) _alpTimer = 0;
                if (_alpTimer >= 1.0f) _alpTimer = 1.0f;

                Color col = _sprite.color;
                col.a = 0;
                _sprite.color = col;
                _seqLocal = 0;
                break;
            //────────────────────────────────────────
            case 10:
                // Runs every frame from arrival onward; FieldInEffect keeps rewriting color and
                // scale even after they reach their final values.
                FieldInEffect();
                break;
                //────────────────────────────────────────
        }
        //────────────────────────────────────────
    }

    /// <summary>
    /// ルート設定
    /// </summary>
    float SetRoot00(int z_work)
    {
        // Returns this route's full 2 s whatever z_work is. With 0 it only positions the object
        // and records the target, without starting the countdown. With 1 it starts the path tween
        // and sets _timer. Any other value only returns 2.
        float moveTime = 2.0f;

        if (z_work == 0)
        {
            // x and y of the current local position are replaced with the route start; z is kept.
            Vector3 pos = transform.localPosition;
            pos.x = -39.3f;
            pos.y = 16.2f;
            transform.localPosition = pos;

            //────────────────────────────────────────

            if (GMapDirector._ShortMode)
            {
                // In short mode the target becomes the path's last point, so the snap in Update
                // lands at the route's end instead of its start.
                pos.x = -30.12f;
                pos.y =  16.2f;
            }

            // z is forced to 0 in the target, so the snap also clears any z offset.
            _targetPos = new Vector3(pos.x, pos.y, 0);
            _alpTimer = 2.0f;
        }
        //────────────────────────────────────────

        if (z_work == 1)
        {
            // A straight two-point segment to (-30.12, 16.2), where routes 1 and 3 begin.
            Vector3[] path =
            {
                new Vector3(-39.30f, 16.20f, 0.00f),
                new Vector3(-30.12f, 16.20f, 0.00f),
            };

            //────────────────────────────────────────

            if (GMapDirector._ShortMode)
            {
                // Short mode: 2 / 4 = 0.5 s. This object is not tweened; it reaches the end only
                // through the snap in Update when _timer runs out.
                moveTime /= 4;
                int limit = 10;

                // The dot line copy is parented beside this object and placed at path[0]. Its
                // _life is set to the same shortened duration it takes to travel the path;
                // _distance differs per route.
                GameObject wk_ = Instantiate(_dotLineObject) as GameObject;

                wk_.transform.parent = transform.parent;
                Vector3 pos = wk_.transform.localPosition;
                pos.x = path[0].x;
                pos.y = path[0].y;
                wk_.transform.localPosition = pos;

                wk_.GetComponent<DotLine>()._life = moveTime;
                wk_.GetComponent<DotLine>()._distance = 0.05f;
                // Linear path type with linear easing gives uniform progress per second through
                // the points.
                wk_.transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, limit).SetEase(Ease.Linear);

            }
            else
            {
                // Normal mode moves this object itself over the full 2 s.
                transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear);
            }

            // The countdown matches the tween length, so the arrival step fires as the path
            // finishes.
            _timer = moveTime;
        }

        return moveTime;
    }

    /// <summary>
    /// ルート設定
    /// </summary>
    float SetRoot01(int z_work)
    {
        // Route 1 uses the same scheme as SetRoot00: 4 s, or 1 s in short mode. It runs from the
        // end of route 0 down to (-17.23, 7.06), where route 2 begins.
        float moveTime = 4.0f;

        if (z_work == 0)
        {
            Vector3 pos = transform.localPosition;
            pos.x = -30.12f;
            pos.y = 16.2f;
            transform.localPosition = pos;

            if (GMapDirector._ShortMode)
            {
                pos.x = -17.23f;
                pos.y = 7.06f;
            }
            _targetPos = new Vector3(pos.x, pos.y, 0);
            _alpTimer = 2.0f;
        }
        //────────────────────────────────────────

        if (z_work == 1)
        {
            Vector3[] path =
            {
                new Vector3(-30.12f, 16.20f, 0.00f),
                new Vector3(-27.76f, 16.20f, 0.00f),
                new Vector3(-27.00f, 15.67f, 0.00f),
                new Vector3(-24.90f, 15.67f, 0.00f),
                new Vector3(-23.97f, 15.14f, 0.00f),
                new Vector3(-21.91f, 15.14f, 0.00f),
                new Vector3(-21.01f, 14.45f, 0.00f),
                new Vector3(-23.93f, 11.88f, 0.00f),
                new Vector3(-22.26f, 11.17f, 0.00f),
                new Vector3(-19.06f, 11.17f, 0.00f),
                new Vector3(-21.30f, 8.91f, 0.00f),
                new Vector3(-19.61f, 7.63f, 0.00f),
                new Vector3(-17.23f, 7.06f, 0.00f),
            };

            //────────────────────────────────────────

            if (GMapDirector._ShortMode)
            {
                moveTime /= 4;
                int limit = 10;

                GameObject wk_ = Instantiate(_dotLineObject) as GameObject;

                wk_.transform.parent = transform.parent;
                Vector3 pos = wk_.transform.localPosition;
                pos.x = path[0].x;
                pos.y = path[0].y;
                wk_.transform.localPosition = pos;

                wk_.GetComponent<DotLine>()._life = moveTime;
                wk_.GetComponent<DotLine>()._distance = 0.03f;
                wk_.transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, limit).SetEase(Ease.Linear);

            }
            else
            {
                transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear);
            }

            _timer = moveTime;
        }
        return moveTime;
    }

    /// <summary>
    /// ルート設定
    /// </summary>
    float SetRoot02(int z_work)
    {
        // Route 2 takes 5 s, or 1.25 s in short mode, from the end of route 1 to (-4.1, -2.4);
        // route 4 ends at the same point.
        float moveTime = 5.0f;
        if (z_work == 0)
        {
            Vector3 pos = transform.localPosition;
            pos.x = -17.23f;
            pos.y =   7.06f;
            transform.localPosition = pos;

            if (GMapDirector._ShortMode)
            {
                pos.x =  -4.1f;
                pos.y =  -2.4f;
            }

            _targetPos = new Vector3(pos.x, pos.y, 0);
            _alpTimer = 2.0f;
        }

        //────────────────────────────────────────

        if (z_work == 1)
        {
            Vector3[] path =
            {
                new Vector3(-17.23f,  7.06f, 0.00f),
                new Vector3(-13.48f,  7.06f, 0.00f),
                new Vector3(-13.48f,  5.98f, 0.00f),
                new Vector3(-10.36f,  5.98f, 0.00f),
                new Vector3(-10.36f,  4.90f, 0.00f),
                new Vector3( -7.63f,  4.90f, 0.00f),
                new Vector3( -7.06f,  3.98f, 0.00f),
                new Vector3( -3.60f,  3.98f, 0.00f),
                new Vector3( -2.19f,  2.47f, 0.00f),
                new Vector3( -5.62f,  2.47f, 0.00f),
                new Vector3( -6.80f,  1.59f, 0.00f),
                new Vector3( -4.10f, -0.39f, 0.00f),
                new Vector3( -4.10f, -2.40f, 0.00f),
            };

            //────────────────────────────────────────

            if (GMapDirector._ShortMode)
            {
                moveTime /= 4;
                int limit = 10;

                GameObject wk_ = Instantiate(_dotLineObject) as GameObject;

                wk_.transform.parent = transform.parent;
                Vector3 pos = wk_.transform.localPosition;
                pos.x = path[0].x;
                pos.y = path[0].y;
                wk_.transform.localPosition = pos;

                wk_.GetComponent<DotLine>()._life = moveTime;
                wk_.GetComponent<DotLine>()._distance = 0.032f;
                wk_.transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, limit).SetEase(Ease.Linear);

            }
            else
            {
                transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear);
            }

            _timer = moveTime;
        }
        return moveTime;
    }

    /// <summary>
    /// ルート設定
    /// </summary>
    float SetRoot03(int z_work)
    {
        // Route 3 also starts where route 0 ends and shares its first ten points with route 1. It
        // then branches to (-15.92, 15.83), the start of route 4. It takes 4 s, or 1 s in short
        // mode.
        float moveTime = 4.0f;

        if (z_work == 0)
        {
            Vector3 pos = transform.localPosition;
            pos.x = -30.12f;
            pos.y = 16.20f;
            transform.localPosition = pos;

            if (GMapDirector._ShortMode)
            {
                pos.x = -15.92f;
                pos.y =  15.83f;
            }

            _targetPos = new Vector3(pos.x, pos.y, 0);
            _alpTimer = 2.0f;
        }
        //────────────────────────────────────────

        if (z_work == 1)
        {
            Vector3[] path =
            {
                new Vector3(-30.12f, 16.20f, 0.00f),
                new Vector3(-27.76f, 16.20f, 0.00f),
                new Vector3(-27.00f, 15.67f, 0.00f),
                new Vector3(-24.90f, 15.67f, 0.00f),
                new Vector3(-23.97f, 15.14f, 0.00f),
                new Vector3(-21.91f, 15.14f, 0.00f),
                new Vector3(-21.01f, 14.45f, 0.00f),
                new Vector3(-23.93f, 11.88f, 0.00f),
                new Vector3(-22.26f, 11.17f, 0.00f),
                new Vector3(-19.06f, 11.17f, 0.00f),
                new Vector3(-17.55f, 12.27f, 0.00f),
                new Vector3(-15.92f, 12.27f, 0.00f),
                new Vector3(-13.91f, 13.96f, 0.00f),
                new Vector3(-15.92f, 15.83f, 0.00f),
            };

            //────────────────────────────────────────

            if (GMapDirector._ShortMode)
            {
                moveTime /= 4;
                int limit = 10;

                GameObject wk_ = Instantiate(_dotLineObject) as GameObject;

                wk_.transform.parent = transform.parent;
                Vector3 pos = wk_.transform.localPosition;
                pos.x = path[0].x;
                pos.y = path[0].y;
                wk_.transform.localPosition = pos;

                wk_.GetComponent<DotLine>()._life = moveTime;
                wk_.GetComponent<DotLine>()._distance = 0.03f;
                wk_.transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, limit).SetEase(Ease.Linear);

            }
            else
            {
                transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear);
            }

            _timer = moveTime;
        }
        return moveTime;
    }

    /// <summary>
    /// ルート設定
    /// </summary>
    float SetRoot04(int z_work)
    {
        // Route 4 is the longest: 7 s, or 1.75 s in short mode, from the end of route 3 to (-4.1,
        // -2.4). Its last four points are the same as the last four of route 2.
        float moveTime = 7.0f;

        if (z_work == 0)
        {
            Vector3 pos = transform.localPosition;
            pos.x = -15.92f;
            pos.y = 15.83f;
            transform.localPosition = pos;

            if (GMapDirector._ShortMode)
            {
                pos.x = -4.1f;
                pos.y = -2.4f;
            }
            _targetPos = new Vector3(pos.x, pos.y, 0);
            _alpTimer = 2.0f;
        }

        //────────────────────────────────────────

        if (z_work == 1)
        {
            Vector3[] path =
            {
                new Vector3(-15.92f, 15.83f, 0.00f),
                new Vector3(-8.66f,  15.83f, 0.00f),
                new Vector3(-7.96f,  15.09f, 0.00f),
                new Vector3(-5.87f,  15.09f, 0.00f),
                new Vector3(-4.85f,  14.11f, 0.00f),
                new Vector3(-2.68f,  14.11f, 0.00f),
                new Vector3(-1.74f,  13.1f , 0.00f),
                new Vector3(-3.07f,  12.17f, 0.00f),
                new Vector3(-1.54f,  11.04f, 0.00f),
                new Vector3( 1.06f,  11.04f, 0.00f),
                new Vector3(-0.88f,   9.41f, 0.00f),
                new Vector3( 1.29f,   7.65f, 0.00f),
                new Vector3(-0.88f,   5.92f, 0.00f),
                new Vector3( 1.29f,   4.11f, 0.00f),
                new Vector3(-0.88f,   2.47f, 0.00f),
                new Vector3(-5.62f,   2.47f, 0.00f),
                new Vector3(-6.80f,   1.59f, 0.00f),
                new Vector3(-4.10f,  -0.39f, 0.00f),
                new Vector3(-4.10f,  -2.40f, 0.00f),
            };

            //────────────────────────────────────────

            if (GMapDirector._ShortMode)
            {
                moveTime /= 4;
                int limit = 10;

                GameObject wk_ = Instantiate(_dotLineObject) as GameObject;

                wk_.transform.parent = transform.parent;
                Vector3 pos = wk_.transform.localPosition;
                pos.x = path[0].x;
                pos.y = path[0].y;
                wk_.transform.localPosition = pos;

                wk_.GetComponent<DotLine>()._life = moveTime;
                wk_.GetComponent<DotLine>()._distance = 0.03f;
                wk_.transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, limit).SetEase(Ease.Linear);

            }
            else
            {
                transform.DOLocalPath(path, moveTime, PathType.Linear, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear);
            }

            _timer = moveTime;
        }
        return moveTime;
    }

    /// <summary>
    /// ルートを設定する
    /// </summary>
    public float SetRoot(int z_id)
    {
        //────────────────────────────────────────

        float moveTime = 0.0f;

        // Only starts the countdown; no tween runs. These durations are fixed per id (2, 2.5, 3,
        // 2.5, 3 s) and are not shortened in short mode. Ids outside 0–4 give 0, which leaves
        // _timer at 0, so Update does nothing and any running countdown is cancelled.
        if (z_id == 0) moveTime = 2.0f;
        if (z_id == 1) moveTime = 2.5f;
        if (z_id == 2) moveTime = 3.0f;
        if (z_id == 3) moveTime = 2.5f;
        if (z_id == 4) moveTime = 3.0f;

        // Call SetPosition with the same id first. The snap uses whatever _targetPos holds, which
        // is the zero vector before any SetPosition call.
        _timer = moveTime;
        return moveTime;
    }

    public float SetPosition(int z_id)
    {
        // Runs only a route's positioning step. It returns that route's full tween length (2, 4,
        // 5, 4 or 7 s, unshortened). Ids outside 0–4 change nothing and return 0.
        float moveTime = 0.0f;

        switch(z_id)
        {
            case 0: moveTime = SetRoot00(0); break;
            case 1: moveTime = SetRoot01(0); break;
            case 2: moveTime = SetRoot02(0); break;
            case 3: moveTime = SetRoot03(0); break;
            case 4: moveTime = SetRoot04(0); break;
        }
        return moveTime;
    }


    private void FieldInEffect()
    {
        // Three-step appear sequence driven by _seqLocal: spawn the burst, wait 0.53 s, then fade
        // and shrink the sprite in.
        switch (_seqLocal)
        {
            case 0:
                //────────────────────────────────────────
                //
                // 出現時のエフェクト
                //
                // position GET
                Vector3 pos = transform.position;

                // EffectInit
                GameObject obj = Instantiate(_BatEffect);
                // The effect is instantiated without a parent, so world coordinates are passed; it
                // sits 0.2 units above the marker.
                obj.GetComponent<BatEffectController>().InPlay(pos.x, pos.y + 0.2f, 1, true);

                // without parent
                obj.GetComponent<BatEffectController>()._parent = null;

                // scale set
                Vector3 scale = obj.transform.localScale;
                // Only x and y are set to 0.6; z keeps the prefab's value.
                scale.x = 0.6f;
                scale.y = 0.6f;
                obj.transform.localScale = scale;

                // _alpTimer serves first as the wait timer for the next step, then as the fade
                // clock.
                _alpTimer = 0;
                _seqLocal = 1;
                break;
            //────────────────────────────────────────

            case 1:
                _alpTimer += Time.deltaTime;
                // Cleared so the fade in step 10 starts from 0.
                if (_alpTimer >= 0.53f)
                {
                    _alpTimer = 0;
                    _seqLocal = 10;
                }

                break;
            //────────────────────────────────────────

            case 10:

                // Alpha rises twice as fast as brightness. At t = 0.25 s, alp = 0.5, bri = 0.25
                // and the scale is 1.5. At 0.5 s alpha is full and the scale is 1; brightness
                // reaches 1 at 1 s. The timer keeps growing after that, but both values stay
                // clamped.
                _alpTimer += Time.deltaTime;
                float alp = _alpTimer * 2.0f;
                float bri = _alpTimer * 1.0f;
                if (_alpTimer <= 0) _alpTimer = 0;
                if (alp >= 1.0f) alp = 1.0f;
                if (bri >= 1.0f) bri = 1.0f;

                // Tints the material's _Color from black up to white with alpha 1.
                // Renderer.material gives this renderer its own material instance.
                _sprite.material.SetColor("_Color", new Color(1, 1, 1, 1) { r = bri, g = bri, b = bri });

                Color col = _sprite.color;
                col.a = alp;
                _sprite.color = col;

                // The scale goes from 2 down to 1 as alpha goes from 0 to 1, so the marker shrinks
                // into place while appearing; pos is reused to hold the scale.
                float scl = 2.0f - alp * 1.0f;
                pos = transform.localScale;
                pos.x = scl;
                pos.y = scl;
                transform.localScale = pos;

                break;
            //────────────────────────────────────────
        }

    }

    //********************************************************************************

}
