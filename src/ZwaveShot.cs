/*
 * Moves a charged wave shot in a straight line each physics step, vertically or horizontally. The
 * shot is removed after travelling 6 units from where it started, on touching a block, or on a
 * tutorial restart. Start finds the Director and stores the spawn position. setDirection chooses
 * between the horizontal and vertical child visuals and mirrors the x scale for leftward shots.
 */
using UnityEngine;

public class ZwaveShot : ChargeBat
{
    Vector3 _startPos;

    void Start()
    {
        // When no object named Director exists, _director is left unchanged, and FixedUpdate reads
        // it on every step.
        GameObject dobj = GameObject.Find("Director");

        if ( dobj)
        {
            _director = dobj.GetComponent<GameDirector>();
        }

        _startPos = transform.position;
    }

    void FixedUpdate()
    {
        
        if ( _director.isTutrialRestart())
        {
            Destroy(this.gameObject);
            return;
        }

     // While progress is blocked the shot freezes completely: no countdown, no movement and no
     // range check.
     if (_director.isProggressBlock())
        {
            return;
        }

        // A block contact ends the shot with its end particle before any further movement.
        if (_onBlock)
        {
            putEndParticle();
            Destroy(this.gameObject);
            return;
        }

        _startCount--;

        // After _startCount reaches zero, the collider is resized to its full size. Because the
        // count keeps decreasing, the resize repeats every later step. Vertical shots get width
        // 1.459 and an x offset of 0.001.
        if (_startCount <= 0)
        {
            var size = _colider.size;
            if (_vDirection > 0.0f)
            {
                size.x = 1.459f;
                var offset = _colider.offset;
                offset.x = 0.001f;
                _colider.offset = offset;
            }
            else
            {
                size.x = 1.5f;
            }

            size.y = 1.5f;
            _colider.size = size;
        }

        var pos = transform.position;

        // Any nonzero vertical direction takes priority; horizontal motion is used only when
        // _vDirection is exactly zero.
        if (_vDirection != 0.0f)
        {
            pos.y += _speed * Time.fixedDeltaTime * _vDirection;
        }
        else
        {
            pos.x += _speed * Time.fixedDeltaTime * _direction;
        }


        transform.position = pos;



        var difDis = Vector3.Distance(_startPos, pos );
        // Distance is a straight line from _startPos, so the range is 6 units in either axis.
        if (difDis>=6.0f)
        {
            Destroy(this.gameObject);
        }
    }
    public override void  setDirection(float z_dir,float z_vdir)
    {
        base.setDirection(z_dir, z_vdir);
        var scale = transform.localScale;
        // Taking the absolute value first makes the sign depend only on _direction, so repeated
        // calls do not flip the shot back and forth.
        scale.x = Mathf.Abs(scale.x);
        // Relies on child order: child 0 is the horizontal visual and child 1 the vertical one.
        var h = this.transform.GetChild(0).gameObject;
        var v = this.transform.GetChild(1).gameObject;

        if ( _vDirection != 0.0f)
        {
            h.SetActive(false);
            v.SetActive(true);
        }
        else
        {
            h.SetActive(true);
            v.SetActive(false);
        }

        if ( _direction < 0.0f)
        {
            scale.x *= -1.0f;
        }
        transform.localScale = scale;


    }
}
