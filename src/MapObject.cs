/*
 * Base behaviour for map objects that fall under gravity through Controller2DEN. Start caches the
 * controller, disables flying and finds the GameDirector. FixedUpdate then runs the overridable
 * LocalPysics, except while the director is paused or blocking progress. Objects of type 0 or 1
 * also damage a BatServant they touch.
 */
using UnityEngine;

public class MapObject : MonoBehaviour
{
    // マップオブジェクトの形態0はバット(天敵)
    public int _mapObjectType;
    protected Controller2DEN controller;
    protected Vector2 _velocity;
    protected float _gravity;
    protected bool _fallen;         // マップの浮く場所を知らせるためにセット
    protected GameDirector _director;

    protected void Start()
    {
        controller = GetComponent<Controller2DEN>();
        controller._flying = false;
        _velocity = new Vector2();
        // -(16 / 0.4²) = -100 units/s²; falling from rest, the vertical speed reaches -10 after
        // 0.1 s.
        _gravity = -(16.0f / Mathf.Pow(0.4f, 2.0f));
        getDirector();
    }

    protected void FixedUpdate()
    {
        // A GameObject named "Director" with a GameDirector must exist; otherwise _director stays
        // null and this call throws.
        if (_director.isPause())
        {
            return;
        }
        if (_director.isProggressBlock())
        {
            return;
        }
        LocalPysics();
     }

    protected void getDirector()
    {
        GameObject work = GameObject.Find("Director");
        if(work)
        {
            _director = work.GetComponent<GameDirector>();
        }
    }

    public int GetObjectType()
    {
        return _mapObjectType;
    }

    public void SetObjType(int z_type)
    {
        _mapObjectType = z_type;
    }

    // 派生クラスで物理演算
    protected virtual void LocalPysics()
    {
            // Horizontal speed is reset every step, so only gravity moves the object. Vertical
            // speed is zeroed on the ground so it cannot build up while resting.
            _velocity.x = 0;
            if (controller.collisions.below==true)
            {
                _velocity.y = 0;
            }
            else
            {
                _velocity.y += _gravity * Time.fixedDeltaTime;
            }
            controller.Move(_velocity * Time.fixedDeltaTime,false);
    }

    // コリジョンチェック
    private void OnTriggerEnter2D(Collider2D collision)
    {
            // バットの場合
        if (_mapObjectType == 0 || _mapObjectType == 1)
        {
            // Types 0 and 1 apply 1 damage when entering a trigger tagged "Wall" that carries a
            // BatServant.
            if (collision.tag == "Wall")
            {
                BatServant work = collision.GetComponent<BatServant>();
                if (work)
                {
                    work.Damage(1);
                }
            }
        }
    }

    public bool isFallen()
    {
        return _fallen;
    }

}
