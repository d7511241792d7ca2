// Stand-in for Unity's input (Input, Touch, KeyCode, AndroidInput): only the members the game calls,
// fed by the host (Host.PressKey, ReleaseKey, Touch). A tap is one finger and the left mouse button:
// down in one frame, up in the next. Positions are in Unity's screen space (y up from the bottom).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha1, Alpha2, Alpha3,
        B, I, J, K, L, M, N, P, Q, S, U, V, W, X,
        DownArrow, UpArrow, LeftArrow, RightArrow,
        Escape, LeftShift, RightShift, Pause, Return
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        internal int finger;
        internal Vector2 where;
        internal Vector2 delta;
        internal TouchPhase state;

        public int fingerId { get { return finger; } }
        public Vector2 position { get { return where; } }
        public Vector2 deltaPosition { get { return delta; } }
        public TouchPhase phase { get { return state; } }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> current = new List<Touch>();
        static Vector3 mouse;
        static bool mouseHeld, mouseDown, mouseUp, dragging;

        public static bool multiTouchEnabled { get; set; }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            current.Clear();
            mouseHeld = mouseDown = mouseUp = dragging = false;
        }

        internal static void Press(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key))
                up.Add(key);
        }

        /// <summary>Puts a finger and the mouse down at a GUI point (y down from the top); they lift in the next frame.</summary>
        internal static void Touch(float x, float y)
        {
            mouse = new Vector3(x, Screen.height - y, 0);
            mouseHeld = mouseDown = true;
            current.Clear();
            current.Add(new Touch { finger = 0, where = mouse, state = TouchPhase.Began });
            GUI.Press(new Vector2(x, y));
        }

        /// <summary>Puts a finger and the mouse down at a GUI point, or moves them there if a drag is on; they stay down until Lift.</summary>
        internal static void Drag(float x, float y)
        {
            if (!dragging)
            {
                Touch(x, y);
                dragging = true;
                return;
            }
            Vector2 from = mouse;
            mouse = new Vector3(x, Screen.height - y, 0);
            current[0] = new Touch { finger = 0, where = mouse, delta = (Vector2)mouse - from, state = TouchPhase.Moved };
        }

        /// <summary>Ends a drag: the finger and the mouse lift at the end of the next frame.</summary>
        internal static void Lift()
        {
            dragging = false;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = false;
            if (mouseUp)
            {
                mouseUp = false;
                current.Clear();
                GUI.EndRelease();
            }
            if (mouseHeld && !dragging)
            {
                mouseHeld = false;
                mouseUp = true;
                current[0] = new Touch { finger = 0, where = mouse, state = TouchPhase.Ended };
                GUI.Release();
            }
        }

        /// <summary>Whether a key in the set goes by this name, as Unity names keys for the string overloads ("q", "return").</summary>
        static bool Named(HashSet<KeyCode> keys, string name)
        {
            foreach (KeyCode key in keys)
                if (key.ToString().ToLowerInvariant() == name)
                    return true;
            return false;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return Named(held, name); }
        public static bool GetKeyDown(string name) { return Named(down, name); }
        public static bool GetKeyUp(string name) { return Named(up, name); }
        public static bool anyKey { get { return held.Count > 0 || mouseHeld; } }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return current.Count; } }
        public static Touch[] touches { get { return current.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }
    }

    public static class AndroidInput
    {
        public static bool secondaryTouchEnabled { get { return false; } }
        public static int touchCountSecondary { get { return 0; } }

        public static Touch GetSecondaryTouch(int index)
        {
            throw new System.ArgumentOutOfRangeException("index", "this machine has no secondary touchpad");
        }
    }
}
