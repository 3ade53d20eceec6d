using UnityEngine;

/// <summary>
/// _onOverZasha is shared by every platform; it is true for a step if any platform has the player on it.
/// </summary>
public class ZashaPlatform : MonoBehaviour
{
    static public bool _onOverZasha = false;
    bool _onflag = false;
    static float _stepTime = -1f;

    void FixedUpdate()
    {
        bool firstInStep = _stepTime != Time.fixedTime;
        _stepTime = Time.fixedTime;
        if (_onflag)
        {
            _onOverZasha = true;
        }
        else if (firstInStep)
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
