/*
 * Hides the mouse pointer after it has stayed still for two seconds and shows it again as soon as
 * it moves. A single instance is kept alive across scene loads. Each frame compares the mouse
 * position with last frame's value in _pos, and _timer counts the still time. Through user32's
 * SetCursorPos it can also move the pointer to (1,1) at startup and, optionally, when hiding it.
 */
using UnityEngine;

public class VisibleCursor : SingletonMonoBehaviour<VisibleCursor>
{
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern bool SetCursorPos(int x, int y);
    void Awake()
    {
        SetCursorPos(1,1);
    }
    void Start()
    {
        // Copies created when a scene loads again destroy themselves, so only the singleton
        // instance survives to run Update.
        if (this != SingletonMonoBehaviour<VisibleCursor>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            _pos = Input.mousePosition;
        }
    }
    Vector3 _pos;
    Vector3 _posResv;
    float _timer=0.0f;
    public bool _CursolPositionReset = false;
    void Update()
    {
       if( Cursor.visible)
        {
            var now = Input.mousePosition;
            if ( now == _pos )
            {
                _timer += Time.deltaTime;
            }
            else
            {
                _timer = 0.0f;
            }

            // For example, at 60 fps about 120 motionless frames trigger the hide. The timer then
            // restarts from zero.
            if ( _timer >= 2.0f)
            {
                _posResv = now;
                if (_CursolPositionReset)
                {
                    SetCursorPos(1, 1);
                }
                Cursor.visible = false;
                _timer = 0.0f;
            }
        }
       else
        {
            // While the pointer is hidden, any movement since the last frame shows it again
            // immediately.
            if( Input.mousePosition != _pos )
            {
                _timer = 0.0f;
                Cursor.visible = true;
            }
        }

        _pos = Input.mousePosition;
    }
}
