/*
 * A short-lived sprite that shrinks and fades to nothing over half a second and then destroys its
 * own GameObject. Each physics step recomputes a fraction from 1 down to 0. That fraction is
 * applied to the scale and, through SetColorType, to the colour and alpha of this sprite and of an
 * optional core sprite.
 */
using UnityEngine;

public class BloodPointerControl : MonoBehaviour
{
    private float _timer = 0;
    private float _timerMax =0.5f;
    private int _colorType = 0;
    public SpriteRenderer _core;

    private void Awake()
    {
        Vector3 TMP_scale = transform.localScale;
        TMP_scale.x = 0.7f;
        TMP_scale.y = 0.7f;

        transform.localScale = TMP_scale;
    }
    void FixedUpdate()
    {
        _timer += Time.fixedDeltaTime;
        // With _timerMax 0.5, after 0.25 s the fraction is 0.5, giving a scale of 0.35.
        float TMP_par = Mathf.Clamp( 1- (_timer / _timerMax),0.0f,1.0f);

        Vector3 TMP_scale = transform.localScale;
        TMP_scale.x = TMP_par*0.7f;
        TMP_scale.y = TMP_par * 0.7f;

        transform.localScale = TMP_scale;

        SetColorType(_colorType, TMP_par);
        if( TMP_par <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void SetColorType(int z_type, float z_par)
    {
        _colorType = z_type;
        Color TMP_col = GetComponent<SpriteRenderer>().color;
        // Type 0 tints red, 1 green and 2 cyan; any other type keeps the current RGB and only
        // changes alpha.
        if (_colorType == 0)
        {
            TMP_col.r = z_par;
            TMP_col.g = 0.1f * z_par;
            TMP_col.b = 0.1f * z_par; 
        }
        else if(_colorType == 1)
        {
            TMP_col.r = 0.1f * z_par;
            TMP_col.g = z_par;
            TMP_col.b = 0.1f * z_par;
        }
        else if (_colorType == 2)
        {
            TMP_col.r = 0.1f * z_par;
            TMP_col.g = z_par;
            TMP_col.b = z_par;
        }
        TMP_col.a = z_par;
        GetComponent<SpriteRenderer>().color = TMP_col;

        // The core sprite fades at 60% of the main sprite's strength.
        if (_core != null)
        {
            Color _col2 = _core.color;
            _col2.r = z_par*0.6f;
            _col2.g = z_par*0.6f;
            _col2.b = z_par*0.6f;
            _col2.a = z_par*0.6f;
            _core.color = _col2;
        }
    }

}
