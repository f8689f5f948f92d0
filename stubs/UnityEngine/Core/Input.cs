// Stand-in for Unity's engine (UnityEngine): Input, KeyCode, Touch. Keys, buttons, axes, mouse and touches are set by the start or a test for the current frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    /// <summary>
    /// Unity's Touch also carries radius, radiusVariance, altitudeAngle, azimuthAngle and
    /// maximumPossiblePressure; this stub keeps none of them.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Pulse = new HashSet<KeyCode>();
        static readonly HashSet<string> s_ButtonHeld = new HashSet<string>();
        static readonly HashSet<string> s_ButtonDown = new HashSet<string>();
        static readonly HashSet<string> s_ButtonUp = new HashSet<string>();
        static readonly HashSet<string> s_ButtonPulse = new HashSet<string>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static readonly HashSet<string> s_PulseAxes = new HashSet<string>();
        static Touch[] s_Touches = new Touch[0];
        static bool s_PulseTouches;

        // ---- for the start and tests ----

        // Presses a key for the coming frame: down and held in it, released (up) in the frame after.
        public static void PressKey(KeyCode key)
        {
            if (s_Held.Add(key)) s_Down.Add(key);
            s_Pulse.Add(key);
        }

        // Holds a key down (true) or releases it (false) until changed again.
        public static void SetKey(KeyCode key, bool down)
        {
            s_Pulse.Remove(key);
            if (down) { if (s_Held.Add(key)) s_Down.Add(key); }
            else if (s_Held.Remove(key)) s_Up.Add(key);
        }

        // Presses a key named as Unity names it (KeyCode name like "Return" or key name like "return").
        public static bool PressKey(string name)
        {
            KeyCode k;
            if (!TryKeyFromName(name, out k) && (name == null || name.Length == 0 || !char.IsLetter(name[0]) || !Enum.TryParse(name, true, out k))) return false;
            PressKey(k);
            return true;
        }

        public static void PressButton(string buttonName)
        {
            if (s_ButtonHeld.Add(buttonName)) s_ButtonDown.Add(buttonName);
            s_ButtonPulse.Add(buttonName);
        }

        public static void SetButton(string buttonName, bool down)
        {
            s_ButtonPulse.Remove(buttonName);
            if (down) { if (s_ButtonHeld.Add(buttonName)) s_ButtonDown.Add(buttonName); }
            else if (s_ButtonHeld.Remove(buttonName)) s_ButtonUp.Add(buttonName);
        }

        // Sets an axis; with forOneFrame it returns to 0 after the coming frame.
        public static void SetAxis(string axisName, float value, bool forOneFrame = false)
        {
            s_Axes[axisName] = value;
            if (forOneFrame) s_PulseAxes.Add(axisName); else s_PulseAxes.Remove(axisName);
        }

        public static void SetTouches(bool forOneFrame, params Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
            s_PulseTouches = forOneFrame;
        }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        // Called by the player loop at the end of each frame.
        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (var k in s_Pulse) if (s_Held.Remove(k)) s_Up.Add(k);
            s_Pulse.Clear();
            s_ButtonDown.Clear();
            s_ButtonUp.Clear();
            foreach (var b in s_ButtonPulse) if (s_ButtonHeld.Remove(b)) s_ButtonUp.Add(b);
            s_ButtonPulse.Clear();
            foreach (var a in s_PulseAxes) s_Axes[a] = 0f;
            s_PulseAxes.Clear();
            if (s_PulseTouches) { s_Touches = new Touch[0]; s_PulseTouches = false; }
        }

        // ---- Unity's API ----

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        /// <summary>
        /// An unknown button name gives false here and in the two lines below, unlike Unity, which
        /// throws an ArgumentException for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_ButtonHeld.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_ButtonDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_ButtonUp.Contains(buttonName); }

        /// <summary>
        /// An axis never set gives 0 here, unlike Unity, which throws for an axis not set up in the
        /// Input Manager; the value also comes back exactly as set, with none of the sensitivity
        /// and gravity smoothing Unity applies to key-driven axes.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out var v) ? v : 0f; }
        /// <summary>
        /// Only the sign survives: 0.4 gives 1 and -0.2 gives -1, whereas Unity's GetAxisRaw
        /// returns a joystick or mouse axis unsmoothed but with its magnitude.
        /// </summary>
        public static float GetAxisRaw(string axisName) { var v = GetAxis(axisName); return v > 0f ? 1f : v < 0f ? -1f : 0f; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// In Unity, mousePosition, mouseScrollDelta and acceleration are read-only and follow the
        /// device; here they are settable and hold whatever was last set.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { return s_Held.Count > 0 || s_ButtonHeld.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_ButtonDown.Count > 0; } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        /// <summary>
        /// This is always true in this stub, unlike Unity, where it depends on the device.
        /// </summary>
        public static bool touchSupported { get { return true; } }

        // Names of connected joysticks, set by the start or a test.
        public static string[] joystickNames { get; set; } = new string[0];
        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

        public static void ResetInputAxes()
        {
            foreach (var k in s_Axes.Keys.ToList()) s_Axes[k] = 0f;
            s_Held.Clear();
            s_Down.Clear();
            s_Pulse.Clear();
            s_ButtonHeld.Clear();
            s_ButtonDown.Clear();
            s_ButtonPulse.Clear();
        }

        static KeyCode KeyFromName(string name)
        {
            if (TryKeyFromName(name, out var k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static readonly Dictionary<string, KeyCode> s_Names = BuildNames();

        static Dictionary<string, KeyCode> BuildNames()
        {
            var d = new Dictionary<string, KeyCode>();
            for (char c = 'a'; c <= 'z'; c++) d[c.ToString()] = KeyCode.A + (c - 'a');
            for (int i = 0; i <= 9; i++) { d[i.ToString()] = KeyCode.Alpha0 + i; d["[" + i + "]"] = KeyCode.Keypad0 + i; }
            for (int i = 1; i <= 15; i++) d["f" + i] = KeyCode.F1 + (i - 1);
            for (int i = 0; i <= 6; i++) d["mouse " + i] = KeyCode.Mouse0 + i;
            for (int b = 0; b < 20; b++)
            {
                d["joystick button " + b] = KeyCode.JoystickButton0 + b;
                for (int j = 1; j <= 8; j++) d["joystick " + j + " button " + b] = KeyCode.Joystick1Button0 + (j - 1) * 20 + b;
            }
            var named = new (string, KeyCode)[]
            {
                ("backspace", KeyCode.Backspace), ("tab", KeyCode.Tab), ("clear", KeyCode.Clear), ("return", KeyCode.Return), ("pause", KeyCode.Pause),
                ("escape", KeyCode.Escape), ("space", KeyCode.Space), ("delete", KeyCode.Delete), ("up", KeyCode.UpArrow), ("down", KeyCode.DownArrow),
                ("right", KeyCode.RightArrow), ("left", KeyCode.LeftArrow), ("insert", KeyCode.Insert), ("home", KeyCode.Home), ("end", KeyCode.End),
                ("page up", KeyCode.PageUp), ("page down", KeyCode.PageDown), ("[.]", KeyCode.KeypadPeriod), ("[/]", KeyCode.KeypadDivide),
                ("[*]", KeyCode.KeypadMultiply), ("[-]", KeyCode.KeypadMinus), ("[+]", KeyCode.KeypadPlus), ("enter", KeyCode.KeypadEnter), ("equals", KeyCode.KeypadEquals),
                ("numlock", KeyCode.Numlock), ("caps lock", KeyCode.CapsLock), ("scroll lock", KeyCode.ScrollLock), ("right shift", KeyCode.RightShift),
                ("left shift", KeyCode.LeftShift), ("right ctrl", KeyCode.RightControl), ("left ctrl", KeyCode.LeftControl), ("right alt", KeyCode.RightAlt),
                ("left alt", KeyCode.LeftAlt), ("right cmd", KeyCode.RightCommand), ("left cmd", KeyCode.LeftCommand), ("alt gr", KeyCode.AltGr),
                ("help", KeyCode.Help), ("print screen", KeyCode.Print), ("sys req", KeyCode.SysReq), ("break", KeyCode.Break), ("menu", KeyCode.Menu),
                ("!", KeyCode.Exclaim), ("\"", KeyCode.DoubleQuote), ("#", KeyCode.Hash), ("$", KeyCode.Dollar), ("&", KeyCode.Ampersand), ("'", KeyCode.Quote),
                ("(", KeyCode.LeftParen), (")", KeyCode.RightParen), ("*", KeyCode.Asterisk), ("+", KeyCode.Plus), (",", KeyCode.Comma), ("-", KeyCode.Minus),
                (".", KeyCode.Period), ("/", KeyCode.Slash), (":", KeyCode.Colon), (";", KeyCode.Semicolon), ("<", KeyCode.Less), ("=", KeyCode.Equals),
                (">", KeyCode.Greater), ("?", KeyCode.Question), ("@", KeyCode.At), ("[", KeyCode.LeftBracket), ("\\", KeyCode.Backslash),
                ("]", KeyCode.RightBracket), ("^", KeyCode.Caret), ("_", KeyCode.Underscore), ("`", KeyCode.BackQuote),
            };
            foreach (var (n, k) in named) d[n] = k;
            return d;
        }

        static bool TryKeyFromName(string name, out KeyCode key)
        {
            key = KeyCode.None;
            return name != null && s_Names.TryGetValue(name.ToLowerInvariant(), out key);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
        JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
        JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
        Joystick1Button0 = 350, Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353, Joystick1Button4 = 354,
        Joystick1Button5 = 355, Joystick1Button6 = 356, Joystick1Button7 = 357, Joystick1Button8 = 358, Joystick1Button9 = 359,
        Joystick1Button10 = 360, Joystick1Button11 = 361, Joystick1Button12 = 362, Joystick1Button13 = 363, Joystick1Button14 = 364,
        /// <summary>
        /// The enum stops after Joystick1Button19 here, while Unity's KeyCode also names
        /// Joystick2Button0 through Joystick8Button19; the name table still yields keys for those
        /// joysticks, but as unnamed numbers past this end.
        /// </summary>
        Joystick1Button15 = 365, Joystick1Button16 = 366, Joystick1Button17 = 367, Joystick1Button18 = 368, Joystick1Button19 = 369,
    }
}
