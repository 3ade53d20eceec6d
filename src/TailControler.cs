/*
 * Animates a chain of 41 sprite objects (a body plus the first 40 children of this transform) as a
 * tail laid along two curves, each defined by four control points. Awake builds a rest pose from
 * the objects' starting local positions. Each Update advances a cycle timer unless the director
 * pauses or blocks progress, then MotionTrans runs the motion chosen by _motionID. The motion
 * writes per-element targets, MotionBrend blends toward them from a snapshot, and PosisinFlash
 * writes the result to the transforms. PlayMotion changes the ID, and the next frame snapshots the
 * current pose so the switch blends over a short time; colorSet tints the tail.
 */
using System.Collections.Generic;
using UnityEngine;

public class TailControler : MonoBehaviour
{
    /// <summary>
    /// Index 0 is _body and indices 1 to 40 are the first 40 children in hierarchy order, so
    /// external indices used by GetTailBlock are shifted by one.
    /// </summary>
    private List<GameObject> _tails;

    /// <summary>
    /// Element index ranges of the two curve segments: 0 to 8 and 8 to 40. Both include index 8, so
    /// whichever segment is written last decides it, and each motion writes the second segment
    /// last.
    /// </summary>
    private int _key0_0, _key0_1;
    private int _key1_0, _key1_1;

    /// <summary>
    /// Element count: the body plus 40 children. Every per-element array and loop is sized from it.
    /// </summary>
    private int _tailMax;

    /// <summary>
    /// Four control points per curve, with 00 for the body segment and 01 for the tail segment. The
    /// base arrays hold the rest pose from Awake; the target and now arrays are scratch space
    /// rebuilt every frame by the motion methods.
    /// </summary>
    private Vector2[] _basePath00;
    private Vector2[] _basePath01;
    private Vector2[] _startPath00;
    private Vector2[] _startPath01;
    private Vector2[] _targetPath00;
    private Vector2[] _targetPath01;
    private Vector2[] _nowPath00;
    private Vector2[] _nowPath01;
    /// <summary>
    /// Per-element positions: the start array is the pose captured when the motion changed, the
    /// target array is the pose the current motion wants this frame, and the now array is the blend
    /// of the two that is applied to the transforms.
    /// </summary>
    private Vector2[] _startPosVec;
    private Vector2[] _targetPosVec;
    private Vector2[] _nowPosVec;
    /// <summary>
    /// Blend fraction from 0 to 1; at 1 MotionBrend copies targets straight through.
    /// </summary>
    float _transPar = 1.0f;
    float _transTime = 0.0f;
    float _transTimeMax = 1.0f;
    /// <summary>
    /// Phase for the looping motions; each looping motion wraps it into a 2 second cycle, so it
    /// never grows large.
    /// </summary>
    float _timer = 0.0f;
    /// <summary>
    /// Elapsed time inside a one-shot motion, reset to zero whenever the motion ID changes and
    /// clamped at that motion's duration.
    /// </summary>
    float _motionTimer = 0.0f;
    float _motionTimerMax = 0.0f;
    /// <summary>
    /// Assigned outside this class; becomes element 0 of the chain and must be set before Awake
    /// runs.
    /// </summary>
    public GameObject _body;
    int _motionID = 0;
    /// <summary>
    /// The previous frame's motion ID, compared against _motionID to detect a switch.
    /// </summary>
    int _motionIDold = 0;
    /// <summary>
    /// Set from the return value of the one-shot motions 4, 5 and 6; cleared only by PlayMotion.
    /// </summary>
    bool _motionFinish = false;

    /// <summary>
    /// Brightness multiplier applied to every color that colorSet writes.
    /// </summary>
    float _currentColor = 1.0f;

    GameDirector _director;

