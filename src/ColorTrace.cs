/*
 * Copies the parent SpriteRenderer's color and enabled flag onto this object's renderer in Awake,
 * Start and every frame. Both renderers must exist.
 */
using UnityEngine;

public class ColorTrace : MonoBehaviour
{

    SpriteRenderer _paSP;
    SpriteRenderer _mySP;

    void Awake()
    {
        _paSP = transform.parent.gameObject.GetComponent<SpriteRenderer>();
        _mySP = GetComponent<SpriteRenderer>();
        trace();
    }
    void Start()
    {
        trace();
    }



    void Update()
    {
        trace();
    }
    void trace()
    {
        Color c = _paSP.color;
        _mySP.color = c;
        _mySP.enabled = _paSP.enabled;
    }
}
