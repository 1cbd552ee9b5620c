// Stand-in for Unity's Input: the device that the Player drives (engine stand-in; not Unity's source).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys the scripts and the Player use.
    /// </summary>
    public enum KeyCode
    {
        None, Escape, Space, Return, K, L,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
    }

    /// <summary>
    /// Keys, axes and the mouse, as set by the Player for each frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static bool MouseHeld;

        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static bool mouseWasHeld;
        private static bool mouseDown;
        private static bool mouseUp;

        /// <summary>
        /// Mouse position in pixels.
        /// </summary>
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Whether the key went down this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>
        /// Whether the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key) || Held.Contains(key);
        }

        /// <summary>
        /// Value of an input axis.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// Whether the button went down this frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        /// <summary>
        /// Whether the button went up this frame.
        /// </summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(Pressed);
            Pressed.Clear();
            mouseDown = MouseHeld && !mouseWasHeld;
            mouseUp = !MouseHeld && mouseWasHeld;
            mouseWasHeld = MouseHeld;
        }

        internal static void Reset()
        {
            Held.Clear();
            Pressed.Clear();
            Axes.Clear();
            down.Clear();
            MouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
        }
    }
}