    /// <summary>
    /// Builds the chain and the rest curves, then places the elements on them with no blend, so the
    /// object starts already in its rest pose.
    /// </summary>
    void Awake()
    {
        _basePath00 = new Vector2[4];
        _basePath01 = new Vector2[4];
        _startPath00 = new Vector2[4];
        _startPath01 = new Vector2[4];
        _targetPath00 = new Vector2[4];
        _targetPath01 = new Vector2[4];
        _nowPath00 = new Vector2[4];
        _nowPath01 = new Vector2[4];
        _tails = new List<GameObject>();

        _tailMax = 41;
        _startPosVec = new Vector2[_tailMax];
        _targetPosVec = new Vector2[_tailMax];
        _nowPosVec = new Vector2[_tailMax];

        _tails.Add(_body);
        int i;
        GameObject gObj;
        // Reads children 0 to 39, so this transform needs at least 40 children.
        for (i = 0; i < _tailMax - 1; i++)
        {
            gObj = transform.GetChild(i).gameObject;
            _tails.Add(gObj);
        }

        _key0_0 = 0;
        _key0_1 = 8;
        _key1_0 = 8;
        _key1_1 = _tailMax - 1;

        // The first curve runs from the body to element 8. Its inner points are fixed: P1 is (0.5,
        // 1) and P2 sits at y 1, ten percent of the way from P1.x to the end x. For example, if
        // element 8 starts at x 5.5, P2.x is (5.5 - 0.5) * 0.1 + 0.5 = 1.0.
        Vector3 pos = _tails[_key0_0].transform.localPosition;
        _basePath00[0].x = pos.x;
        _basePath00[0].y = pos.y;
        pos = _tails[_key0_1].transform.localPosition;
        _basePath00[3].x = pos.x;
        _basePath00[3].y = pos.y;
        _basePath00[1].x = 0.5f; _basePath00[1].y = 1.0f;
        _basePath00[2].x = (_basePath00[3].x - _basePath00[1].x) * 0.1f + _basePath00[1].x;
        _basePath00[2].y = 1.0f;

        // The second curve runs from element 8 to a point 3 units below element 40. Both inner
        // points share the end x, at 33 and 66 percent of the vertical drop; for example, a start
        // y of 0 and an end y of -10 give -3.3 and -6.6.
        pos = _tails[_key1_0].transform.localPosition;
        _basePath01[0].x = pos.x;
        _basePath01[0].y = pos.y;
        pos = _tails[_key1_1].transform.localPosition;
        _basePath01[3].x = pos.x;
        _basePath01[3].y = pos.y - 3.0f;
        _basePath01[1].x = _basePath01[3].x;
        _basePath01[1].y = (_basePath01[3].y - _basePath01[0].y) * 0.33f + _basePath01[0].y;
        _basePath01[2].x = _basePath01[3].x;
        _basePath01[2].y = (_basePath01[3].y - _basePath01[0].y) * 0.66f + _basePath01[0].y;

        // The shifted sampler starts the body at t = 1/9 rather than 0. The second call then
        // overwrites element 8 with that curve's start point.
        SetTailPathShift(_basePath00, _key0_0, _key0_1, ref _nowPosVec);
        SetTailPath(_basePath01, _key1_0, _key1_1, ref _nowPosVec);
        // Copying the pose into both start and target, with _transPar at 1, makes MotionBrend
        // reproduce it exactly before it is written out.
        PositionStartFlash();

        _transPar = 1.0f;
        MotionBrend();
        PosisinFlash();
    }

    // Use this for initialization
    void Start()
    {
        getDirector();
        _timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Without a director the motion always runs.
        if (_director != null)
        {
            if (isPause())
            {
                return;
            }
            // While the director blocks progress, the tail keeps moving only in the ready,
            // ready-wait, fade-in-wait and boss-event states.
            if (_director.isProggressBlock())
            {
                if (!_director.isState(GameDirector.GAME_ST.GAME_READY) &&
                !_director.isState(GameDirector.GAME_ST.GAME_READY_WAIT) &&
                !_director.isState(GameDirector.GAME_ST.GAME_READY_WAIT2) &&
                !_director.isState(GameDirector.GAME_ST.GAME_FADEIN_WAIT) &&
                !_director.isState(GameDirector.GAME_ST.GAME_READY_BOSS_EV))
                {
                    return;
                }
            }
        }

        _timer += Time.deltaTime;
        MotionTrans();
    }

    /// <summary>
    /// Order per frame: advance the blend, detect a motion switch, let the motion fill the targets,
    /// blend, then write out. _motionIDold is updated after the motion has run, so the switch is
    /// seen exactly once.
    /// </summary>
    void MotionTrans()
    {
        // Example: with _transTimeMax at 0.3, _transPar reaches 0.5 after 0.15 s. The blend
        // advances before any switch is handled, so a new motion's first frame shows the captured
        // start pose.
        if (_transPar < 1.0f)
        {
            _transTime += Time.deltaTime;
            _transPar = _transTime / _transTimeMax;
            if (_transPar >= 1.0f)
            {
                _transPar = 1.0f;
            }
        }

        // On a switch, the current blended pose becomes the start. The motion below then
        // overwrites the targets in the same frame.
        if (_motionIDold != _motionID)
        {
            PositionStartFlash();
            _transTimeMax = 0.3f;
            // Motion 3 restarts its cycle at phase 1.25 of the 2 second loop. The one-shot motions
            // 4, 5 and 6 blend in within about 0.05 s, while the others take 0.3 s.
            if (_motionID == 3)
            {
                _timer = 1.25f;
            }
            if (_motionID == 4)
            {
                _transTimeMax = 0.05f;
            }
            if (_motionID == 5)
            {
                _transTimeMax = 0.05f;
            }
            if (_motionID == 6)
            {
                _transTimeMax = 0.06f;
            }
            _transTime = 0;
            _transPar = 0;
            _motionTimer = 0;
        }

        // IDs outside 0 to 6 run nothing, and the targets stay at the pose captured on the switch.
        // Motions 0 to 3 leave _motionFinish untouched.
        switch (_motionID)
        {
            case 0: WaitMotion(); break;
            case 1: WalkFrontMotion(); break;
            case 2: WalkBackMotion(); break;
            case 3: TailAttackSetUpMotion(); break;
            case 4: _motionFinish = TailAttackMotion(); break;
            case 5: _motionFinish = TailParryMotion(); break;
            case 6: _motionFinish = TailAttackFollowMotion(); break;
        }
        MotionBrend();
        PosisinFlash();

        _motionIDold = _motionID;

        // Only parry returns to wait by itself. Because _motionIDold already holds 5, the next
        // frame sees a switch and blends back over 0.3 s. Attacks 4 and 6 hold their final pose
        // until PlayMotion is called.
        if (_motionID == 5)
        {
            if (_motionFinish)
            {
                _motionID = 0;
            }
        }
    }

