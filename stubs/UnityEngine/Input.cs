// Stand-in for Unity's legacy input manager: key, button and axis state set by the host or a test.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, At = 64, LeftBracket = 91, Backslash = 92, RightBracket = 93,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    public static class Input
    {
        // live = what the host set; cur/prev = snapshots taken at each frame's start, for edges.
        static readonly HashSet<string> live = new HashSet<string>(), cur = new HashSet<string>(), prev = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string liveString = "";
        public static string inputString { get; private set; } = "";
        public static Vector3 mousePosition { get; set; }

        static string K(KeyCode k) => "k:" + k;
        static string B(string b) => "b:" + b;
        public static void SetKey(KeyCode key, bool down) { if (down) live.Add(K(key)); else live.Remove(K(key)); }
        public static void SetButton(string buttonName, bool down) { if (down) live.Add(B(buttonName)); else live.Remove(B(buttonName)); }
        public static void SetInputString(string typed) => liveString = typed ?? "";
        internal static void NextFrame()
        {
            prev.Clear(); prev.UnionWith(cur); cur.Clear(); cur.UnionWith(live);
            inputString = liveString; liveString = "";
        }
        internal static void Reset() { live.Clear(); cur.Clear(); prev.Clear(); axes.Clear(); liveString = inputString = ""; mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => cur.Contains(K(key));
        public static bool GetKeyDown(KeyCode key) => cur.Contains(K(key)) && !prev.Contains(K(key));
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        /// <summary>
        /// An unknown key name parses to KeyCode.None, so the string overloads return false here,
        /// where Unity throws an ArgumentException.
        /// </summary>
        static KeyCode Parse(string n) => System.Enum.TryParse<KeyCode>(n, true, out var k) ? k : KeyCode.None;
        public static bool GetButton(string buttonName) => cur.Contains(B(buttonName));
        public static bool GetButtonDown(string buttonName) => cur.Contains(B(buttonName)) && !prev.Contains(B(buttonName));
        /// <summary>
        /// Nothing fills axes, which is private and only cleared, so every axis reads 0 here, and
        /// GetAxisRaw does too; Unity throws an ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName) switch { > 0 => 1, < 0 => -1, _ => 0 };
        public static bool anyKey => cur.Any(s => s.StartsWith("k:") || s.StartsWith("b:"));
        public static bool anyKeyDown => cur.Any(s => !prev.Contains(s));
    }
}
