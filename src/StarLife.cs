/*
 * Launches a star sprite upward with a set horizontal speed, spins it the way it travels, fades it
 * over its last second and destroys it when its life runs out. StarSetUp places, scales and
 * launches it and plays a sound that also plays on every collision.
 */
using UnityEngine;

public class StarLife : MonoBehaviour
{
    public SpriteRenderer _body;
    public float _LifeTime = 1.1f;
    private float _Life = 1.11f;
    private float _HVector = 1.0f;



    // Start is called before the first frame update
    void Start()
    {
        _Life = _LifeTime;

    }

    // Update is called once per frame
    void Update()
    {
        _Life -= Time.deltaTime;

        // Alpha equals remaining life, so a _LifeTime above 1 keeps the star opaque until one
        // second remains.
        if(_Life < 1.0f)
        {
            float w_Alpha = _Life;
            if(w_Alpha <= 0.0f) { w_Alpha = 0.0f; }
            Color col = _body.color;
            col.a = w_Alpha;
            _body.color = col;
        }

        RotateStar();


        if (_Life < 0.0f) {
            Destroy(this.gameObject);
        }

    }


    void PhysicsSetup() //物理的反射をセットアップ
    {
        Rigidbody2D Rb = gameObject.GetComponent<Rigidbody2D>();
        Vector3 Velocity = new Vector3(_HVector, 15.0f, 0.0f); //横は固定
        Rb.velocity = Velocity;

    }

    void RotateStar()
    {
        Rigidbody2D Rb = gameObject.GetComponent<Rigidbody2D>();
        // Spin follows the current horizontal velocity; zero velocity counts as leftward.
        if ( Rb.velocity.x >0.0f)
        {
            _HVector = Mathf.Abs(_HVector);
        } else
        {
            _HVector = -Mathf.Abs(_HVector);
        }

        // Turns by a third of the horizontal speed in degrees each frame, clockwise when moving
        // right: a speed of 3 gives 1 degree per frame.
        _body.transform.Rotate(new Vector3(0.0f ,0.0f , -(_HVector / 3.0f)));
    }


    public void StarSetUp (Sprite z_sp , float z_h , float z_scale ,  float z_x , float z_y)
    {
        this.transform.position = new Vector3(z_x, z_y, 0.0f);
        // z_h also becomes the z scale.
        this.transform.localScale = new Vector3(z_scale, z_scale, z_h);

        _body.sprite = z_sp;

        _HVector = z_h;
        Rigidbody2D Rb = gameObject.GetComponent<Rigidbody2D>();
        Vector3 Velocity = new Vector3(_HVector, 15.0f, 0.0f); //横は固定
        Rb.velocity = Velocity;

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Star00", 0);

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("Star00", 0);
    }
}