    /// <summary>
    /// Linear blend per element; for example, a start x of 2, a target x of 6 and _transPar 0.25
    /// give 3.
    /// </summary>
    void MotionBrend()
    {
        int i;
        if (_transPar < 1.0f)
        {
            for (i = 0; i < _tailMax; i++)
            {
                _nowPosVec[i].x = (_targetPosVec[i].x - _startPosVec[i].x) * _transPar + _startPosVec[i].x;
                _nowPosVec[i].y = (_targetPosVec[i].y - _startPosVec[i].y) * _transPar + _startPosVec[i].y;
            }
        }
        else
        {
            for (i = 0; i < _tailMax; i++)
            {
                _nowPosVec[i] = _targetPosVec[i];
            }
        }
    }

    /// <summary>
    /// Samples the curve at evenly spaced t from 0 to 1 across indices z_t0 to z_t1 inclusive,
    /// writing into z_buf. For indices 8 to 40, element 24 gets t = 16 / 32 = 0.5.
    /// </summary>
    void SetTailPath(Vector2[] z_path, int z_t0, int z_t1, ref Vector2[] z_buf)
    {
        float t1 = Mathf.Abs(z_t1 - z_t0);
        Vector2 curvePos;
        for (int i = z_t0; i <= z_t1; i++)
        {
            float t0 = (float)(i - z_t0) / t1;
            curvePos = UnityCurveUtils.BezierCurve(
                z_path[0].x, z_path[0].y,
                z_path[1].x, z_path[1].y,
                z_path[2].x, z_path[2].y,
                z_path[3].x, z_path[3].y, t0);
            z_buf[i].x = curvePos.x;
            z_buf[i].y = curvePos.y;
        }
    }

    /// <summary>
    /// Uneven sampling. The first third of the indices covers t 0 to 0.5 at 1.5 times the even
    /// rate. The rest follow a parabola whose slope shrinks toward the tip, so the last element
    /// sits near t 0.944 rather than 1: with u = 1, w is about 0.6667 and t is about 0.6667 *
    /// 0.6667 + 0.5. For indices 8 to 40, center is 8 + 10 = 18.
    /// </summary>
    void SetTailPath2(Vector2[] z_path, int z_t0, int z_t1, ref Vector2[] z_buf)
    {
        float range = Mathf.Abs(z_t1 - z_t0);
        int center = z_t0 + (int)(range / 3.0f);
        float t0;
        Vector2 curvePos;
        for (int i = z_t0; i <= z_t1; i++)
        {
            t0 = (float)(i - z_t0) / range;
            if (i < center)
            {
                t0 *= 1.5f;
            }
            else
            {
                float work = t0 - 0.33333f;
                work = work * (1.3333334f - work) + 0.5f;
                t0 = work;
            }
            curvePos = UnityCurveUtils.BezierCurve(
                z_path[0].x, z_path[0].y,
                z_path[1].x, z_path[1].y,
                z_path[2].x, z_path[2].y,
                z_path[3].x, z_path[3].y, t0);
            z_buf[i].x = curvePos.x;
            z_buf[i].y = curvePos.y;
        }
    }

    /// <summary>
    /// Like SetTailPath, but t runs from 1/(n+1) up to 1, so the first index is not placed on P0.
    /// For indices 0 to 8, element 0 gets t = 1/9 and element 8 gets t = 1.
    /// </summary>
    void SetTailPathShift(Vector2[] z_path, int z_t0, int z_t1, ref Vector2[] z_buf)
    {
        float t1 = Mathf.Abs(z_t1 - z_t0) + 1.0f;
        Vector2 curvePos;
        for (int i = z_t0; i <= z_t1; i++)
        {
            float t0 = (float)(i + 1 - z_t0) / t1;
            curvePos = UnityCurveUtils.BezierCurve(
                z_path[0].x, z_path[0].y,
                z_path[1].x, z_path[1].y,
                z_path[2].x, z_path[2].y,
                z_path[3].x, z_path[3].y, t0);
            z_buf[i].x = curvePos.x;
            z_buf[i].y = curvePos.y;
        }
    }


    /// <summary>
    /// Idle loop. The offsets of 0.5 and 1.0 on the 2 second period shift the phase by a quarter
    /// and a half cycle, so cs_sc equals cos and cs_scP equals -sin of the same angle. This gives
    /// the control points different phases along the tail.
    /// </summary>
    void WaitMotion()
    {
        float PERIOD = 2.0f;
        while (_timer >= PERIOD)
        {
            _timer -= PERIOD;
        }
        float t = _timer;
        float sc = Mathf.Sin(t / PERIOD * Mathf.PI * 2.0f);
        float cs = Mathf.Cos(t / PERIOD * Mathf.PI * 2.0f);
        float cs_sc = Mathf.Sin((t + 0.5f) / PERIOD * Mathf.PI * 2.0f);
        float cs_scP = Mathf.Sin((t + 1.0f) / PERIOD * Mathf.PI * 2.0f);

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
        }

