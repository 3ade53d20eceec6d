/*
 * Sets the panel's local y every frame to one of two fixed heights, chosen by the flag that
 * SetAdvatiseMode sets; APMSystemMessage forwards that mode through SetAdvatiseModeFULL.
 */
using ApmDemoPlayCs;
using UnityEngine;
using TMPro;

public class APMSystemMessageFULL : MonoBehaviour
{
    private              bool _isAdv          = true;

    private              float _AdvVertPos     = -0.36f*100;
    private              float _InGameVertPos  = 1.67f*100;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Because this runs every frame, a mode change takes effect on the next frame.
        PosSet();
    }

    private void PosSet()
    {
        var pos = this.transform.localPosition;

        if (_isAdv) {
            pos.y = _AdvVertPos;
        } else {
            pos.y = _InGameVertPos;
        }

        this.transform.localPosition = pos;
    }

    public void SetAdvatiseMode(bool z_on)
    {
        _isAdv = z_on;
    }
}
