// Stand-in for the Unity engine (not Unity itself): keys, mouse, axes and touches, all set by
// the host between frames. A key held this frame and not the last is "down"; the reverse, "up".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadDivide, KeypadEnter, KeypadEquals, KeypadMinus, KeypadMultiply, KeypadPeriod, KeypadPlus,
        AltGr, Ampersand, Asterisk, At, BackQuote, Backslash, Backspace, Break, CapsLock, Caret, Clear,
        Colon, Comma, Delete, Dollar, DoubleQuote, Equals, Escape, Exclaim, Greater, Hash, Less, Minus,
        Period, Plus, Question, Quote, Semicolon, Slash, Space, Tab, Underscore,
        LeftParen, RightParen, LeftBracket, RightBracket, Return,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        LeftAlt, RightAlt, LeftCommand, RightCommand, LeftControl, RightControl, LeftShift, RightShift,
        // Keys that the game's key table leaves out.
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1, Mouse2,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
        // The first pad's button 0: the same button as JoystickButton0, which means any pad's.
        Joystick1Button0,
    }

    public struct Touch
    {
        /// <summary>In screen pixels.</summary>
        public Vector2 position;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> fingers = new List<Touch>();

        public static Vector3 mousePosition;

        static KeyCode Pad(KeyCode key) => key == KeyCode.Joystick1Button0 ? KeyCode.JoystickButton0 : key;

        public static bool GetKey(KeyCode key) => held.Contains(Pad(key));
        public static bool GetKeyDown(KeyCode key) => held.Contains(Pad(key)) && !last.Contains(Pad(key));
        public static bool GetKeyUp(KeyCode key) => !held.Contains(Pad(key)) && last.Contains(Pad(key));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => held.Any(k => !last.Contains(k));
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static int touchCount => fingers.Count;
        public static Touch[] touches => fingers.ToArray();

        // For the host.
        // A key let go and pressed again between two frames is down again in the next.
        public static void Hold(KeyCode key)
        {
            if (held.Add(Pad(key))) last.Remove(Pad(key));
        }
        public static void Release(KeyCode key) => held.Remove(Pad(key));
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        // As in the engine by default, the first finger down acts as mouse button 0 at its place.
        public static void AddTouch(Vector2 screen)
        {
            if (fingers.Count == 0) { mousePosition = screen; Hold(KeyCode.Mouse0); }
            fingers.Add(new Touch { position = screen });
        }
        public static void ClearTouches()
        {
            if (fingers.Count > 0) Release(KeyCode.Mouse0);
            fingers.Clear();
        }

        internal static void EndFrame() => last = new HashSet<KeyCode>(held);

        internal static void Reset()
        {
            held.Clear(); last.Clear(); axes.Clear(); fingers.Clear();
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