        // The body end traces an ellipse with radius 0.5 in x and 0.25 in y.
        _nowPath00[0].x = _basePath00[0].x + sc / 2.0f;
        _nowPath00[0].y = _basePath00[0].y + cs / 4.0f;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);

        // The second curve starts from element 7 of the first curve, which was just written. The
        // first call must therefore come first, and element 8 is then overwritten by the second
        // curve.
        Vector2 basePos = _targetPosVec[_key1_0 - 1];
        _nowPath01[0].x = basePos.x; _nowPath01[0].y = basePos.y;
        _nowPath01[1].x = _basePath01[1].x + sc * 4.0f;
        _nowPath01[2].x = _basePath01[2].x + cs_sc * 2.5f;
        _nowPath01[3].x = _basePath01[3].x + cs_scP * 3.0f;
        _nowPath01[3].y = _basePath01[3].y + cs * 1.0f;

        // A full-strength color gradient every frame.
        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);

        colorSet(1.0f);
    }

    /// <summary>
    /// Same loop as WaitMotion with the body pushed right and down, and the tail curve pushed
    /// further left and down toward its tip.
    /// </summary>
    void WalkFrontMotion()
    {
        float PERIOD = 2.0f;
        while (_timer >= PERIOD)
        {
            _timer -= PERIOD;
        }
        float t = _timer;
        float sc = Mathf.Sin(t / PERIOD * Mathf.PI * 2.0f);
        float cs = Mathf.Cos(t / PERIOD * Mathf.PI * 2.0f);
        float cs_sc = Mathf.Sin((t + 0.5f) / PERIOD * Mathf.PI * 2.0f);
        float cs_scP = Mathf.Sin((t + 1.0f) / PERIOD * Mathf.PI * 2.0f);

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
        }

        _nowPath00[0].x = _basePath00[0].x + sc / 2.0f + 1.0f;
        _nowPath00[0].y = _basePath00[0].y + cs / 4.0f - 1.0f;
        _nowPath00[1].x += 1.5f;
        _nowPath00[2].x += 1.0f;
        _nowPath00[1].x = _basePath00[1].x + cs_sc / 2.0f;
        _nowPath00[2].x = _basePath00[2].x + cs_scP / 2.0f;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);

        Vector2 basePos = _targetPosVec[_key1_0 - 1];
        _nowPath01[0].x = basePos.x; _nowPath01[0].y = basePos.y;
        _nowPath01[1].x = _basePath01[1].x + sc * 4.0f;
        _nowPath01[2].x = _basePath01[2].x + cs_sc * 2.5f;
        _nowPath01[3].x = _basePath01[3].x + cs_scP * 3.0f;
        _nowPath01[3].y = _basePath01[3].y + cs * 1.0f;

        // The offsets grow along the curve, 1, 2 and 3 units in both x and y, so the tip moves
        // most.
        _nowPath01[1].x -= 1.0f;
        _nowPath01[2].x -= 2.0f;
        _nowPath01[3].x -= 3.0f;
        _nowPath01[1].y -= 1.0f;
        _nowPath01[2].y -= 2.0f;
        _nowPath01[3].y -= 3.0f;

        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);

        colorSet(1.0f);
    }

    /// <summary>
    /// Same loop as WaitMotion with the body segment pulled left and down, and the tail tip swung
    /// right instead of left.
    /// </summary>
    void WalkBackMotion()
    {
        float PERIOD = 2.0f;
        while (_timer >= PERIOD)
        {
            _timer -= PERIOD;
        }
        float t = _timer;
        float sc = Mathf.Sin(t / PERIOD * Mathf.PI * 2.0f);
        float cs = Mathf.Cos(t / PERIOD * Mathf.PI * 2.0f);
        float cs_sc = Mathf.Sin((t + 0.5f) / PERIOD * Mathf.PI * 2.0f);
        float cs_scP = Mathf.Sin((t + 1.0f) / PERIOD * Mathf.PI * 2.0f);

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
        }

        _nowPath00[0].x = _basePath00[0].x + sc / 2.0f - 1.0f;
        _nowPath00[0].y = _basePath00[0].y + cs / 4.0f - 1.0f;
        _nowPath00[1].x = _basePath00[1].x + cs_sc / 2.0f - 1.0f;
        _nowPath00[2].x = _basePath00[2].x + cs_scP / 2.0f - 2.0f;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);

        Vector2 basePos = _targetPosVec[_key1_0 - 1];
        _nowPath01[0].x = basePos.x; _nowPath01[0].y = basePos.y;
        _nowPath01[1].x = _basePath01[1].x + sc * 4.0f;
        _nowPath01[2].x = _basePath01[2].x + cs_sc * 2.5f;
        _nowPath01[3].x = _basePath01[3].x + cs_scP * 3.0f;
        _nowPath01[3].y = _basePath01[3].y + cs * 1.0f;

        _nowPath01[1].x -= 0.0f;
        _nowPath01[2].x += 1.0f;
        _nowPath01[3].x += 3.0f;
        _nowPath01[1].y -= 1.0f;
        _nowPath01[2].y -= 2.0f;
        _nowPath01[3].y -= 3.0f;

        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);

        colorSet(1.0f);
    }

    /// <summary>
    /// Wind-up loop with wider swings than idle. The second half reruns the phases on a 1 second
    /// period, so the inner and tip points oscillate twice as fast as P1 and the body.
    /// </summary>
    void TailAttackSetUpMotion()
    {
        float PERIOD = 2.0f;
        while (_timer >= PERIOD)
        {
            _timer -= PERIOD;
        }
        float t = _timer;
        float sc = Mathf.Sin(t / PERIOD * Mathf.PI * 2.0f);
        float cs = Mathf.Cos(t / PERIOD * Mathf.PI * 2.0f);

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
        }

        _nowPath00[0].x = _basePath00[0].x + sc / 2.0f;
        _nowPath00[0].y = _basePath00[0].y + cs / 4.0f + 1.0f;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);

        t = _timer;
        PERIOD = PERIOD / 2.0f;
        float cl_sc = Mathf.Sin((t + 0.5f) / PERIOD * Mathf.PI * 2.0f);
        float cl_scP = Mathf.Sin((t + 1.0f) / PERIOD * Mathf.PI * 2.0f);

        Vector2 basePos = _targetPosVec[_key1_0 - 1];
        _nowPath01[0].x = basePos.x; _nowPath01[0].y = basePos.y;
        _nowPath01[1].x = _basePath01[1].x + sc * 6.0f;
        _nowPath01[2].x = _basePath01[2].x + cl_sc * 4.5f;
        _nowPath01[3].x = _basePath01[3].x + cl_scP * 6.0f;
        _nowPath01[3].y = _basePath01[3].y + cs * 2.0f;

        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);

        colorSet(1.0f);
    }

    /// <summary>
    /// Earlier form of TailAttackMotion: y uses the same fraction as x, and the second segment is
    /// sampled evenly with SetTailPath.
    /// </summary>
    bool TailAttackMotion_old()
    {
        bool isEnd = false;
        _motionTimer += Time.deltaTime;
        _motionTimerMax = 0.2f;
        if (_motionTimer >= _motionTimerMax)
        {
            _motionTimer = _motionTimerMax;
            isEnd = true;
        }
        float t1_0 = _motionTimer / (_motionTimerMax * 0.4f);
        float t1_1 = _motionTimer / (_motionTimerMax * 0.6f);
        float t1_2 = _motionTimer / (_motionTimerMax * 0.8f);
        float t1_3 = _motionTimer / (_motionTimerMax * 1.0f);
        if (t1_0 >= 1.0f) { t1_0 = 1.0f; }
        if (t1_1 >= 1.0f) { t1_1 = 1.0f; }
        if (t1_2 >= 1.0f) { t1_2 = 1.0f; }
        if (t1_3 >= 1.0f) { t1_3 = 1.0f; }

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
            _targetPath00[i] = _basePath00[i];
            _targetPath01[i] = _basePath01[i];
        }

        _targetPath00[0].x = _basePath00[0].x + 0.0f;
        _targetPath01[0].y = _basePath00[0].y - 2.0f;
        _targetPath00[2].x = _basePath00[0].x + 1.0f;
        _targetPath00[3].x = _basePath00[0].x + 3.0f;

        _targetPath01[0] = _targetPath00[3];
        _targetPath01[1].x = _targetPath01[0].x + 4.0f;
        _targetPath01[1].y = 0.0f;
        _targetPath01[2].x = _targetPath01[0].x + 8.0f;
        _targetPath01[2].y = 0.0f;
        _targetPath01[3].x = _targetPath01[0].x + 12.0f;
        _targetPath01[3].y = 0.5f;


        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i].x = (_targetPath00[i].x - _basePath00[i].x) * t1_0 + _basePath00[i].x;
            _nowPath00[i].y = (_targetPath00[i].y - _basePath00[i].y) * t1_0 + _basePath00[i].y;
        }

        _nowPath01[0].x = (_targetPath01[0].x - _basePath01[0].x) * t1_0 + _basePath01[0].x;
        _nowPath01[0].y = (_targetPath01[0].y - _basePath01[0].y) * t1_0 + _basePath01[0].y;
        _nowPath01[1].x = (_targetPath01[1].x - _basePath01[1].x) * t1_1 + _basePath01[1].x;
        _nowPath01[1].y = (_targetPath01[1].y - _basePath01[1].y) * t1_1 + _basePath01[1].y;
        _nowPath01[2].x = (_targetPath01[2].x - _basePath01[2].x) * t1_2 + _basePath01[2].x;
        _nowPath01[2].y = (_targetPath01[2].y - _basePath01[2].y) * t1_2 + _basePath01[2].y;
        _nowPath01[3].x = (_targetPath01[3].x - _basePath01[3].x) * t1_3 + _basePath01[3].x;
        _nowPath01[3].y = (_targetPath01[3].y - _basePath01[3].y) * t1_3 + _basePath01[3].y;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);
        SetTailPath(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);
        colorSet(1.0f - t1_3);
        return isEnd;
    }

    /// <summary>
    /// 0.2 s strike. Control points further down the tail use slower fractions, reaching 1 at 0.08,
    /// 0.12, 0.16 and 0.2 s. At 0.1 s they are 1, 0.833, 0.625 and 0.5, so the tip lags the base.
    /// Returns true once the timer reaches 0.2 s.
    /// </summary>
    bool TailAttackMotion()
    {
        bool isEnd = false;
        _motionTimer += Time.deltaTime;
        _motionTimerMax = 0.2f;
        if (_motionTimer >= _motionTimerMax)
        {
            _motionTimer = _motionTimerMax;
            isEnd = true;
        }
        float t1_0 = _motionTimer / (_motionTimerMax * 0.4f);
        float t1_1 = _motionTimer / (_motionTimerMax * 0.6f);
        float t1_2 = _motionTimer / (_motionTimerMax * 0.8f);
        float t1_3 = _motionTimer / (_motionTimerMax * 1.0f);
        if (t1_0 >= 1.0f) { t1_0 = 1.0f; }
        if (t1_1 >= 1.0f) { t1_1 = 1.0f; }
        if (t1_2 >= 1.0f) { t1_2 = 1.0f; }
        if (t1_3 >= 1.0f) { t1_3 = 1.0f; }

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
            _targetPath00[i] = _basePath00[i];
            _targetPath01[i] = _basePath01[i];
        }

        _targetPath00[0].x = _basePath00[0].x + 0.0f;
        _targetPath01[0].y = _basePath00[0].y - 2.0f;
        _targetPath00[2].x = _basePath00[0].x + 1.0f;
        _targetPath00[3].x = _basePath00[0].x + 3.0f;

        // The tail curve starts where the body curve's target ends, then extends 4, 8 and 12 units
        // to the right, nearly flat.
        _targetPath01[0] = _targetPath00[3];
        _targetPath01[1].x = _targetPath01[0].x + 4.0f;
        _targetPath01[1].y = 0.0f;
        _targetPath01[2].x = _targetPath01[0].x + 8.0f;
        _targetPath01[2].y = 0.0f;
        _targetPath01[3].x = _targetPath01[0].x + 12.0f;
        _targetPath01[3].y = 0.5f;


        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i].x = (_targetPath00[i].x - _basePath00[i].x) * t1_0 + _basePath00[i].x;
            _nowPath00[i].y = (_targetPath00[i].y - _basePath00[i].y) * t1_0 + _basePath00[i].y;
        }

        _nowPath01[0].x = (_targetPath01[0].x - _basePath01[0].x) * t1_0 + _basePath01[0].x;
        _nowPath01[0].y = (_targetPath01[0].y - _basePath01[0].y) * t1_0 + _basePath01[0].y;
        // Each y uses the next faster fraction than its x, so the points settle vertically before
        // they finish moving horizontally.
        _nowPath01[1].x = (_targetPath01[1].x - _basePath01[1].x) * t1_1 + _basePath01[1].x;
        _nowPath01[1].y = (_targetPath01[1].y - _basePath01[1].y) * t1_0 + _basePath01[1].y;
        _nowPath01[2].x = (_targetPath01[2].x - _basePath01[2].x) * t1_2 + _basePath01[2].x;
        _nowPath01[2].y = (_targetPath01[2].y - _basePath01[2].y) * t1_1 + _basePath01[2].y;
        _nowPath01[3].x = (_targetPath01[3].x - _basePath01[3].x) * t1_3 + _basePath01[3].x;
        _nowPath01[3].y = (_targetPath01[3].y - _basePath01[3].y) * t1_2 + _basePath01[3].y;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);
        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);
        // The gradient fades to zero as the strike ends, leaving the whole tail at _currentColor.
        colorSet(1.0f - t1_3);


        return isEnd;
    }

    /// <summary>
    /// 1 second recovery. The fractions are inverted, so the tail eases from the strike pose back
    /// toward the base. At 0.5 s they are 0, 0.167, 0.375 and 0.5. For the inner tail points, x
    /// returns to the base x but y returns to a fixed 1.0 rather than the base y.
    /// </summary>
    bool TailAttackFollowMotion()
    {
        bool isEnd = false;
        _motionTimer += Time.deltaTime;
        _motionTimerMax = 1.0f;
        if (_motionTimer >= _motionTimerMax)
        {
            _motionTimer = _motionTimerMax;
            isEnd = true;
        }
        float t1_0 = _motionTimer / 0.4f / _motionTimerMax;
        float t1_1 = _motionTimer / 0.6f / _motionTimerMax;
        float t1_2 = _motionTimer / 0.8f / _motionTimerMax;
        float t1_3 = _motionTimer / _motionTimerMax;
        if (t1_0 >= 1.0f) { t1_0 = 1.0f; }
        if (t1_1 >= 1.0f) { t1_1 = 1.0f; }
        if (t1_2 >= 1.0f) { t1_2 = 1.0f; }
        if (t1_3 >= 1.0f) { t1_3 = 1.0f; }
        t1_0 = 1.0f - t1_0;
        t1_1 = 1.0f - t1_1;
        t1_2 = 1.0f - t1_2;
        t1_3 = 1.0f - t1_3;

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
            _targetPath00[i] = _basePath00[i];
            _targetPath01[i] = _basePath01[i];
        }

        _targetPath00[0].x = _basePath00[0].x + 0.0f;
        _targetPath01[0].y = _basePath00[0].y - 2.0f;
        _targetPath00[2].x = _basePath00[0].x + 1.0f;
        _targetPath00[3].x = _basePath00[0].x + 3.0f;

        _targetPath01[0] = _targetPath00[3];
        _targetPath01[1].x = _targetPath01[0].x + 4.0f;
        _targetPath01[1].y = 0.0f;
        _targetPath01[2].x = _targetPath01[0].x + 8.0f;
        _targetPath01[2].y = 0.0f;
        _targetPath01[3].x = _targetPath01[0].x + 12.0f;
        _targetPath01[3].y = 0.5f;


        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i].x = (_targetPath00[i].x - _basePath00[i].x) * t1_0 + _basePath00[i].x;
            _nowPath00[i].y = (_targetPath00[i].y - _basePath00[i].y) * t1_0 + _basePath00[i].y;
        }

        float t1_1_y = 1.0f;
        float t1_2_y = 1.0f;
        float t1_3_y = 1.0f;
        _nowPath01[0].x = (_targetPath01[0].x - _basePath01[0].x) * t1_0 + _basePath01[0].x;
        _nowPath01[0].y = (_targetPath01[0].y - _basePath01[0].y) * t1_0 + _basePath01[0].y;
        _nowPath01[1].x = (_targetPath01[1].x - _basePath01[1].x) * t1_1 + _basePath01[1].x;
        _nowPath01[1].y = (_targetPath01[1].y - t1_1_y) * t1_0 + t1_1_y;
        _nowPath01[2].x = (_targetPath01[2].x - _basePath01[2].x) * t1_2 + _basePath01[2].x;
        _nowPath01[2].y = (_targetPath01[2].y - t1_2_y) * t1_1 + t1_2_y;
        _nowPath01[3].x = (_targetPath01[3].x - _basePath01[3].x) * t1_3 + _basePath01[3].x;
        _nowPath01[3].y = (_targetPath01[3].y - t1_3_y) * t1_2 + t1_3_y;

        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);
        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);
        // With the inverted fraction, the color starts uniform and ends with the full gradient.
        colorSet(1.0f - t1_3);

        return isEnd;
    }

    /// <summary>
    /// 0.3 s parry. Each offset is scaled by sin(fraction * PI), which rises to 1 and falls back to
    /// 0, so the tail flicks out and returns to the base pose when finished. At 0.15 s, point 1's
    /// fraction is 0.833 and its scale is 0.5. No colorSet call is made, so colors keep their last
    /// values.
    /// </summary>
    bool TailParryMotion()
    {
        bool isEnd = false;
        _motionTimer += Time.deltaTime;
        _motionTimerMax = 0.3f;
        if (_motionTimer >= _motionTimerMax)
        {
            _motionTimer = _motionTimerMax;
            isEnd = true;
        }
        float t1_0 = _motionTimer / (_motionTimerMax * 0.4f);
        float t1_1 = _motionTimer / (_motionTimerMax * 0.6f);
        float t1_2 = _motionTimer / (_motionTimerMax * 0.8f);
        float t1_3 = _motionTimer / (_motionTimerMax * 1.0f);
        if (t1_0 >= 1.0f) { t1_0 = 1.0f; }
        if (t1_1 >= 1.0f) { t1_1 = 1.0f; }
        if (t1_2 >= 1.0f) { t1_2 = 1.0f; }
        if (t1_3 >= 1.0f) { t1_3 = 1.0f; }

        float sc0 = Mathf.Sin(t1_0 * Mathf.PI);
        float sc1 = Mathf.Sin(t1_1 * Mathf.PI);
        float sc2 = Mathf.Sin(t1_2 * Mathf.PI);
        float sc3 = Mathf.Sin(t1_3 * Mathf.PI);

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i] = _basePath00[i];
            _nowPath01[i] = _basePath01[i];
            _targetPath00[i] = _basePath00[i];
            _targetPath01[i] = _basePath01[i];
        }

        _targetPath00[0].x = _basePath00[0].x + 0.0f;
        _targetPath01[0].y = _basePath00[0].y - sc0 * 2.0f;
        _targetPath00[2].x = _basePath00[0].x + sc0 * 1.0f;
        _targetPath00[3].x = _basePath00[0].x + sc0 * 3.0f;

        _targetPath01[0] = _targetPath00[3];
        _targetPath01[1].x = _targetPath01[0].x + 16.0f * sc1;
        // At peak, tail points 1, 2 and 3 reach y of -3, -2 and 0.
        _targetPath01[1].y = _basePath01[1].y - (_basePath01[1].y + 3.0f) * sc1;
        _targetPath01[2].x = _basePath01[2].x + 18.0f * sc2;
        _targetPath01[2].y = _basePath01[2].y - (_basePath01[2].y + 2.0f) * sc2;
        _targetPath01[3].x = _basePath01[3].x + 16.0f * sc3;
        _targetPath01[3].y = _basePath01[3].y - _basePath01[3].y * sc3;

        for (int i = 0; i < 4; i++)
        {
            _nowPath00[i].x = (_targetPath00[i].x - _basePath00[i].x) * t1_0 + _basePath00[i].x;
            _nowPath00[i].y = (_targetPath00[i].y - _basePath00[i].y) * t1_0 + _basePath00[i].y;
        }

        _nowPath01[0].x = (_targetPath01[0].x - _basePath01[0].x) * t1_0 + _basePath01[0].x;
        _nowPath01[0].y = (_targetPath01[0].y - _basePath01[0].y) * t1_0 + _basePath01[0].y;
        _nowPath01[1].x = (_targetPath01[1].x - _basePath01[1].x) * t1_1 + _basePath01[1].x;
        _nowPath01[1].y = (_targetPath01[1].y - _basePath01[1].y) * t1_1 + _basePath01[1].y;
        _nowPath01[2].x = (_targetPath01[2].x - _basePath01[2].x) * t1_2 + _basePath01[2].x;
        _nowPath01[2].y = (_targetPath01[2].y - _basePath01[2].y) * t1_2 + _basePath01[2].y;
        _nowPath01[3].x = (_targetPath01[3].x - _basePath01[3].x) * t1_3 + _basePath01[3].x;
        _nowPath01[3].y = (_targetPath01[3].y - _basePath01[3].y) * t1_3 + _basePath01[3].y;


        SetTailPath(_nowPath00, _key0_0, _key0_1, ref _targetPosVec);
        SetTailPath2(_nowPath01, _key1_0, _key1_1, ref _targetPosVec);

        return isEnd;
    }

    /// <summary>
    /// Writes x and y and keeps each element's z. The body is then drawn 0.2 right and 0.8 below
    /// its point on the curve.
    /// </summary>
    void PosisinFlash()
    {
        int i;
        Vector3 pos;
        for (i = 0; i < _tailMax; i++)
        {
            pos = _tails[i].transform.localPosition;
            pos.x = _nowPosVec[i].x;
            pos.y = _nowPosVec[i].y;
            _tails[i].transform.localPosition = pos;
        }

        pos = _tails[0].transform.localPosition;
        pos.x = _nowPosVec[0].x + 0.2f;
        pos.y = _nowPosVec[0].y - 0.8f;
        _tails[0].transform.localPosition = pos;
    }

    /// <summary>
    /// Captures the blended pose as the start of a new blend. The targets are reset to the same
    /// pose for any motion that writes nothing.
    /// </summary>
    void PositionStartFlash()
    {
        for (int i = 0; i < _tailMax; i++)
        {
            _startPosVec[i] = _nowPosVec[i];
            _targetPosVec[i] = _nowPosVec[i];
        }
    }

    /// <summary>
    /// No range check. Passing the current ID again does not restart the motion, because no switch
    /// is detected; a finished one-shot motion just reports finished again on the next frame.
    /// </summary>
    public void PlayMotion(int z_id)
    {
        _motionID = z_id;
        _motionFinish = false;
    }

    /// <summary>
    /// An unrecognized name leaves the motion unchanged but still clears the finish flag. Note that
    /// "parry" is 5 and "attack_out" is 6.
    /// </summary>
    public void PlayMotion(string z_name)
    {
        if (z_name == "wait") { _motionID = 0; }
        if (z_name == "front") { _motionID = 1; }
        if (z_name == "back") { _motionID = 2; }
        if (z_name == "attack_in") { _motionID = 3; }
        if (z_name == "attack_go") { _motionID = 4; }
        if (z_name == "attack_out") { _motionID = 6; }
        if (z_name == "parry") { _motionID = 5; }
        _motionFinish = false;
    }


    /// <summary>
    /// z_id counts the child elements from 0, skipping the body, so valid values are 0 to 39.
    /// </summary>
    public GameObject GetTailBlock(int z_id)
    {
        return _tails[z_id + 1];
    }

    /// <summary>
    /// The number of child elements, excluding the body.
    /// </summary>
    public int GetTailMax() { return _tailMax - 1; }

    /// <summary>
    /// Stays true after attack 4 or 6 ends, and after parry even though the motion has switched
    /// back to wait, until PlayMotion clears it.
    /// </summary>
    public bool isMotionFinish()
    {
        return _motionFinish;
    }

    /// <summary>
    /// If no object named Director exists, _director stays null and Update skips every pause and
    /// state check.
    /// </summary>
    protected void getDirector()
    {
        GameObject directorObj = GameObject.Find("Director");
        if (directorObj)
        {
            _director = directorObj.GetComponent<GameDirector>();
        }
    }

    /// <summary>
    /// Dereferences _director without a check, so it relies on the caller's null test as in Update.
    /// </summary>
    protected bool isPause()
    {
        if (_director.isPause())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Covers the body and every child; elements without a BoxCollider2D are skipped.
    /// </summary>
    public void AllCollisionsOff()
    {
        foreach (GameObject tailObj in _tails)
        {
            BoxCollider2D collider = tailObj.GetComponent<BoxCollider2D>();
            if (collider)
            {
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// z_par from 0 to 1 scales a gradient down elements 8 to 40. At z_par 1, element 40 gets r
    /// 0.3, g 0.7 and b 0.5, times _currentColor. Elements 0 to 8 are then set to plain
    /// _currentColor, and alpha is left as is. Each of these elements is expected to have a
    /// SpriteRenderer.
    /// </summary>
    public void colorSet(float z_par)
    {
        Color color;
        float cl_i;
        float cl;
        float cl_b;
        float wk = _key1_1 - _key1_0;
        for (int i = 0; i <= (int)wk; i++)
        {
            color = _tails[_key1_0 + i].GetComponent<SpriteRenderer>().color;

            cl_i = 1.0f - (float)i * z_par / wk * 0.7f;
            cl = 1.0f - (float)i * z_par / wk * 0.3f;
            cl_b = 1.0f - (float)i * z_par / wk * 0.5f;
            color.r = cl_i * _currentColor;
            color.g = cl * _currentColor;
            color.b = cl_b * _currentColor;
            _tails[_key1_0 + i].GetComponent<SpriteRenderer>().color = color;
        }
        for (int i = 0; i <= _key0_1; i++)
        {
            color = _tails[i].GetComponent<SpriteRenderer>().color;
            color.r = _currentColor;
            color.g = _currentColor;
            color.b = _currentColor;
            _tails[i].GetComponent<SpriteRenderer>().color = color;
        }
    }

    /// <summary>
    /// Takes effect on the next colorSet call, which parry does not make.
    /// </summary>
    public void SetCurrentColor(float z_c)
    {
        _currentColor = z_c;
    }
}
