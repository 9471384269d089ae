// Stand-ins for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIContent, GUISkin, GUIUtility), GUIText,
// TextMesh, Font and Gizmos. They keep values and draw nothing.
using System.Linq;

namespace UnityEngine
{
    public class Font : Object { }

    public class GUIContent
    {
        internal readonly string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; }

        // No glyphs are at hand: each character counts half the font size wide (the engine's default size
        // is 13), each line the font size high.
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : 13;
            string[] lines = (content.text ?? "").Split('\n');
            return new Vector2(lines.Max(l => l.Length) * size * 0.5f, lines.Length * size);
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
        /// <summary>
        /// The skin can only be read here, so the single GUISkin made at start stays, unlike the
        /// engine, where GUI.skin can be assigned.
        /// </summary>
        public static GUISkin skin { get; } = new GUISkin();

        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Leaves GUI.matrix as it is, unlike the engine, which turns it about the pivot;
        /// ScaleAroundPivot likewise scales nothing.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
