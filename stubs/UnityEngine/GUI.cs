// Stand-in for Unity's immediate-mode GUI and screen overlays (GUI, GUIStyle, GUISkin, GUITexture,
// GUIText, Font): only the members the game calls. Nothing is rendered: each call is recorded for the
// host's screen listing, and a tap answers the button under it (pressed in one frame, released in the
// next, as Unity's buttons fire on release over the control that took the press).
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperRight
    }

    public sealed class Font : Object
    {
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        GUIStyleState normalState = new GUIStyleState();
        GUIStyleState activeState = new GUIStyleState();

        public GUIStyleState normal { get { return normalState; } set { normalState = value; } }
        public GUIStyleState active { get { return activeState; } set { activeState = value; } }
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public sealed class GUISkin : Object
    {
        GUIStyle scrollbar = new GUIStyle();

        public GUIStyle horizontalScrollbar { get { return scrollbar; } set { scrollbar = value; } }
    }

    public sealed class GUITexture : Behaviour
    {
        Color tint = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
        public Color color { get { return tint; } set { tint = value; } }

        /// <summary>Where it shows, in GUI coordinates: the object's position is a fraction of the screen, the inset is in pixels, y up.</summary>
        internal Rect ScreenRect()
        {
            Vector3 at = transform.position;
            Rect inset = pixelInset;
            float bottom = at.y * Screen.height + inset.y;
            return new Rect(at.x * Screen.width + inset.x, Screen.height - bottom - inset.height, inset.width, inset.height);
        }
    }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    public static class GUI
    {
        internal sealed class Drawn
        {
            internal string kind;
            internal string name;
            internal Rect rect;
            internal float alpha;

            public override string ToString()
            {
                string line = kind + " \"" + name + "\" " + string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}, {3:0})", rect.x, rect.y, rect.width, rect.height);
                return alpha < 1 ? line + string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", alpha) : line;
            }
        }

        internal static readonly List<Drawn> records = new List<Drawn>();
        internal static string typed;
        static Vector2? pressAt;
        static Vector2? releaseAt;
        static Rect? hot;
        static bool used;
        static GUISkin defaultSkin = new GUISkin();

        public static Color color { get; set; }
        public static bool enabled { get; set; }
        public static GUISkin skin { get; set; }

        internal static void BeginFrame()
        {
            ResetState();
            records.Clear();
            used = false;
        }

        internal static void ResetState()
        {
            color = Color.white;
            enabled = true;
            skin = defaultSkin;
        }

        internal static void Press(Vector2 point)
        {
            pressAt = point;
            releaseAt = null;
            hot = null;
        }

        internal static void Release()
        {
            releaseAt = pressAt;
            pressAt = null;
        }

        internal static void EndRelease()
        {
            releaseAt = null;
            hot = null;
        }

        static string NameOf(Texture image)
        {
            return image ? image.name : "";
        }

        static void Record(string kind, string name, Rect rect, float alpha)
        {
            records.Add(new Drawn { kind = kind, name = name, rect = rect, alpha = alpha });
        }

        internal static void Record(GUITexture texture)
        {
            Record("GUITexture", NameOf(texture.texture), texture.ScreenRect(), texture.color.a);
        }

        internal static void Record(GUIText text)
        {
            Record("GUIText", text.text, new Rect(0, 0, 0, 0), 1);
        }

        /// <summary>A button takes the press when the finger comes down on it and fires when it lifts over it.</summary>
        static bool Clicked(Rect position)
        {
            if (used || !enabled)
                return false;
            // Only one button per frame can take the press or fire, the first enabled one drawn
            // under the point; unlike Unity, which keeps the pressed control by an ID, the stub
            // keeps only its rect, so the release fires the first button drawn that frame with an
            // equal rect under it.
            if (pressAt.HasValue && hot == null && position.Contains(pressAt.Value))
            {
                hot = position;
                used = true;
            }
            else if (releaseAt.HasValue && hot.HasValue && hot.Value.Equals(position) && position.Contains(releaseAt.Value))
            {
                used = true;
                hot = null;
                return true;
            }
            return false;
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Record("Button", NameOf(image ? image : style.normal.background), position, color.a);
            return Clicked(position);
        }

        public static bool Button(Rect position, string text)
        {
            Record("Button", text, position, color.a);
            return Clicked(position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", text != "" ? text : NameOf(style.normal.background), position, color.a);
            return Clicked(position);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("DrawTexture", NameOf(image), position, color.a);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            Record("DrawTexture", NameOf(image), position, color.a);
        }

        public static void Label(Rect position, Texture image)
        {
            Record("Label", NameOf(image), position, color.a);
        }

        public static void Label(Rect position, Texture image, GUIStyle style)
        {
            Record("Label", NameOf(image), position, color.a);
        }

        public static void Label(Rect position, string text)
        {
            Record("Label", text, position, color.a);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("Label", text, position, color.a);
        }

        public static string TextField(Rect position, string text)
        {
            // Text handed in by the host replaces the field's value once and is then cleared, in
            // place of the keyboard editing Unity does.
            if (typed != null)
            {
                text = typed;
                typed = null;
            }
            Record("TextField", text, position, color.a);
            return text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            Record("Slider", value.ToString("0.00", CultureInfo.InvariantCulture), position, color.a);
            // The value moves only when a tap on the track is released, jumping to the tapped
            // fraction, whereas Unity also drags the thumb: a track at x 100 with width 200,
            // released at x 150 over 0 to 1, gives (150 - 100) / 200 = 0.25, and points off either
            // end clamp to the range's ends.
            if (Clicked(position))
                value = leftValue + (rightValue - leftValue) * Mathf.Min(1, Mathf.Max(0, (releaseAt.Value.x - position.x) / position.width));
            return value;
        }

        internal static Vector2? Locate(string asset)
        {
            foreach (bool buttons in new bool[] { true, false })
                foreach (Drawn drawn in records)
                    if (drawn.name == asset && (drawn.kind == "Button") == buttons)
                        return new Vector2(drawn.rect.x + drawn.rect.width / 2, drawn.rect.y + drawn.rect.height / 2);
            return null;
        }
    }
}
