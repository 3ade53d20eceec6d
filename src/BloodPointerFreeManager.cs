/*
 * Traces three Bezier curves at once from a start point to a target and drops a child sprite at
 * each curve's current point every physics step. BloodSet stores the endpoints, picks a horizontal
 * or vertical layout from whichever distance is larger, and arms the state machine. FixedUpdate
 * waits one step; then, on each step, it advances time, rebuilds the curves through culcPath so a
 * traced object is followed as it moves, and spawns three children until the time runs out. The
 * three curves bow beyond one side, beyond the other side, and roughly along the straight line.
 */
using UnityEngine;
using DG.Tweening;
public class BloodPointerFreeManager : MonoBehaviour
{
    public GameObject _parentObj;
    public GameObject _childObj;

    //path
    private int _state = 0;
    /// <summary>
    /// Runs with _state: 10 means armed, 11 running, 0 idle; only BloodSet moves it out of 0.
    /// </summary>
    private float _timer = 0;
    private float _timerMax = 0;
    private Vector2[] _path00 = null;
    private Vector2[] _path01 = null;
    private Vector2[] _path02 = null;
    private Vector2 _start;
    private Vector2 _target;
    private GameObject _traceObj;

    /// <summary>
    /// True when the vertical distance exceeds the horizontal one, which makes culcPath bow the
    /// curves sideways instead of up and down.
    /// </summary>
    private bool _vectorV = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        switch (_state)
        {
            case 10:
                _state++;
                break;
            case 11:

                _timer += Time.fixedDeltaTime;
                // With z_time 1 and steps of 0.02 s, the tenth step gives 0.2 along every curve.
                float _par = Mathf.Clamp(_timer / _timerMax, 0.0f, 1.0f);
                // Rebuilt every step so that a moving traced object drags all three curve ends
                // along with it.
                culcPath();

                Vector2 _nowPos= GetCurve(_path00, _par);
                Vector2 _nowPos2 = GetCurve(_path01, _par);
                Vector2 _nowPos3 = GetCurve(_path02, _par);

                CreateChild(_nowPos.x, _nowPos.y);
                CreateChild(_nowPos2.x, _nowPos2.y);
                CreateChild(_nowPos3.x, _nowPos3.y);


                if (_par >= 1.0f) _state = 0;
                break;
        }
    }




    private void culcPath()
    {

        //normal path

        if (_traceObj != null)
        {
            Vector3 _tpos = _traceObj.transform.position;
            // Aims one unit above the traced object's position.
            _target = new Vector2(_tpos.x, _tpos.y + 1);
        }


        if (_vectorV == false)
        {

            // _hheight ends as the larger of the two y values and _lheight as the smaller.
            float _hheight = _start.y;
            float _lheight = _start.y;

            if (_start.y < _target.y)
            {
                _hheight = _target.y;
            }
            if (_start.y > _target.y)
            {
                _lheight = _target.y;
            }

            // Start (0,0), target (10,2): the control points are (5,-6) and (15,-6), so this curve
            // dips six below the lower end.
            _path00 = new Vector2[]
            {
                new Vector2(_start.x,_start.y),
                new Vector2((_target.x-_start.x)/2+_start.x,_lheight-6),
                new Vector2((_target.x - _start.x) / 2 + _target.x, _lheight - 6),
                   new Vector2(_target.x,_target.y),
            };

            // Same x positions, but six above the higher end, so this curve arches over.
            _path01 = new Vector2[]
            {
                new Vector2(_start.x,_start.y),
                new Vector2((_target.x-_start.x)/2+_start.x,_hheight+6),
                new Vector2((_target.x - _start.x) / 2 + _target.x, _hheight + 6),
                   new Vector2(_target.x,_target.y),
            };


            // Control points sit at a third and two thirds of the height difference, keeping this
            // curve near the direct line.
            _path02 = new Vector2[]
            {
                new Vector2(_start.x,_start.y),
                new Vector2((_target.x-_start.x)/2+_start.x,_start.y+(_target.y-_start.y)*0.33f),
                new Vector2((_target.x - _start.x) / 2 + _target.x, _start.y + (_target.y - _start.y) * 0.66f),
                   new Vector2(_target.x,_target.y),
            };

        }
        else
        {
            // The vertical layout mirrors the horizontal one on the other axis: _hhight becomes
            // the larger x and _llow the smaller.
            float _hhight = _start.x;
            float _llow = _start.x;

            if (_start.x < _target.x)
            {
                _hhight = _target.x;
            }
            if (_start.x > _target.x)
            {
                _llow = _target.x;
            }

            _path00 = new Vector2[]
            {
                new Vector2(_start.x,_start.y),
                new Vector2(_llow - 6,(_target.y-_start.y)/2+_start.y),
                new Vector2( _llow - 6 , (_target.y - _start.y) / 2 + _target.y),
                   new Vector2(_target.x,_target.y),
            };

            _path01 = new Vector2[]
            {
                new Vector2(_start.x,_start.y),
                new Vector2(_hhight + 6,(_target.y-_start.y)/2+_start.y),
                new Vector2(_hhight +6 , (_target.y - _start.y) / 2 + _target.y),
                   new Vector2(_target.x,_target.y),
            };


            _path02 = new Vector2[]
            {
                new Vector2(_start.x,_start.y),
                new Vector2(_start.x+(_target.x-_start.x)*0.33f,(_target.y-_start.y)/2+_start.y),
                new Vector2(_start.x + (_target.x - _start.x) * 0.66f , (_target.y - _start.y) / 2 + _target.y),
                   new Vector2(_target.x,_target.y),
            };
        }
    }


    Vector2 GetCurve(Vector2[] z_path,float z_par)
    {
            // Reads the first four points; culcPath builds exactly four in both layouts.
            return UnityCurveUtils.BezierCurve(
                z_path[0].x, z_path[0].y,
                z_path[1].x, z_path[1].y,
                z_path[2].x, z_path[2].y,
                z_path[3].x, z_path[3].y,
                z_par
                );
    }


    void CreateChild(float z_x,float z_y)
    {
        GameObject TMP_obj = GameObject.Instantiate(_childObj);
        Vector3 TMP_pos = TMP_obj.transform.position;
        TMP_pos.x = z_x;
        TMP_pos.y = z_y;
        TMP_obj.transform.position = TMP_pos;

        // Children are parented to _parentObj rather than to this manager, then set to the cyan
        // colour at full strength.
        TMP_obj.transform.parent = _parentObj.transform;

        TMP_obj.GetComponent<BloodPointerControl>().SetColorType(2, 1.0f);
    }

    //set
    public void BloodSet(float z_x,float z_y, GameObject z_trace,float z_time)
    {
        _start = new Vector2(z_x, z_y);

        _traceObj = z_trace;

        // Reads the traced object at once, so z_trace must not be null here; the other overload
        // clears tracing instead.
        Vector3 TMP_pos = _traceObj.transform.position;
        _target= new Vector2(TMP_pos.x, TMP_pos.y+1);

        //vHorizonVertical
        _vectorV = false;
        float TMP_wide = Mathf.Abs(_target.x-_start.x);
        float TMP_height = Mathf.Abs(_target.y - _start.y);
        // Equal distances keep the horizontal layout.
        if (TMP_height>TMP_wide)
        {
            _vectorV = true;
        }

        _timer = 0;
        _timerMax = z_time;
        _state = 10;
    }

    public void BloodSet(float z_x, float z_y, float z_tx, float z_ty, float z_time)
    {
        _start = new Vector2(z_x, z_y);
        _traceObj = null;
        _target = new Vector2(z_tx, z_ty);

        //vHorizonVertical
        _vectorV = false;
        float TMP_wide = Mathf.Abs(_target.x - _start.x);
        float TMP_height = Mathf.Abs(_target.y - _start.y);
        if (TMP_height > TMP_wide)
        {
            _vectorV = true;
        }

        _timer = 0;
        _timerMax = z_time;
        _state = 10;
    }

}
