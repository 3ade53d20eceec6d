// Stand-in for Unity's legacy input manager: key, button and axis state set by the host or a test.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
    }

    public static class Input
    {
        // live = what the host set; cur/prev = snapshots taken at each frame's start, for edges.
        static readonly HashSet<string> live = new HashSet<string>(), cur = new HashSet<string>(), prev = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string liveString = "";
        public static string inputString { get; private set; } = "";
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        static string K(KeyCode k) => "k:" + k;
        static string B(string b) => "b:" + b;
        public static void SetKey(KeyCode key, bool down) { if (down) live.Add(K(key)); else live.Remove(K(key)); }
        public static void SetButton(string buttonName, bool down) { if (down) live.Add(B(buttonName)); else live.Remove(B(buttonName)); }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetInputString(string typed) => liveString = typed ?? "";
        internal static void NextFrame()
        {
            prev.Clear(); prev.UnionWith(cur); cur.Clear(); cur.UnionWith(live);
            inputString = liveString; liveString = "";
        }
        internal static void Reset() { live.Clear(); cur.Clear(); prev.Clear(); axes.Clear(); liveString = inputString = ""; mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => cur.Contains(K(key));
        public static bool GetKeyDown(KeyCode key) => cur.Contains(K(key)) && !prev.Contains(K(key));
        public static bool GetKeyUp(KeyCode key) => !cur.Contains(K(key)) && prev.Contains(K(key));
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        static KeyCode Parse(string n) => System.Enum.TryParse<KeyCode>(n, true, out var k) ? k : KeyCode.None;
        public static bool GetButton(string buttonName) => cur.Contains(B(buttonName));
        public static bool GetButtonDown(string buttonName) => cur.Contains(B(buttonName)) && !prev.Contains(B(buttonName));
        public static bool GetButtonUp(string buttonName) => !cur.Contains(B(buttonName)) && prev.Contains(B(buttonName));
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName) switch { > 0 => 1, < 0 => -1, _ => 0 };
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => cur.Any(s => s.StartsWith("k:") || s.StartsWith("b:"));
        public static bool anyKeyDown => cur.Any(s => !prev.Contains(s));
        public static string[] GetJoystickNames() => new string[0];
        public static void ResetInputAxes() { live.Clear(); cur.Clear(); axes.Clear(); }
    }
}
