// Stand-in for the Unity engine: immediate-mode GUI that records what it draws and hands a tap to
// the first button or slider that holds it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>
        /// What one GUI call drew: its kind, its text or texture name, and its rect.
        /// </summary>
        public struct Drawing
        {
            public string kind;
            public string text;
            public Rect rect;
        }

        public static string Scene { get; private set; }

        public static readonly List<Drawing> Drawn = new List<Drawing>();

        internal static Vector2? click;

        internal static void Begin(string scene)
        {
            Scene = scene;
            Drawn.Clear();
        }

        static void Record(string kind, string text, Rect rect)
        {
            Drawn.Add(new Drawing { kind = kind, text = text, rect = rect });
        }

        /// <summary>
        /// Takes the frame's tap when the rect holds it, so no later control gets it.
        /// </summary>
        static bool Hit(Rect rect)
        {
            if (click.HasValue && rect.Contains(click.Value))
            {
                click = null;
                return true;
            }
            return false;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("Label", text, position);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("DrawTexture", image == null ? null : image.name, position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", text, position);
            return Hit(position);
        }

        /// <summary>
        /// A tap inside the rect sets the value from where it lands between left and right.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            Vector2? tap = click;
            if (Hit(position))
            {
                value = leftValue + (tap.Value.x - position.xMin) / position.absoluteWidth * (rightValue - leftValue);
            }
            Record("Slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), position);
            return value;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// A negative width or height counts as the same rect flipped.
        /// </summary>
        public float xMin => System.Math.Min(x, x + width);

        public float yMin => System.Math.Min(y, y + height);

        public float absoluteWidth => System.Math.Abs(width);

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMin + absoluteWidth && point.y >= yMin && point.y < yMin + System.Math.Abs(height);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color red => new Color(1f, 0f, 0f, 1f);
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public Vector2 contentOffset;
        public GUIStyleState normal = new GUIStyleState();
        public bool wordWrap;
        public float fixedWidth;
        public float fixedHeight;
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle();
        public GUIStyle horizontalSliderThumb = new GUIStyle();

        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        /// <summary>
        /// A style is made on first ask and kept.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            if (!m_Styles.TryGetValue(styleName, out GUIStyle style))
            {
                style = new GUIStyle();
                m_Styles[styleName] = style;
            }
            return style;
        }
    }
}
