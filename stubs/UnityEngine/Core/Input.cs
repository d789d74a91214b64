// Stand-in for UnityEngine.Input. Nothing is pressed unless the host says so: it sets the pointer, buttons, keys,
// axes and touches before a frame (Input.mousePosition, SetMouseButton, SetKey, SetAxis, SetTouches); a "Down"/"Up"
// query is true in the first frame the state differs from the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // No on-screen keyboard ever shows unless the host says so.
    public static class TouchScreenKeyboard
    {
        public static bool visible { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<int> s_Buttons = new HashSet<int>();
        static readonly HashSet<int> s_LastButtons = new HashSet<int>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_LastKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return s_Buttons.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Buttons.Contains(button) && !s_LastButtons.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !s_Buttons.Contains(button) && s_LastButtons.Contains(button);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key) && !s_LastKeys.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis the host never set reads 0 here. Unity throws an ArgumentException for an
            // axis not defined in the Input Manager.
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        // Host API.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed)
            {
                s_Buttons.Add(button);
            }
            else
            {
                s_Buttons.Remove(button);
            }
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                s_Keys.Add(key);
            }
            else
            {
                s_Keys.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
        }

        internal static void EndFrame()
        {
            s_LastButtons.Clear();
            s_LastButtons.UnionWith(s_Buttons);
            s_LastKeys.Clear();
            s_LastKeys.UnionWith(s_Keys);
        }
    }
}
