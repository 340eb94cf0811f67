// Stand-in of the Unity engine: keys, touches and key events, fed by the host program.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Minus,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static List<Vector2> fingers = new List<Vector2>();
        static Vector2?[] lastFingers = new Vector2?[0];
        static Touch[] frameTouches = new Touch[0];

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
        /// <summary>Any key, or a finger standing in for the mouse button.</summary>
        public static bool anyKey { get { return now.Count > 0 || fingers.Count > 0; } }
        public static int touchCount { get { return frameTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }
        internal static KeyCode[] KeysDown { get { return now.Where(k => !before.Contains(k)).ToArray(); } }

        internal static void Press(KeyCode key) { held.Add(key); }
        internal static void Release(KeyCode key) { held.Remove(key); }
        internal static void SetFingers(Vector2[] points) { fingers = points.ToList(); }

        internal static void BeginFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            // A finger keeps its id while it stays down; one that lifts is reported Ended once.
            List<Touch> list = new List<Touch>();
            int n = System.Math.Max(fingers.Count, lastFingers.Length);
            Vector2?[] next = new Vector2?[fingers.Count];
            for (int i = 0; i < n; i++)
            {
                Vector2? last = i < lastFingers.Length ? lastFingers[i] : null;
                if (i < fingers.Count)
                {
                    Vector2 p = fingers[i];
                    next[i] = p;
                    TouchPhase phase = last == null ? TouchPhase.Began : (last.Value.x == p.x && last.Value.y == p.y ? TouchPhase.Stationary : TouchPhase.Moved);
                    list.Add(new Touch { fingerId = i, position = p, deltaPosition = last == null ? new Vector2() : p - last.Value, phase = phase, tapCount = 1 });
                }
                else if (last != null)
                    list.Add(new Touch { fingerId = i, position = last.Value, phase = TouchPhase.Ended, tapCount = 1 });
            }
            lastFingers = next;
            frameTouches = list.ToArray();
        }

        internal static void Reset()
        {
            held.Clear(); now = new HashSet<KeyCode>(); before = new HashSet<KeyCode>();
            fingers.Clear(); lastFingers = new Vector2?[0]; frameTouches = new Touch[0];
        }
    }

    public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public KeyCode keyCode;
        public Vector2 mousePosition;
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    }

    public static partial class Host
    {
        /// <summary>Holds a key down from the next frame until KeyUp.</summary>
        public static void KeyDown(KeyCode key) { Input.Press(key); }
        public static void KeyUp(KeyCode key) { Input.Release(key); }

        /// <summary>
        /// Fingers on the screen from the next frame, in Input's pixels (origin bottom left);
        /// none lifts them all.
        /// </summary>
        public static void Fingers(params Vector2[] points) { Input.SetFingers(points); }

        /// <summary>A mouse click at a point of the GUI (origin top left) in the next frame.</summary>
        public static void Click(float x, float y) { GUI.pendingClick = new Vector2(x, y); }

        /// <summary>What the GUI drew in the last frame.</summary>
        public static List<GUIItem> Drawn { get { return GUI.drawn; } }
    }
}
