/*
 * Shows a pointer at the top or bottom of the view that follows the target player's x whenever the
 * player is vertically far from the camera and PlayerZasha allows it. Each frame it copies
 * visibility, sprite and material from the player's two renderers onto its own pair. It also
 * copies the player's scale and flips a circle so it points toward the player. A missing or
 * inactive target deactivates the whole object.
 */
using UnityEngine;

public class ZashaTracePointer : MonoBehaviour
{
    public GameObject _camera;
    public GameObject _target;
    public GameObject _body;
    public SpriteRenderer _sprite1;
    public SpriteRenderer _sprite2;

    public SpriteRenderer _targetSprite00;
    public SpriteRenderer _targetSprite01;

    public GameObject _circle;
    bool _active;
    #region Unity Events
    void Awake()
    {

        // Deactivating the object here or in Update stops Update from running, so the pointer
        // stays off until something else re-enables it.
        if (_target == null)
        {
            gameObject.SetActive(false);
            return; ;
        }
        if (_target.activeInHierarchy == false)
        {
            gameObject.SetActive(false);
            return; ;
        }
    }

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        if (_target == null)
        {
            gameObject.SetActive(false);
            return;
        }
        if (_target.activeInHierarchy == false)
        {
            gameObject.SetActive(false);
            return;
        }

        var cp = _camera.transform.position;
        var pp = _target.transform.position;
        var center = pp.y + 1.0f;

        var difY = Mathf.Abs(cp.y - center);
        // Uses the same test as the inset camera: a gap of 10.5 or more between the camera and one
        // unit above the target. Smaller gaps only hide _body.
        if (difY >= 10.5f)
        {
            if (_target.GetComponent<PlayerZasha>().isOutCameraEnable() == false)
            {
                _body.SetActive(false);
                return;
            }
            _body.SetActive(true);
        }
        else
        {
            _body.SetActive(false);
            return;
        }

        // Visibility follows whether each source renderer's object is active. Sprite and material
        // are copied only for renderers that are shown.
        _sprite1.enabled = _targetSprite00.gameObject.activeInHierarchy;
        _sprite2.enabled = _targetSprite01.gameObject.activeInHierarchy;

        if (_sprite1.enabled)
        {
            _sprite1.sprite = _targetSprite00.sprite;
            _sprite1.material = _targetSprite00.material;
        }
        if (_sprite2.enabled)
        {
            _sprite2.sprite = _targetSprite01.sprite;
            _sprite2.material = _targetSprite01.material;
        }

        var posy = 0.0f;
        var dir = 1.0f;
        // Below the camera the pointer sits 8.5 units down; above, 7 units up, with dir=-1. Equal
        // heights never reach here, because difY would then be 1.
        if (pp.y < cp.y)
        {
            posy = cp.y - 8.5f;
            dir = 1.0f;
        }
        if (pp.y > cp.y)
        {
            posy = cp.y + 7.0f;
            dir = -1.0f;
        };

        var cpos = new Vector3(pp.x, posy, 0.0f);
        transform.position = cpos;

        // Copying the target's scale also copies any negative x that mirrors the player sideways.
        var ovs = _target.transform.localScale;
        _body.transform.localScale = ovs;

        var cScale = _circle.transform.localScale;
        // dir=-1 turns the circle upside down when the player is above the camera.
        cScale.y = 2.5f * dir;
        _circle.transform.localScale = cScale;
    }
    #endregion Unity Events
}
