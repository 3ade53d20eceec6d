/*
 * Pulses the object's x and y scale each time ActionRun is called, timed by FixedUpdate. It grows
 * linearly from 1 to 1.5 over 0.1 s, then shrinks back to 1 over 0.25 s, leaving z untouched.
 * Phase 0 is idle: the timer keeps counting but nothing reads it until ActionRun resets it.
 * Calling ActionRun during a pulse restarts the pulse from scale 1.
 */
using UnityEngine;

public class ZoomAnimation : MonoBehaviour
{
    float _timer = 0.0f;
    int _phase = 0;
    private void FixedUpdate()
    {
        Proc();

        
    }
    void Proc()
    {
        _timer += Time.fixedDeltaTime;

        switch (_phase)
        {
            case 0:
                break;

            case 1:
                {
                    // For example, at _timer=0.05 sp is 0.5 and the scale is 1.25. Clamping sp
                    // keeps a late step from overshooting 1.5.
                    var sp = _timer / 0.1f;
                    if (sp > 1.0f)
                    {
                        sp = 1.0f;
                    }
                    var sc = 1.0f + 0.5f * sp;
                    Vector3 s = this.transform.localScale;
                    s.x = sc;
                    s.y = sc;

                    // The last step writes exactly 1.5 and zeroes the timer, so phase 2 starts its
                    // own 0.25 s from the peak.
                    if (_timer >= 0.1f)
                    {
                        s.x = 1.5f;
                        s.y = 1.5f;
                        _timer = 0.0f;
                        _phase = 2;
                    }

                    this.transform.localScale = s;
                }
                break;
            case 2:
                {
                    var sp = (_timer /0.25f);
                    if ( sp > 1.0f)
                    {
                        sp = 1.0f;
                    }
                    // For example, at _timer=0.125 sp is 0.5, giving 1.25. The final step snaps to
                    // 1 and returns to idle.
                    var sc = 1.5f - 0.5f * sp;
                    Vector3 s = this.transform.localScale;
                    s.x = sc;
                    s.y = sc;

                    if (_timer >= 0.25f)
                    {
                        s.x = 1.0f;
                        s.y = 1.0f;
                        _timer = 0.0f;
                        _phase = 0;
                    }

                    this.transform.localScale = s;



                }
                break;
        }
    }
    public void ActionRun()
    {
        _timer = 0.0f;
        _phase = 1;
    }
}
