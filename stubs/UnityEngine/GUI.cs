// Stand-in of the Unity engine: immediate-mode GUI. Each control is recorded with its kind, text
// and rectangle on screen, and is hit-tested against the host's click of that frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>One thing the GUI drew: its kind, its text and where it stands on screen.</summary>
    public class GUIItem
    {
        public string Kind, Text;
        public Rect Rect;
        public override string ToString() { return Kind + " \"" + Text + "\" " + Rect; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        internal static Vector2? pendingClick;
        internal static List<GUIItem> drawn = new List<GUIItem>();
        static List<GUIItem> frame = new List<GUIItem>();
        static Vector2? click;
        static Vector2 offset;

        internal static void BeginFrame()
        {
            click = pendingClick;
            pendingClick = null;
            frame = new List<GUIItem>();
            offset = new Vector2();
            KeyCode[] down = Input.KeysDown;
            // Each frame carries a single event: a key press if any key went down, else a click,
            // else Repaint. Unity instead calls OnGUI once per event, with Layout and Repaint
            // among them, so several times a frame.
            Event.current = down.Length > 0 ? new Event { type = EventType.KeyDown, keyCode = down[0] }
                : click != null ? new Event { type = EventType.MouseUp, mousePosition = click.Value }
                : new Event { type = EventType.Repaint };
            color = Color.white;
        }

        internal static void EndFrame()
        {
            foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
                foreach (GUIElement e in go.GetComponents<GUIElement>())
                    if (e.enabled && !(e is GUITexture && ((GUITexture)e).texture == null)) frame.Add(e.Describe()); // no picture, nothing drawn
            drawn = frame;
            click = null;
        }

        internal static void Reset() { pendingClick = null; click = null; drawn = new List<GUIItem>(); skin = new GUISkin(); }

        static bool Record(string kind, string text, Rect r)
        {
            Rect abs = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
            frame.Add(new GUIItem { Kind = kind, Text = text ?? "", Rect = abs });
            // Only controls take a click; windows, labels, boxes and pictures let it through.
            if (click == null || !abs.Contains(click.Value) || kind == "Window" || kind == "Label" || kind == "Box" || kind == "Texture") return false;
            click = null;
            return true;
        }

        static string Name(Texture t) { return t == null ? "" : t.name; }

        public static bool Button(Rect r, string text) { return Record("Button", text, r); }
        /// <summary>
        /// The style is ignored here, unlike Unity, which draws the control with it.
        /// </summary>
        public static bool Button(Rect r, string text, GUIStyle style) { return Record("Button", text, r); }
        public static void Label(Rect r, string text) { Record("Label", text, r); }
        public static void Label(Rect r, string text, GUIStyle style) { Record("Label", text, r); }
        public static void Box(Rect r, string text) { Record("Box", text, r); }
        public static void Box(Rect r, string text, GUIStyle style) { Record("Box", text, r); }
        public static void DrawTexture(Rect r, Texture image) { Record("Texture", Name(image), r); }

        public static bool Toggle(Rect r, bool value, string text, GUIStyle style)
        {
            return Record("Toggle", (value ? "[x] " : "[ ] ") + text, r) ? !value : value;
        }

        public static int SelectionGrid(Rect r, int selected, Texture[] images, int xCount, GUIStyle style)
        {
            int rows = (images.Length + xCount - 1) / xCount;
            float w = r.width / xCount, h = r.height / rows;
            for (int i = 0; i < images.Length; i++)
            {
                Rect cell = new Rect(r.x + i % xCount * w, r.y + i / xCount * h, w, h);
                if (Record("Grid", (i == selected ? "[x] " : "[ ] ") + Name(images[i]), cell)) selected = i;
            }
            return selected;
        }

        /// <summary>Draws the window at its place on screen, also when called inside another window, and its controls, which stand relative to it.</summary>
        public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style)
        {
            // The window itself takes no click; its controls do.
            frame.Add(new GUIItem { Kind = "Window", Text = title ?? "", Rect = r });
            Vector2 outer = offset;
            offset = new Vector2(r.x, r.y);
            try { func(id); }
            finally { offset = outer; }
            return r;
        }

        public static Rect Window(int id, Rect r, WindowFunction func, string title) { return Window(id, r, func, title, null); }

        /// <summary>
        /// Every layout box is recorded at the same fixed 100 by 25 rectangle at the window's
        /// origin, and options are ignored, unlike Unity's GUILayout, which places boxes one after
        /// another.
        /// </summary>
        internal static void LayoutBox(string text) { Record("Box", text, new Rect(0, 0, 100, 25)); }
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        public static void Box(string text, params GUILayoutOption[] options) { GUI.LayoutBox(text); }
    }
}
