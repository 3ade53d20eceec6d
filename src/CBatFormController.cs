/*
 * Builds a formation of eight bat objects as children of this object and keeps them bobbing in a
 * staggered wave. Start reads the shot direction from the ChargeBat component and picks the upward
 * or sideways bat prefab. It places each copy at a fixed offset and flips sideways ones to face
 * the direction of travel. Update then swings each bat along one axis away from that offset.
 */
using UnityEngine;
using DG.Tweening;

public class CBatFormController : MonoBehaviour
{

    public GameObject[] _bats;


    //::private
    //--
    private GameObject[] _batsIn;
    private DG.Tweening.Sequence[] _batLoop;
    private bool[] _fin;
    /// <summary>
    /// Eight local x,y offsets, one per bat; the row index matches the bat index.
    /// </summary>
    float[,] _basePos = new float[,] {
       {0.50f,0.15f },
       {0.15f,0.11f },
       {-0.34f,0.73f },
       {-0.73f,-0.08f },
       {0.63f,0.47f },
       {0.40f,-0.50f },
       {0.03f,0.61f },
       {-0.14f,0.28f }
  };

    private float _localTime;


    public bool _TopShot = false;
    // Start is called before the first frame update
    void Start()
    {
        // Must not exceed the eight rows of _basePos.
        int _batnum = 8;
        _batLoop = new DG.Tweening.Sequence[_batnum];
        _fin = new bool[_batnum];
        _batsIn = new GameObject[_batnum];

        _TopShot = false;
        if (GetComponent<ChargeBat>().getVDir() > 0)
        {
            _TopShot = true;
        }


        _direction = GetComponent<ChargeBat>().getDir();
        for (int i = 0; i < _batnum; i++)
        {
            int _form = 0;
            if (_TopShot == true)
            {
                _form = 2;
            }
            else
            {
                _form = 1;
            }
            GameObject  _tmp= GameObject.Instantiate(_bats[_form], transform.position, Quaternion.identity);
            _tmp.transform.parent = transform;

            Vector3 _posnow = _tmp.transform.localPosition;
            _posnow.x = _basePos[i, 0];
            _posnow.y = _basePos[i, 1];
            _tmp.transform.localPosition = _posnow;

            _tmp.GetComponent<Animator>().Play("shot");

            _batsIn[i] = _tmp;

            if (_TopShot == false)
            {
                //進行方向向きに
                Vector3 _scale = _tmp.transform.localScale;
                float _scalex = Mathf.Abs(_scale.x);
                if (_direction > 0)
                {
                    // A positive direction makes scale.x negative, mirroring the sprite.
                    _scalex = -1 * _scalex;
                }
                _scale.x = _scalex;
                _tmp.transform.localScale = _scale;
            }


        }

        _localTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _localTime += Time.deltaTime;

        int _loopnum = _batsIn.Length;
        for (int i = 0; i < _loopnum; i++)
        {
            float _loopTime = 0.5f;
            // Each bat lags 0.05 s behind the previous one in a 0.5 s cycle: at 0.3 s, bat 2 has
            // fraction 0.8.
            float _par = (_localTime + i * 0.05f) / _loopTime;
            for (;_par > 1.0f;)
            {
                _par -= 1.0f;
            }
            // Half a sine turn rises from 0 to 1 and back, so each bat moves up to one unit out
            // from its base and returns without crossing to the other side.
            float _mag = Mathf.Sin(_par * Mathf.PI);

            Vector3 _posnow = _batsIn[i].transform.localPosition;
            // Upward shots sway on x and sideways shots on y.
            if (_TopShot)
            {
                _posnow.x = _basePos[i, 0] + _mag * 1;
            }
            else
            {
                _posnow.y = _basePos[i, 1] + _mag * 1;
            }
            _batsIn[i].transform.localPosition = _posnow;
        }
    }


    /// <summary>
    /// Set in Start from ChargeBat.getDir(); a positive value mirrors the sideways bats.
    /// </summary>
    public float _direction = 1;//左右方向


}
