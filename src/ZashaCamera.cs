/*
 * Turns on a secondary camera, a UI inset image and a light when the target player is far above or
 * below the main camera's view. Otherwise all three are kept off. When the inset shows, it is
 * placed at the top or bottom of the UI at the player's mapped x, and the matching up or down
 * marker is lit. The camera's local y is also adjusted from the player's height.
 */
using UnityEngine;

public class ZashaCamera : MonoBehaviour
{
    float _xxx = 36.4f;
    public Camera _MainCamera;
    Camera _camera;
    public GameObject _target;
    public PlayerZasha _zasha;
    public GameObject _light;
    public GameObject _ViewImage;
    public GameObject _up;
    public GameObject _down;
    // Start is called before the first frame update
    void Awake()
    {
        _camera = GetComponent<Camera>();
        _camera.enabled = false;
        _ViewImage.SetActive(false);
        _light.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        if (_target.activeInHierarchy==false)
        {
            _camera.enabled = false;
            _ViewImage.SetActive(false);
            _light.SetActive(false);
            return;
        }

        var cp = _MainCamera.transform.position;
        var pp = _target.transform.position;
        // Distance is measured to a point one unit above the target's origin.
        var center = pp.y + 1.0f;

        var difY = Mathf.Abs(cp.y - center);
        // For example, with the main camera at y=30 and the target at y=15, center is 16 and difY
        // is 14, so the inset may show if PlayerZasha allows it.
        if ( difY >= 10.5f )
        {
            if (_target.GetComponent<PlayerZasha>().isOutCameraEnable() == false)
            {
                _camera.enabled = false;
                _ViewImage.SetActive(false);
                _light.SetActive(false);
                return;
            }
        }
        else
        {
            // Within 10.5 units the inset is hidden regardless of what PlayerZasha reports.
            _camera.enabled = false;
            _ViewImage.SetActive(false);
            _light.SetActive(false);
            return;
        }

        _camera.enabled = true;
        _ViewImage.SetActive(true);
        _light.SetActive(true);

        // Maps world x to UI x at 37 world units per 1280 UI units. For example, pp.x=18.5 gives
        // 640.
        var x = pp.x * 1280.0f / 37.0f;
        var y = 210.0f;

        var upY = -258.0f;
        // When the player is below the main camera, the inset goes to y=-258 with the down marker.
        // Otherwise it sits at y=210 with the up marker.
        if (pp.y < cp.y)
        {
            y = upY;
            _up.SetActive(false);
            _down.SetActive(true);
        }
        else
        {
            _up.SetActive(true);
            _down.SetActive(false);
        }
        var pPostion = _ViewImage.GetComponent<UnityEngine.UI.Image>().rectTransform.localPosition;
        pPostion.x = x;
        pPostion.y = y;
        _ViewImage.GetComponent<UnityEngine.UI.Image>().rectTransform.localPosition = pPostion;

        var cpos = transform.localPosition;
             // Only a target height above zero changes the local y; at or below zero the previous
             // y is kept. Above 20 the camera drops by the excess: pp.y=23 gives 1.5-3 = -1.5.
             if (pp.y > 0.0f)
        {
            if (pp.y > 20.0f)
            {
                var wy = pp.y - 20.0f;
                cpos.y = 1.5f - wy;
            }
            else
            {
                cpos.y = 1.5f;
            }



        }

        transform.localPosition = cpos;
    }

    /// <summary>
    /// Passing true fetches the Camera component first, so this works when _camera has not been
    /// assigned yet.
    /// </summary>
    public void CameraDisenable(bool z_isInit = false)
    {
        if ( z_isInit)
        {
            _camera = GetComponent<Camera>();
        }
        _camera.enabled = false;
        _ViewImage.SetActive(false);
        _light.SetActive(false);
    }
}
