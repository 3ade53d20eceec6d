using UnityEngine;

/// <summary>
/// _onOverZasha is shared by every platform, so the last one to run FixedUpdate decides its value
/// for that step.
/// </summary>
public class ZashaPlatform : MonoBehaviour
{
    static public bool _onOverZasha = false;
    bool _onflag = false;

    void FixedUpdate()
    {
        if (_onflag)
        {
            _onOverZasha = true;
        }
        else
        {
            _onOverZasha = false;
        }
        // Cleared after publishing so the flag only reflects OnTriggerStay2D calls received since
        // the previous physics step.
        _onflag = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            _onflag = true;
        }
    }
}
