// Stand-in for the Unity engine's Input: axes, buttons and keys answer what the host part sets (zero/false until set).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, A, C, D, Q, S, W, X, Z }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static Dictionary<string, int> buttons = new Dictionary<string, int>();
        static Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

        // Host part: set an axis value, or press (true) and release (false) a button or key.
        // A press counts as "down" during the next frame only.
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool pressed) { if (pressed) buttons[name] = Time.frameCount + 1; else buttons.Remove(name); }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) keys[key] = Time.frameCount + 1; else keys.Remove(key); }

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static bool GetButton(string name) { return buttons.ContainsKey(name); }
        public static bool GetButtonDown(string name) { int f; return buttons.TryGetValue(name, out f) && f == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return keys.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { int f; return keys.TryGetValue(key, out f) && f == Time.frameCount; }

        internal static void Reset() { axes.Clear(); buttons.Clear(); keys.Clear(); }
    }
}
