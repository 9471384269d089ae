/*
 * Keeps a board text item's settings in a private TextProperties copy and turns them into the
 * layout of its game object, whose children "Text", "Background" and "Background Outline" are
 * looked up by name on each update. SetTextProperties has to run first, because nearly every other
 * member reads properties. SetGameObjectProperties does the full layout: it derives a scale from
 * the stored height, sizes the background, outline and collider, and then fits the text mesh and
 * the optional UI input field to that scale. Later edits such as SetText, font size steps, colors
 * and rotation update only the parts they affect. Font size and object scale stay linked by scale
 * = (fontSize + 10) / 10.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextView : AnimatedObjectView
{
    private const float DEFAULT_HEIGHT = 1.0f;
    private const float DEFAULT_WIDTH = 0.5f;
    /// <summary>
    /// Converts the pixel width that GUIStyle.CalcSize measures at font size 20 into the
    /// background's local width, e.g. 100 px gives 2.1.
    /// </summary>
    private const float WIDTH_MULTIPLIER = 0.021f;

    /// <summary>
    /// The background's x position is 0.475 of its width, so a width of 2 centres it at 0.95 and
    /// the box spans -0.05 to 1.95, right of the object's origin.
    /// </summary>
    private const float POSITION_X_MULTIPLIER = 0.475f;
    /// <summary>
    /// Background and outline get different z offsets (0.01 and 0.015) so the two quads never share
    /// a depth.
    /// </summary>
    private const float BACKGROUND_Z = 0.01f;
    private const float BACKGROUND_OUTLINE_Z = 0.015f;
    /// <summary>
    /// The outline's scale is 0.1 larger than the background's in both x and y.
    /// </summary>
    private const float BACKGROUND_OUTLINE = 0.1f;

    /// <summary>
    /// Bounds for properties.fontSize used by the font size steps; through scale = (fontSize + 10)
    /// / 10 they map to scales 3.0 and 0.7.
    /// </summary>
    public const int MAX_FONT_SIZE = 20;
    public const int MIN_FONT_SIZE = -3;

    /// <summary>
    /// Shared by all instances and read only by SetAngle2DFrom3D for its y rotation.
    /// </summary>
    private static GameObject _text3Dprefab;
    public static GameObject text3Dprefab
    {
        get
        {
            // Unity's null check also reports a destroyed object as null, so in that case the
            // prefab is loaded again.
            if (_text3Dprefab == null)
            {
                _text3Dprefab = (GameObject)Resources.Load("Items/Prefabs/text");
            }

            return _text3Dprefab;
        }
    }

    public GameObject textObjectPrefab;

    public GameObject associatedInputField;
    public bool usedInputField;

    public float currentScale2D = 1f;
    public Vector3 inputFieldPosition = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// World size target for the text mesh; AdjustTextMeshForFont divides it by the parent scale so
    /// the mesh keeps this size at any object scale.
    /// </summary>
    private Vector3 CONSTANT_TEXT_MESH_GLOBAL_SCALE = new Vector3(0.2f, 0.2f, 0.2f);
    private TextProperties properties;

    /// <summary>
    /// Font size that matches an object x scale of 1; AdjustTextMeshForFont multiplies it by the
    /// parent scale.
    /// </summary>
    private const float REFERENCE_FONT_SIZE = 20f;

    /// <summary>
    /// The view is pinned unless a_Movable is true.
    /// </summary>
    public TextView(ObjectModel a_ObjectModel, bool a_Animated, bool a_Movable = false) :
        base(a_ObjectModel, a_Animated)
    {
        textObjectPrefab = (GameObject)Resources.Load("Models/textPrefab");
        m_NotMovable = !a_Movable;
    }

    public void SetTextProperties(TextProperties props)
    {
        // Stores a copy, so later edits through this view never change the caller's object; null
        // gives the defaults of the parameterless constructor, which read the current board.
        properties = props == null ? new TextProperties() : new TextProperties(props);
        

        // Pushes the stored angle into m_Angle and, on animated boards, into every frame.
        SetAngle2d(properties.angle2d);
    }

    public void SetMovable(bool a_Movable = false)
    {
        // Frames are rewritten only when a movable text is pinned on an animated board: every
        // frame except the current one takes the current frame's position and loses its stroke
        // links, so the pinned text stays still through the animation.
        if (!a_Movable && !m_NotMovable && (BoardManager.m_CurrentBoardView is AnimatedBoardView))
        {
            for (int i = 0; i < m_FrameList.Count; ++i)
            {
                if (i != AnimatedBoardManager.GetCurrentAnimatedBoardFrame())
                {
                    m_FrameList[i].Position = m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].Position;
                    m_FrameList[i].AssociatedStroke = null;
                    m_FrameList[i].AssociatedStrokeEndSymbol = null;
                }
            }
        }

        m_NotMovable = !a_Movable;
    }

    public override void CopyObjectViewTo(ObjectView dstTextView)
    {
        ((TextView)dstTextView).SetTextProperties(properties);
        base.CopyObjectViewTo(dstTextView);
    }

    public void SetGameObjectProperties(bool verifyFontSize = false)
    {
        // Needs a BoxCollider on the associated object with children named Background, Background
        // Outline and Text.
        BoxCollider coll = m_AssociatedGameObject.GetComponent<BoxCollider>();
        Transform background = coll.transform.Find("Background");
        Transform backgroundOutline = coll.transform.Find("Background Outline");
        Transform text = coll.transform.Find("Text");
        TextMesh textMesh = text.GetComponent<TextMesh>();

        textMesh.text = properties.text;

        // Colors stored as 0–255 values are converted to 0–1 first.
        textMesh.GetComponent<Renderer>().material.color = NormalizeColor(properties.fontColor);

        // A transparent background is hidden rather than colored.
        background.gameObject.SetActive(!properties.isBgTransparent);
        if (!properties.isBgTransparent)
        {
            background.GetComponent<Renderer>().material.color =
                NormalizeColor(properties.bgColor);
        }

        string[] lines = textMesh.text.Split(new char[] { '\n' });
        // The stored height carries the scale from the last layout; RoundScale snaps it to a
        // tenth, so 1.52 becomes 1.5, and fontSize = scale * 10 - 10 then gives 5.
        float scale = RoundScale(properties.height);

        float fontSize = scale * 10f;
        fontSize -= 10f;
        // With verifyFontSize, a stored fontSize more than 1 away from the derived one wins and
        // the scale is rebuilt from it (fontSize 8 gives 1.8); otherwise the derived size is
        // written back, truncated toward zero.
        if (verifyFontSize && Mathf.Abs(fontSize - properties.fontSize) > 1f)
        {
            scale = (properties.fontSize + 10f) / 10f;
        }
        else
        {
            properties.fontSize = (int)fontSize;
        }



        // Height briefly holds the line count, so the background gets half a unit of height per
        // line.
        properties.height = 1f * lines.Length;


        // Width is measured at the fixed size 20 and the scale comes from the transform; empty
        // text measures 0 and falls back to 0.5.
        Vector2 vec = new GUIStyle { font = textMesh.font, fontSize = MAX_FONT_SIZE}.CalcSize(new GUIContent(properties.text));

        properties.width = vec.x > 0 ? vec.x * WIDTH_MULTIPLIER : DEFAULT_WIDTH;

        // The per-camera factor and the text scale combine in x and y; z keeps only the camera
        // factor.
        coll.gameObject.transform.localScale = SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex] * new Vector3(scale, scale, 1f);

        // With 2 lines and width 2 the background is 2 × 1, centred at (0.95, -0.5), so it hangs
        // below and to the right of the origin.
        background.localScale = new Vector3(properties.width, properties.height / 2f, 1f);
        background.localPosition = new Vector3(background.localScale.x * POSITION_X_MULTIPLIER,
            -background.localScale.y / 2f, BACKGROUND_Z);
        backgroundOutline.localScale = background.localScale + new Vector3(BACKGROUND_OUTLINE, BACKGROUND_OUTLINE, 0f);
        backgroundOutline.localPosition = background.localPosition;
        backgroundOutline.SetLocalPositionZ(BACKGROUND_OUTLINE_Z);

        // The collider matches the background box, so hits cover the visible area.
        coll.center = background.localPosition;
        coll.size = background.localScale;

        // Height ends as the scale itself because the line count cancels, e.g. 3 × 1.5 / 3 = 1.5;
        // this is the value the next RoundScale call reads.
        properties.height *= scale / lines.Length;
        m_AssociatedGameObject.transform.localEulerAngles = new Vector3(0f, 0f, GetRotationAngle());

        SetAssociatedInputField(scale);

        // Has to follow the localScale change above, because the text mesh size is derived from
        // it.
        AdjustTextMeshForFont();
        // Layout always leaves the outline hidden.
        SetOutlineActive(false);
    }

    /// <summary>
    /// Fits the optional UI input field over the text's screen area, fills in text and colors, and
    /// always leaves it inactive; does nothing when no field is linked.
    /// </summary>
    private void SetAssociatedInputField(float objScale)
    {
        if (associatedInputField == null)
            return;
        associatedInputField.transform.localPosition = new Vector3(associatedInputField.transform.localPosition.x,
            associatedInputField.transform.localPosition.y,
            0);

        // Uniform scale taken from the font size, e.g. fontSize 5 gives 1.5.
        var objectScale = GetObjectScale();
        associatedInputField.transform.localScale = new Vector3(objectScale, objectScale, objectScale);

        Vector3 position = Camera.main.WorldToScreenPoint(m_AssociatedGameObject.transform.position);

        //These values come from the fixed 560p size of the input field plus a scale factor between screen height and 560p.
        float screenScale = Screen.height / 560.0f;
        float roundScale = 40 * screenScale;

        string[] lines = properties.text.Split(new char[] { '\n' });
        // With Screen.height 1120 the factor is 2 and each unit is 80 px, so height 1.5 with 2
        // lines gives a 120 × 80 box.
        Vector2 dimensions = new Vector2(properties.height * roundScale, lines.Length * roundScale / 2);

        //We can get away with having the object's origin in different positions by taking a constant fraction of the input field's dimensions to determine the slop to adjust the origin by, paddingOffsetX and paddingOffsetY.
        float paddingOffsetX = dimensions.x * .125f;
        float paddingOffsetY = dimensions.y * .2f;

        // The box runs down and to the right from the object's screen point; with the numbers
        // above the padding is 15 and 16, so it spans (x, y - 64) to (x + 105, y).
        Vector2 lowerLeft = new Vector2(position.x,
            position.y - dimensions.y + paddingOffsetY);
        Vector2 upperRight = new Vector2(position.x + dimensions.x - paddingOffsetX,
            position.y);

        // Anchors are in the UI camera's 0–1 viewport units.
        lowerLeft = UIUtils.uiCamera.ScreenToViewportPoint(lowerLeft);
        upperRight = UIUtils.uiCamera.ScreenToViewportPoint(upperRight);

        var inputField = associatedInputField.GetComponent <InputField>();

        // With zero position and sizeDelta, the rect spans exactly from anchorMin to anchorMax.
        inputField.image.rectTransform.anchoredPosition = Vector2.zero;
        inputField.image.rectTransform.anchorMin = lowerLeft;
        inputField.image.rectTransform.anchorMax = upperRight;
        inputField.image.rectTransform.sizeDelta = Vector2.zero;

        inputField.image.color = properties.bgColor;
        inputField.textComponent.color = properties.fontColor;

        inputFieldPosition = Vector3.zero;
        inputField.text = properties.text;


        associatedInputField.SetActive(false);
    }

    /// <summary>
    /// Steps the font size up by one and rescales; returns true once the size is MAX_FONT_SIZE,
    /// including when the call changed nothing.
    /// </summary>
    public bool IncreaseFontSize()
    {
        if (properties.fontSize == MAX_FONT_SIZE)
        {
            return true;
        }

        properties.fontSize++;
        AdjustObjectForNewFontSize(properties.fontSize - 1);

        return (properties.fontSize == MAX_FONT_SIZE);
    }

    /// <summary>
    /// Mirror of IncreaseFontSize, stopping at MIN_FONT_SIZE.
    /// </summary>
    public bool DecreaseFontSize()
    {
        if (properties.fontSize == MIN_FONT_SIZE)
        {
            return true;
        }

        properties.fontSize--;
        AdjustObjectForNewFontSize(properties.fontSize + 1);

        return (properties.fontSize == MIN_FONT_SIZE);
    }

    /// <summary>
    /// Swaps the old font scale for the new one on the current transform, so the camera factor it
    /// contains is kept; going from fontSize 4 to 5 turns x 2.8 into 2.8 / 1.4 × 1.5 = 3.0.
    /// </summary>
    private void AdjustObjectForNewFontSize(int prevFont)
    {
        float scale = ConvertFontSizeToScale(properties.fontSize);
        float prevScale = ConvertFontSizeToScale(prevFont);
        Vector3 newScale = m_AssociatedGameObject.transform.localScale / prevScale;

        newScale *= scale;

        m_AssociatedGameObject.transform.localScale = new Vector3(newScale.x, newScale.y, 1f);

        int lineCount = properties.text.Split(new char[] { '\n' }).Length;
        // Here height is scale × line count, not the per-line value SetGameObjectProperties
        // leaves.
        properties.height = 1f * scale * lineCount;
        AdjustTextMeshForFont();


        SetAssociatedInputField(scale);
    }

    private void AdjustTextMeshForFont()
    {
        // The associated object itself carries the collider, so coll.gameObject is that object.
        BoxCollider coll = m_AssociatedGameObject.GetComponent<BoxCollider>();
        TextMesh textMesh = coll.transform.Find("Text").GetComponent<TextMesh>();
        // Dividing by the parent scale keeps the mesh's effective size at 0.2, e.g. a parent x of
        // 1.5 gives a local x of about 0.133.
        Vector3 meshScale = new Vector3(CONSTANT_TEXT_MESH_GLOBAL_SCALE.x / coll.gameObject.transform.localScale.x,
            CONSTANT_TEXT_MESH_GLOBAL_SCALE.y / coll.gameObject.transform.localScale.y, CONSTANT_TEXT_MESH_GLOBAL_SCALE.z / coll.gameObject.transform.localScale.z);

        // The font size follows the parent x scale, e.g. 1.5 × 20 = 30, truncated by the cast.
        float newFSize = coll.gameObject.transform.localScale.x * REFERENCE_FONT_SIZE;

        textMesh.transform.localScale = meshScale;
        textMesh.fontSize = (int)newFSize;
    }

    /// <summary>
    /// Maps font size to scale: 0 gives 1.0, -3 gives 0.7 and 20 gives 3.0; the inverse of the
    /// derivation in SetGameObjectProperties.
    /// </summary>
    private float ConvertFontSizeToScale(int fontSize)
    {
        return (fontSize + 10f) / 10f;
    }

    /// <summary>
    /// Replaces the text and resizes background, outline and collider; height is recomputed only
    /// when the line count changes, width only when the text changes other than in letter case.
    /// </summary>
    public void SetText(string text)
    {
        bool height_flag = false; // true if need to change height
        bool width_flag = false;

        TextMesh textMesh = m_AssociatedGameObject.transform.Find("Text").GetComponent<TextMesh>();
        string[] textLines = textMesh.text.Split(new char[] { '\n' });
        string[] newLines = text.Split(new char[] { '\n' });

        float ypos = 0f;
        float halfHeight = properties.height / 2;

        // For 3 new lines at scale 1.5: ypos is 0.075, height 4.5, halfHeight 4.5 / 1.5 − 0.075 =
        // 2.925, and the background's y scale becomes 1.4625.
        if (textLines.Length != newLines.Length)
        {
            height_flag = true;

            ypos = newLines.Length * 0.0250f;
            properties.height = 1.0f * newLines.Length * GetObjectScale();
            halfHeight = properties.height / GetObjectScale() - ypos;
        }
        int longerLineIndex = 0;
        for (int i = 1; i < textLines.Length; i++)
        {
            if (textLines[i].Length > textLines[longerLineIndex].Length)
            {
                longerLineIndex = i;
            }
        }

        int longerNewLineIndex = 0;
        for (int i = 0; i < newLines.Length; i++)
        {
            if (newLines[i].Length > newLines[longerNewLineIndex].Length)
            {
                longerNewLineIndex = i;
            }
        }

        // A change in letter case alone keeps the previous width.
        if (!textMesh.text.Equals(text, StringComparison.InvariantCultureIgnoreCase))
        {
            width_flag = true;

            Vector2 vec = new GUIStyle { font = textMesh.font, fontSize = MAX_FONT_SIZE }.CalcSize(new GUIContent(text));

            properties.width = vec.x > 0 ? vec.x * WIDTH_MULTIPLIER : DEFAULT_WIDTH;
        }


        Transform background = m_AssociatedGameObject.transform.Find("Background");

        // A dimension that wasn't recomputed keeps the background's current scale.
        Vector3 newScale = new Vector3((width_flag) ? properties.width : background.localScale.x,
            ((height_flag) ? (halfHeight) / 2f : background.localScale.y), 1f);

        background.localScale = newScale;
        background.localPosition = new Vector3(background.localScale.x * POSITION_X_MULTIPLIER,
            -background.localScale.y / 2f, BACKGROUND_Z);

        Transform backgroundOutline = m_AssociatedGameObject.transform.Find("Background Outline");
        backgroundOutline.localScale = background.localScale + new Vector3(BACKGROUND_OUTLINE, BACKGROUND_OUTLINE, 0f);
        backgroundOutline.localPosition = background.localPosition;
        backgroundOutline.SetLocalPositionZ(BACKGROUND_OUTLINE_Z);

        BoxCollider coll = m_AssociatedGameObject.GetComponent<BoxCollider>();

        coll.center = background.localPosition;
        coll.size = background.localScale;

        // Text is stored only after sizing, because the checks above compare against the old mesh
        // text.
        properties.text = text;
        textMesh.text = text;

        // Back to a per-line value, e.g. 4.5 / 3 = 1.5.
        properties.height /= ((height_flag) ? newLines.Length : 1f);

        AdjustTextMeshForFont();

        SetOutlineActive(false);
    }

    /// <summary>
    /// The color goes to the renderer as given, without NormalizeColor.
    /// </summary>
    public void SetFontColor(Color color)
    {
        properties.fontColor = color;
        m_AssociatedGameObject.transform.
            Find("Text").
                GetComponent<Renderer>().material.color = properties.fontColor;
    }

    public void SetBackgroundColor(Color color)
    {
        properties.bgColor = color;
        UpdateBackgroundColor();
    }

    public void SetTransparentBackground(bool transparent)
    {
        properties.isBgTransparent = !transparent;
        UpdateBackgroundColor();
    }

    /// <summary>
    /// Alpha follows the flag, 0 when transparent and 1 otherwise, and the background object is
    /// hidden when transparent.
    /// </summary>
    private void UpdateBackgroundColor()
    {
        properties.bgColor = new Color(properties.bgColor.r, properties.bgColor.g, properties.bgColor.b,
            properties.isBgTransparent ? 0f : 1f);

        Transform background = m_AssociatedGameObject.transform.Find("Background");
        background.GetComponent<Renderer>().material.color = properties.bgColor;
        background.gameObject.SetActive(!properties.isBgTransparent);
    }

    /// <summary>
    /// A color with any component above 1 is read as 0–255: r, g and b are divided by 255 and alpha
    /// is kept, so (255, 128, 0, 1) becomes (1, 0.502, 0, 1).
    /// </summary>
    public Color NormalizeColor(Color color)
    {
        if (color.maxColorComponent <= 1f)
        {
            return color;
        }
        return new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a);
    }

    /// <summary>
    /// Snaps a height to a tenth between 0.7 and 2.0, each step starting 0.03 below its value: 1.66
    /// gives 1.6 and 1.67 gives 1.7, and anything under 0.77 gives 0.7.
    /// </summary>
    private float RoundScale(float value)
    {
        if (value >= 2.1f)
        {
            return 1.00f;
        }
        if (value >= 1.97f)
        {
            return 2.00f;
        }
        if (value >= 1.87f)
        {
            return 1.90f;
        }
        if (value >= 1.77f)
        {
            return 1.80f;
        }
        if (value >= 1.67f)
        {
            return 1.70f;
        }
        if (value >= 1.57f)
        {
            return 1.60f;
        }
        if (value >= 1.47f)
        {
            return 1.50f;
        }
        if (value >= 1.37f)
        {
            return 1.40f;
        }
        if (value >= 1.27f)
        {
            return 1.30f;
        }
        if (value >= 1.17f)
        {
            return 1.20f;
        }
        if (value >= 1.07f)
        {
            return 1.10f;
        }
        if (value >= 0.97f)
        {
            return 1.00f;
        }
        if (value >= 0.87f)
        {
            return 0.90f;
        }
        if (value >= 0.77f)
        {
            return 0.80f;
        }
        return 0.70f;
    }

    /// <summary>
    /// Returns the live object, not a copy, so changes made through it reach this view.
    /// </summary>
    public TextProperties GetTextProperties()
    {
        return properties;
    }

    public string GetText()
    {
        return properties.text;
    }

    public Vector2 GetWidthHeight()
    {
        return new Vector2(properties.width, properties.height);
    }

    /// <summary>
    /// Overwrites the stored height with the object's y scale divided by the camera factor (the
    /// line count cancels), then divides width and height by the board collider size; a y scale of
    /// 3 with factor 2 gives height 1.5.
    /// </summary>
    public Vector2 GetWidthHeightNormalized()
    {
        int lineCount = properties.text.Split(new char[] { '\n' }).Length;
        properties.height = 1f * lineCount;
        properties.height *= m_AssociatedGameObject.transform.localScale.y / lineCount;

        properties.height /= SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];

        return new Vector2(properties.width / BoardManager.m_ColliderWidth,
            properties.height / BoardManager.m_ColliderHeight);
    }

    public string GetFontColorString()
    {
        // Formats the color as "r/g/b" integers and leaves out alpha.
        return ConvertColorToInt(properties.fontColor.r) +
            "/" + ConvertColorToInt(properties.fontColor.g) +
                "/" + ConvertColorToInt(properties.fontColor.b);
    }

    public Color GetFontColor()
    {
        return properties.fontColor;
    }

    public bool GetIsTransparentBackground()
    {
        return properties.isBgTransparent;
    }

    public string GetBackgroundColorString()
    {
        return ConvertColorToInt(properties.bgColor.r) + "/" + ConvertColorToInt(properties.bgColor.g) +
                "/" + ConvertColorToInt(properties.bgColor.b);
    }

    public Color GetBackgroundColor()
    {
        return properties.bgColor;
    }

    public int GetFontSize()
    {
        return properties.fontSize;
    }

    /// <summary>
    /// Derived from fontSize, not read from the transform.
    /// </summary>
    public float GetObjectScale()
    {
        return ConvertFontSizeToScale(properties.fontSize);
    }

    public int GetRotation()
    {
        return properties.rotation;
    }

    public int GetAngle2D()
    {
        return properties.angle2d;
    }

    public bool ShowsIn3D()
    {
        return properties.showsIn3D;
    }

    public void SetShowsIn3D(bool show)
    {
        properties.showsIn3D = show;
    }

    public bool GetIsBillboard()
    {
        return properties.isBillboard;
    }

    public bool GetIsPinned()
    {
        // Pinned means not movable.
        return m_NotMovable;
    }

    public void SetIsBillboard(bool active)
    {
        properties.isBillboard = active;
    }

    /// <summary>
    /// Values in (0, 1] are scaled to 0–255, while 0 and values above 1 pass through; the cast
    /// truncates, so 0.5 gives 127.
    /// </summary>
    private int ConvertColorToInt(float value)
    {
        if (value > 0f && value <= 1f)
        {
            value = value * 255f;
        }
        return (int)value;
    }

    public Vector3 GetTextMeshBounds()
    {
        return m_AssociatedGameObject.GetComponent<BoxCollider>()
            .transform.Find("Text").GetComponent<TextMesh>().GetComponent<Renderer>().bounds.extents;
    }

    public void SetOutlineActive(bool active)
    {
        m_AssociatedGameObject.transform.Find("Background Outline").gameObject.SetActive(active);
    }

    /// <summary>
    /// Any exception while setting the shader's _useShadow flag is ignored.
    /// </summary>
    public void SetShadowActive(bool active)
    {
        try
        {
            m_AssociatedGameObject.transform.Find("Background").GetComponent<Renderer>().material.SetFloat("_useShadow", active ? 1 : 0);
        }
        catch
        {
        }
    }

    /// <summary>
    /// One step is 45°: angle2d goes up by one and the object turns -45° about z, the same sign
    /// GetRotationAngle uses.
    /// </summary>
    public void Rotate()
    {
        SetAngle2d(properties.angle2d + 1);
        m_AssociatedGameObject.transform.Rotate(0f, 0f, -45f);
    }

    /// <summary>
    /// -1 picks a default of 0 on camera 0 and 2 on any other camera; angle2d is stored modulo 8
    /// but m_Angle uses the unreduced value, so 9 gives 1 and 405°.
    /// </summary>
    public void SetAngle2d(int angle2d = -1)
    {
        if (angle2d == -1)
        {
            angle2d = BoardManager.m_CurrentBoardView.m_Camera.cameraIndex == 0 ? 0 : 2;
        }
        properties.angle2d = angle2d % 8;
        m_Angle = angle2d * 45;

        if ( BoardManager.IsCurrentBoardAnimated() && m_FrameList != null)
        {
            for (int i = 0; i < m_FrameList.Count; ++i)
            {
                m_FrameList[i].m_Angle = m_Angle;
            }
        }
    }

    public float GetRotationAngle()
    {
        return -45 * properties.angle2d;
    }

    /// <summary>
    /// Angle relative to the board camera's rotation, e.g. angle2d 3 with board rotation 1 gives
    /// -90.
    /// </summary>
    public float GetInputFieldRotationAngle()
    {
        int boardRotationAngle = BoardManager.m_CurrentBoardView.m_Camera.GetRotationAngle();

        return -((properties.angle2d - boardRotationAngle) * 45);
    }

    /// <summary>
    /// Turns the 3D angle, less the text prefab's y rotation, into 45° steps (m_Angle 100 with
    /// prefab y 10 gives 2); the result isn't reduced modulo 8.
    /// </summary>
    public void SetAngle2DFrom3D()
    {
        float angle = m_Angle - text3Dprefab.transform.localEulerAngles.y;

        properties.angle2d = Mathf.RoundToInt(angle / 45f);
    }

    /// <summary>
    /// Plain data record of one text item; width and height hold whatever SetGameObjectProperties,
    /// SetText and the font size steps last wrote.
    /// </summary>
    public class TextProperties
    {
        public const int MAX_SIZE = 45;
        public const int MIN_SIZE = -3;
        public const int ROTATION_ANGLE = 45;
        private const float MAX_3D_SIZE_MULTIPLIER = 5f;

		public string text;
        public float width;
        public float height;
        public bool isBgTransparent;
        public Color fontColor;
        public Color bgColor;
        public int fontSize;
        public int rotation;
        public bool showsIn3D;
        public bool isBillboard;
        public int angle2d;

        public TextProperties(string a_Text, float a_Width, float a_Height, bool a_TransparentBG, Color a_FontColor,
            Color a_BGColor, int a_Angle, bool a_ShowsIn3D, bool a_IsBillboard, int a_fontSize = 0)
        {
            text = a_Text;
            width = a_Width;
            height = a_Height;
            isBgTransparent = a_TransparentBG;
            fontColor = a_FontColor;
            bgColor = a_BGColor;
            fontSize = a_fontSize;
            angle2d = a_Angle;
            showsIn3D = a_ShowsIn3D;
            isBillboard = a_IsBillboard;
        }

        public TextProperties(TextProperties textProp)
        {
            text = textProp.text;
            width = textProp.width;
            height = textProp.height;
            isBgTransparent = textProp.isBgTransparent;
            fontColor = textProp.fontColor;
            bgColor = textProp.bgColor;
            fontSize = textProp.fontSize;
            angle2d = textProp.angle2d;
            showsIn3D = textProp.showsIn3D;
            isBillboard = textProp.isBillboard;
        }

        /// <summary>
        /// Needs a current board view: black-and-white fields get white text on black, other fields
        /// black on white, and the angle starts at the camera's rotation.
        /// </summary>
        public TextProperties()
        {
            text = "";
            width = 0.5f;
            height = 1f;
            isBgTransparent = false;
            fontColor = (BoardManager.m_CurrentBoardView.m_FieldModel.isBlackWhite) ? Color.white : Color.black;
            bgColor = (BoardManager.m_CurrentBoardView.m_FieldModel.isBlackWhite) ? Color.black : Color.white;
            fontSize = 0;
            angle2d = BoardManager.m_CurrentBoardView.m_Camera.GetRotationAngle();
            showsIn3D = true;
            isBillboard = false;
        }

    }
}
