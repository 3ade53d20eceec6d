using UnityEngine;
using SpriteGlow;

/// <summary>
/// Copies the parent sprite's colour into this object's glow every frame; needs a parent with a
/// SpriteRenderer.
/// </summary>
public class GlowTrace : MonoBehaviour
{
    private GameObject _parent;
    private SpriteRenderer _parSP;
    private SpriteGlowEffect _mySP;
    
    void Awake()
    {
        _parent=this.transform.parent.gameObject;
        _parSP=_parent.GetComponent<SpriteRenderer>();
        _mySP=GetComponent<SpriteGlowEffect>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs once before the first frame so the glow does not show its default colour.
        trace();
    }

    // Update is called once per frame
    void Update()
    {
        trace();
    }

    void trace()
    {
        Color _col=_parSP.color;
        _mySP.GlowColor=_col;
    }
}
