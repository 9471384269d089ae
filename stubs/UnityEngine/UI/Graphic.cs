// Stand-ins for UnityEngine.UI.Graphic and the graphics the code uses (Image, RawImage, Text): they keep
// their values and draw nothing. Also UnityEngine.TextAnchor and FontStyle, the settings of Text.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
    }

    public class Image : Graphic
    {
        private Sprite overridden;
        private float fill = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return overridden != null ? overridden : sprite; } set { overridden = value; } }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; set; }

        // The sprite's size in pixels, at the canvas's default 100 pixels per unit.
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null)
                rectTransform.sizeDelta = (Vector2)s.bounds.size * 100f;
        }
    }

    /// <summary>
    /// Keeps no texture or uvRect, unlike the engine's RawImage, which has both.
    /// </summary>
    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        private string textValue = "";

        public string text { get { return textValue; } set { textValue = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
    }

    /// <summary>
    /// Keeps only the color, unlike the engine's Shadow, which also has effectDistance and
    /// useGraphicAlpha.
    /// </summary>
    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Outline : Shadow
    {
    }
}
