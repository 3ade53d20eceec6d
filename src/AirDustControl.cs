/*
 * Animates one dust mote that spawns at a random point in a square around a territory center,
 * drifts sideways, swells and brightens, then fades over a random lifetime and respawns when that
 * lifetime ends. BaseInit draws the per-life values. FixedUpdate advances them while the director
 * is not paused. SetTerritory moves the square and restarts the mote.
 */
using UnityEngine;

public class AirDustControl : MonoBehaviour
{
    private float _maxSize = 0.5f;
    private float _angle;
    private float _speed;
    private float _life;
    private float _lifeMax;
    private Vector2 _territory;
    private Vector2 _moveDirection;
    private float _interval;
    private GameDirector _director;
    private Color _baseColor;
    private SpriteRenderer _sprite;
    private Vector2 _territryRange;
    private SunRay _sunRay;

    void Awake()
    {
        // A scene object named Director must carry a GameDirector, because FixedUpdate asks it
        // about pause on every tick.
        _director = GameObject.Find("Director").GetComponent<GameDirector>();
        _sprite = GetComponent<SpriteRenderer>();
        SetTerritory(0.0f, 0.0f, -4.0f, 4.0f);
    }

    void BaseInit()
    {
        // Half of the motes take headings of 45–135 degrees and half take 225–315. With the
        // sin/cos pairing below, these lean right and left, and the vertical part stays within
        // ±0.71.
        if (UnityEngine.Random.value > 0.5f)
        {
            _angle = Random.Range(45.0f, 135f);
        }
        else
        {
            _angle = Random.Range(225f, 315f);
        }
        _speed = Random.Range(0.2f, 0.5f);
        _lifeMax = Random.Range(1.0f, 3.0f);
        _maxSize = Random.Range(0.02f, 0.1f);
        _life = 0.0f;

        float z_x;
        float z_y;

        z_x = _territory.x + Random.Range(_territryRange.x, _territryRange.y);
        z_y = _territory.y + Random.Range(_territryRange.x, _territryRange.y);
        Vector3 pos = transform.position;
        pos.x = z_x;
        pos.y = z_y;

        this.transform.position = pos;

        Vector3 scale = this.transform.localScale;
        scale.x = 0.0f;
        scale.y = 0.0f;
        this.transform.localScale = scale;

        Color color = this.GetComponent<SpriteRenderer>().color;
        color.r = 0.0f;
        color.g = 0.0f;
        color.b = 0.0f;
        this.GetComponent<SpriteRenderer>().color = color;

        float z_angle = _angle * (Mathf.PI / 180.0f);

        // The angle is measured from +y: sin gives x and cos gives y. So 90 degrees gives (1, 0),
        // a pure rightward drift.
        _moveDirection = new Vector2(Mathf.Sin(z_angle), Mathf.Cos(z_angle));

        _interval = Random.Range(1.0f, 3.0f);
        _interval = 0.0f;

        _baseColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        float z_tmp = Random.Range(0.3f, 1.0f);
        _baseColor.r = z_tmp;
        _baseColor.g = z_tmp;
        _baseColor.b = z_tmp;
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (_director.isPause())
        {
            return;
        }
        _interval -= Time.fixedDeltaTime;
        if (_interval > 0.0f)
        {
            return;
        }
        _life += Time.fixedDeltaTime;

        if (_life >= _lifeMax)
        {
            BaseInit();
            return;
        }

        // t follows half a sine wave over the lifetime: 0 at spawn, 1 at the midpoint and 0 again
        // at the end. For example, life 1.0 of lifeMax 2.0 gives t = 1, so the scale is 0.1 +
        // _maxSize and the colour is 0.4 times the grey level.
        float t = Mathf.Sin(_life / _lifeMax * Mathf.PI);
        Vector3 pos = this.transform.position;
        pos.x += _moveDirection.x * Time.fixedDeltaTime * _speed;
        pos.y += _moveDirection.y * Time.fixedDeltaTime * _speed;
        this.transform.position = pos;

        Vector3 scale = this.transform.localScale;
        scale.x = 0.1f + (t * _maxSize);
        scale.y = 0.1f + (t * _maxSize);
        this.transform.localScale = scale;

        Color color = GetComponent<SpriteRenderer>().color;
        color.r = t * _baseColor.r * 0.4f;
        color.g = t * _baseColor.g * 0.4f;
        color.b = t * _baseColor.b * 0.4f;
        GetComponent<SpriteRenderer>().color = color;

        // The lit colour has already been written. Inside a sun ray it is overwritten with black
        // in the same tick.
        if(SunCheck())
        {
            color.r = 0.0f;
            color.g = 0.0f;
            color.b = 0.0f;
            GetComponent<SpriteRenderer>().color = color;
        }
    }
    public void SetTerritory(float z_x, float z_y, float z_tmin, float z_tmax)
    {
        _territory = new Vector2(z_x, z_y);
        _territryRange = new Vector2(z_tmin, z_tmax);
        BaseInit();
    }
    public void TimerGain(float z_time)
    {
        // Any remaining delay is used up first, and whatever negative balance _interval then holds
        // is added to _life. For example, _interval 0 and z_time 0.5 gives _interval -0.5 and
        // _life +0.5.
        _interval -= z_time;
        if (_interval < 0.0f)
            _life += -_interval;
    }

    public void MaskInteractionNone()
    {
        _sprite.maskInteraction = SpriteMaskInteraction.None;
    }
    public void MaskInteractionInside()
    {
        _sprite.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
    }
    public void MaskInteractionOutside()
    {
        _sprite.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
    }
    public void SetSunRay(SunRay z_sun)
    {
        _sunRay = z_sun;
    }
    private bool SunCheck()
    {
        if (_sunRay && _sunRay.SunShinePT(this.gameObject))
        {
            return true;
        }
        return false;
    }
}
