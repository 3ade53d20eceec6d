/*
 * Moves this object along one Bezier curve from the point given to BloodSet toward a target,
 * spawning a child copy at its position on every physics step. BloodSet places the object and arms
 * state 10. The next FixedUpdate builds the curve from the current local position, and state 11
 * then advances over one second before returning to idle.
 */
using UnityEngine;
using DG.Tweening;
public class BloodPointerManager : MonoBehaviour
{
    public GameObject _parentObj;
    public GameObject _childObj;

    //path
    private int _state = 0;
    private float _timer = 0;
    private float _timerMax = 0;
    private Vector2[] _path;
    private Vector2 _target;

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        switch (_state)
        {
            case 10:
                Vector3 _pos = transform.localPosition;
                // The path starts at localPosition while BloodSet sets the world position; the two
                // match only when the parent applies no transform.
                _path = new Vector2[]
                {
                    new Vector2(_pos.x,_pos.y),
                    new Vector2((_target.x-_pos.x)/2+_pos.x,_pos.y-6),
                    new Vector2(_target.x*1.429f, _pos.y - 4),
                    new Vector2(_target.x,_target.y),
                };

                _timer = 0;
                _timerMax = 1.2f;


                float _difLength = Mathf.Abs(Vector2.Distance(_path[0],_path[3]));

                _timerMax = 1.0f + _difLength / 60;
                // The duration ends up fixed at one second whatever the distance.
                _timerMax = 1.0f;
                _state++;
                break;
            case 11:

                _timer += Time.fixedDeltaTime;
                float _par = Mathf.Clamp(_timer / _timerMax, 0.0f, 1.0f);

                Vector2 _nowPos = UnityCurveUtils.BezierCurve(
                        _path[0].x,_path[0].y,
                        _path[1].x, _path[1].y,
                        _path[2].x, _path[2].y,
                        _path[3].x, _path[3].y, 
                        _par
                    );
                Vector3 _tpos = transform.localPosition;
                _tpos.x = _nowPos.x;
                _tpos.y = _nowPos.y;
                transform.localPosition = _tpos;

                CreateChild();

                // State 0 stops all movement and spawning until BloodSet is called again.
                if (_par >= 1.0f) _state = 0;
                break;
        }
    }

    void CreateChild()
    {
        GameObject TMP_obj = GameObject.Instantiate(_childObj);

        // Each child is placed at this object's world x and y and keeps its own z.
        Vector3 _pos = transform.position;

        Vector3 TMP_pos = TMP_obj.transform.position;
        TMP_pos.x = _pos.x;
        TMP_pos.y = _pos.y;
        TMP_obj.transform.position = TMP_pos;

        TMP_obj.transform.parent = _parentObj.transform;

    }

    public void BloodSet(float z_x, float z_y, float z_targetX = 12.6f, float z_targetY = 13.0f)
    {
        Vector3 Tmp_Pos = transform.position;
        Tmp_Pos.x = z_x;
        Tmp_Pos.y = z_y;
        transform.position = Tmp_Pos;

        _target = new Vector2(z_targetX,z_targetY);
        _state = 10;
    }
}
