/*
 * Shows a color picker with preset swatches, four saved custom slots, RGB text fields and a
 * spectrum image, and reports the picked color through one of two callbacks. Each OpenPopUp
 * overload chooses the live callback, whether a player preview or a bib is tinted, and the initial
 * color. It then turns the arrow and places the background a frame later. Every pick funnels into
 * ColorSelected, which updates the swatch, the RGB fields and the preview before firing the
 * callback. NullColorSelected is the separate path that clears the color. Custom slots share the
 * settingCustomColor flag with HighlightCustomColors, and OnDisable fires closeCallback once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;

public class ColorPickerPopUp : MonoBehaviour
{
    public delegate void ColorSelectCallback(Color color);
    /// <summary>
    /// Takes a nullable color so the null choice can be reported as null; when set, it takes
    /// precedence over callback.
    /// </summary>
    public delegate void NullColorSelectedCallback(Color? color);
    public delegate void CloseCallback();

    public ColorSelectCallback callback;
    public NullColorSelectedCallback nullColorCallback;
    public CloseCallback closeCallback;
    /// <summary>
    /// Four entries each, matching the four UserSettings.customColors slots that the loops below
    /// index.
    /// </summary>
    public Image[] customColorsImages = new Image[4];
    public NicerOutline[] outLinesCustomColors = new NicerOutline[4];

    public Image selectedColorImage;
    private GameObject nullColorObject;
    public ColorPickerSpectrum spectrum;

    public PlayerPreview playerPreview;

    public RectTransform background;
    public RectTransform arrow;

    [Header("RGB Input Fields")]
    public InputField rInputField;
    public InputField gInputField;
    public InputField bInputField;

    [Header("Preset slots")]
    public Image[] presetColorButtons;
    public GameObject nullColorButton;

    /// <summary>
    /// Applied in order to presetColorButtons in Initialize; whichever array is longer has its
    /// extra entries ignored.
    /// </summary>
    private Color[] presetColors = new Color[]
    {
        new Color(0f, 1f, 1f),
        new Color(0f, 0f, 0f),
        new Color(0f, 0f, 1f),
        new Color(1f, 0f, 1f),
        new Color(0.5f, 0.5f, 0.5f),
        new Color(0f, 0.5f, 0f),
        new Color(0f, 1f, 0f),
        new Color(0.5f, 0f, 0f),
        new Color(0.011f, 0.102f, 0.294f),
        new Color(0.5f, 0.5f, 0f),
        new Color(0.5f, 0f, 0.5f),
        new Color(1f, 0f, 0f),
        new Color(0.75f, 0.75f, 0.75f),
        new Color(0f, 0.5f, 0.5f),
        new Color(1f, 1f, 1f),
        new Color(1f, 1f, 0f),
        new Color(0.75f, 0.5f, 0f),
        new Color(0f, .75f, .5f)
    };

    /// <summary>
    /// hasBib sends picks to the preview's bib; otherwise hasPlayerPreview replaces
    /// previewColors[previewColorIndex], one of the three team colors.
    /// </summary>
    private bool hasPlayerPreview;
    private int previewColorIndex;
    private Color[] previewColors;
    private bool hasBib;

    public enum ArrowPosition
    {
        up_center,
        up_left,
        up_right,

        down_center,
        down_left,
        down_right,

        left_center,
        left_up,
        left_down,

        right_center,
        right_up,
        right_down,

        /// <summary>
        /// Aliases share the values of the direction names above, so the switches in
        /// SetBackgroundOrientation handle them through those cases.
        /// </summary>
        TOP = up_center,
        Top = up_center,
        TopLeft = up_left,
        Arrow_Top_Left = up_left,
        Arrow_Top_Right = up_right,
        BOTTOM = down_center,
        Bot = down_center,
        BottomRight = down_right,
        Arrow_Bottom_Left = down_left,
        Arrow_Bottom_Right = down_right
    }

    private bool isNullColor;
    public bool settingCustomColor;

    public void Initialize()
    {
        for (int i = 0; i < presetColors.Length && i < presetColorButtons.Length; i++)
        {
            presetColorButtons[i].color = presetColors[i];
        }

        // The swatch's first child is the marker shown while the null color is chosen.
        nullColorObject = selectedColorImage.transform.GetChild(0).gameObject;
        nullColorObject.SetActive(false);

        // The spectrum needs this popup reference before SetPickerParentPosition calls
        // StartSpectrum.
        spectrum.Initialize(this);
        InitializeCustomColors();
    }

    public void PresetButtonClicked(Image presetImage)
    {
        ColorSelected(presetImage.color);
    }

    public void NullColorButtonClicked()
    {
        NullColorSelected();
    }

    void OnDisable()
    {
        HighlightCustomColors(false);
        if (closeCallback != null)
            closeCallback();

        // Cleared after firing so a later close does not repeat it; only the nullable OpenPopUp
        // sets it again.
        closeCallback = null;
    }

    public void ChannelInputEntered()
    {
        rInputField.text = rInputField.text.Length > 0 ? rInputField.text : "0";
        gInputField.text = gInputField.text.Length > 0 ? gInputField.text : "0";
        bInputField.text = bInputField.text.Length > 0 ? bInputField.text : "0";

        float r = int.Parse(rInputField.text) / 255f;
        float g = int.Parse(gInputField.text) / 255f;
        float b = int.Parse(bInputField.text) / 255f;

        // Example: 128 gives 0.502 and passes; 300 gives about 1.176 and fails, as does any
        // negative number.
        if (ValidateChannelInput(r) && ValidateChannelInput(g) && ValidateChannelInput(b))
        {
            ColorSelected(new Color(r, g, b));
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.RGB_VALUE_ERROR_TEXT);
            // On failure the fields are restored from the current swatch and no callback fires, so
            // the last valid color stands.
            rInputField.text = Mathf.FloorToInt(selectedColorImage.color.r * 255f).ToString();
            gInputField.text = Mathf.FloorToInt(selectedColorImage.color.g * 255f).ToString();
            bInputField.text = Mathf.FloorToInt(selectedColorImage.color.b * 255f).ToString();
        }
    }

    private bool ValidateChannelInput(float value)
    {
        if (value < 0f || value > 1f)
            return false;

        return true;
    }

    private void NullColorSelected()
    {
        HighlightCustomColors(false);
        isNullColor = true;
        // The swatch turns white under the null marker; this is the only path that reports null to
        // nullColorCallback.
        selectedColorImage.color = Color.white;
        nullColorObject.SetActive(true);
        playerPreview.SetBibColor(null);
        if (nullColorCallback != null)
            nullColorCallback(null);
    }

    public void AddCustomColorButtonPressed()
    {
        // Toggles setting mode; HighlightCustomColors writes the same flag back and shows the
        // outlines.
        settingCustomColor = !settingCustomColor;
        HighlightCustomColors(settingCustomColor);
    }

    public void InitializeCustomColors()
    {
        for (int i = 0; i < 4; i++)
        {
            // Empty slots keep the image's current color.
            if (UserSettings.customColors[i] != null)
            {
                customColorsImages[i].color = (Color)UserSettings.customColors[i];
            }
        }

        HighlightCustomColors(false);
    }

    public void CustomColorPressed(int index)
    {
        // In setting mode a press stores the current swatch into the slot instead of picking the
        // slot's color.
        if (settingCustomColor)
        {
            SetCustomColor(index);
            return;
        }
        if (UserSettings.customColors[index] != null)
        {
            ColorSelected((Color)(UserSettings.customColors[index]));
        }
        else
        {
            HighlightCustomColors(false);
        }
    }

    public void SetCustomColor(int index)
    {
        HighlightCustomColors(false);
        // Every store writes the settings file straight away.
        UserSettings.customColors[index] = selectedColorImage.color;
        customColorsImages[index].color = selectedColorImage.color;
        UserSettings.SaveSettingsToFile();
    }

    public void HighlightCustomColors(bool highlightOn)
    {
        // Keeps the flag and the visuals in step; every pick path calls this with false, which
        // leaves setting mode.
        settingCustomColor = highlightOn;
        foreach (NicerOutline outline in outLinesCustomColors)
            outline.enabled = highlightOn;
        foreach (Image img in customColorsImages)
            img.color = new Color(img.color.r, img.color.g, img.color.b, highlightOn ? .5f : 1f);
    }

    public void ColorSelected(Color color, bool ignoreCallback = false)
    {
        HighlightCustomColors(false);
        if(isNullColor)
        {
            isNullColor = false;
            nullColorObject.SetActive(false);
        }

        selectedColorImage.color = color;
        SetRGB(color);

        // The bib takes precedence over the team-color preview.
        if (hasBib)
        {
            playerPreview.SetBibColor(color);
        }
        else if (hasPlayerPreview)
        {
            // previewColors is the teamColors array assigned in StartPlayerPreview, not a copy, so
            // this write also changes the caller's array; previewColorIndex must be 0 to 2.
            previewColors[previewColorIndex] = color;
            playerPreview.SetColors(previewColors[0], previewColors[1], previewColors[2], GameObjectManager.GetOutterColor(previewColors[0], previewColors[1], previewColors[2]));
        }

        if(!ignoreCallback)
        {
            CallColorCallback(color);
        }
    }

    private void SetRGB(Color color)
    {
        int r; int g; int b;
        // Components in (0, 1] are scaled to 0–255, otherwise taken as already in that range;
        // example: (0.5, 0.25, 0) floors 127.5 and 63.75 to 127, 63, 0, and black gives 0 either
        // way.
        if(color.maxColorComponent > 0 && color.maxColorComponent <= 1)
        {
            r = Mathf.FloorToInt(color.r * 255);
            g = Mathf.FloorToInt(color.g * 255);
            b = Mathf.FloorToInt(color.b * 255);
        }
        else
        {
            r = Mathf.FloorToInt(color.r);
            g = Mathf.FloorToInt(color.g);
            b = Mathf.FloorToInt(color.b);
        }
        rInputField.text = r.ToString();
        gInputField.text = g.ToString();
        bInputField.text = b.ToString();
    }

    private void CallColorCallback(Color color)
    {
        // Only one callback fires, and the nullable one wins when both are set.
        if (nullColorCallback != null)
        {
            nullColorCallback(color);
        }
        else
        {
            if (callback != null)
                callback(color);
        }
    }

    public void OpenPopUp(NullColorSelectedCallback colorCallback, Color? initialColor, ArrowPosition arrowPosition, Vector3 position, Color[] teamColors, TeamModel.JERSEY_STYLE jersey, TeamModel.APPEARANCE appearance, CloseCallback closeCallback)
    {
        // In nullable mode the plain callback is cleared, the null button is shown and picks go to
        // the bib.
        callback = null;
        nullColorCallback = colorCallback;
        this.closeCallback = closeCallback;
        nullColorButton.SetActive(true);
        hasPlayerPreview = false;
        playerPreview.gameObject.SetActive(true);
        hasBib = true;
        StartPlayerPreview(teamColors, jersey, appearance);
        playerPreview.hasBib = true;
        playerPreview.SetBibColor(initialColor);
        // Neither branch ignores the callback, so opening in this mode reports the initial color,
        // or null, right away.
        if(initialColor.HasValue)
        {
            ColorSelected((Color)(initialColor));
        }
        else
        {
            NullColorSelected();
        }
        SetBackgroundOrientation(arrowPosition);
        StartCoroutine(SetPickerParentPosition(position));
    }

    public void OpenPopUp(ColorSelectCallback colorCallback, Color initialColor, ArrowPosition arrowPosition, Vector3 position, Color[] teamColors, int teamColorIndex, TeamModel.JERSEY_STYLE jersey, TeamModel.APPEARANCE appearance)
    {
        OpenPopUp(colorCallback, initialColor, arrowPosition, position);
        HighlightCustomColors(false);
        hasBib = false;
        // -1 leaves the preview hidden as the basic overload left it; any other value tints that
        // team color.
        if (teamColorIndex != -1)
        {
            hasPlayerPreview = true;
            playerPreview.gameObject.SetActive(true);
            previewColorIndex = teamColorIndex;
            StartPlayerPreview(teamColors, jersey, appearance);
            playerPreview.hasBib = false;
            playerPreview.SetBibColor(null);
        }
    }

    public void OpenPopUp(ColorSelectCallback colorCallback, Color initialColor, ArrowPosition arrowPosition, Vector3 position)
    {
        nullColorButton.SetActive(false);
        HighlightCustomColors(false);
        // The world z is forced before positioning; the coroutine later zeroes the local z as
        // well.
        position.z = 9.9f;
        callback = colorCallback;
        nullColorCallback = null;
        hasPlayerPreview = false;
        nullColorButton.SetActive(false);
        // ignoreCallback keeps opening from reporting the initial color as a change.
        ColorSelected(initialColor, ignoreCallback:true);
        SetBackgroundOrientation(arrowPosition);
        StartCoroutine(SetPickerParentPosition(position));
        hasPlayerPreview = false;
        playerPreview.gameObject.SetActive(false);
    }

    IEnumerator SetPickerParentPosition(Vector3 position)
    {
        // Hidden during the wait so it is not seen at its old place while the layout settles.
        background.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame(); //Waits for layout group to set the actual width/height of the content so the background is the right size
        background.transform.position = position;
        background.transform.localPosition = new Vector3(background.transform.localPosition.x, background.transform.localPosition.y, 0);
        background.gameObject.SetActive(true);
        // Bounds are read only now, after the background is placed, because StartSpectrum measures
        // the spectrum in screen space.
        spectrum.StartSpectrum();
    }

    public void StartPlayerPreview(Color[] teamColors, TeamModel.JERSEY_STYLE jerseyStyle, TeamModel.APPEARANCE appearance)
    {
        playerPreview.SetInteractable(false);
        playerPreview.SetAppearance(appearance, true);
        playerPreview.SetJerseyStyle(jerseyStyle);
        // teamColors needs at least three entries.
        playerPreview.SetColors(teamColors[0], teamColors[1], teamColors[2], GameObjectManager.GetOutterColor(teamColors[0], teamColors[1], teamColors[2]));
        previewColors = teamColors;
    }

    private void SetBackgroundOrientation(ArrowPosition arrowPosition)
    {
        // Half the size plus 5 puts the arrow just outside the matching edge.
        float yOffset = background.sizeDelta.y / 2 + 5;
        float xOffset = background.sizeDelta.x / 2 + 5;

        Vector2 pos = Vector2.zero;
        Vector3 rotation = Vector3.zero;
        Vector2 pivot = Vector2.zero;

        // The first switch picks the edge: an offset on one axis, the arrow rotation, and a pivot
        // just beyond that edge (-0.05 or 1.05).
        switch (arrowPosition)
        {
            case ArrowPosition.down_center:
            case ArrowPosition.down_left:
            case ArrowPosition.down_right:
                pos.y = -yOffset;
                pivot.y = -.05f;
                break;

            case ArrowPosition.up_center:
            case ArrowPosition.up_left:
            case ArrowPosition.up_right:
                pos.y = yOffset;
                rotation.z = 180;
                pivot.y = 1.05f;
                break;
            case ArrowPosition.left_center:
            case ArrowPosition.left_up:
            case ArrowPosition.left_down:
                pos.x = -xOffset;
                rotation.z = 270;
                pivot.x = -.05f;
                break;
            case ArrowPosition.right_center:
            case ArrowPosition.right_up:
            case ArrowPosition.right_down:
                pos.x = xOffset;
                rotation.z = 90;
                pivot.x = 1.05f;
                break;

        }

        // The second switch slides the arrow along that edge, 40 units in from the corner;
        // example: a width of 400 gives 160, so up_left puts the arrow at x -160 with pivot x
        // 0.11.
        float pivotXOffset = background.sizeDelta.x / 2 - 40;
        float pivotYOffset = background.sizeDelta.y / 2 - 40;
        switch (arrowPosition)
        {
            case ArrowPosition.up_center:
            case ArrowPosition.down_center:
                pos.x = 0;
                pivot.x = 0.5f;
                break;
            case ArrowPosition.up_left:
            case ArrowPosition.down_left:
                pos.x = -pivotXOffset;
                pivot.x = 0.11f;
                break;
            case ArrowPosition.up_right:
            case ArrowPosition.down_right:
                pos.x = pivotXOffset;
                pivot.x = 0.89f;
                break;
            case ArrowPosition.left_center:
            case ArrowPosition.right_center:
                pos.y = 0;
                pivot.y = 0.5f;
                break;
            case ArrowPosition.left_up:
            case ArrowPosition.right_up:
                pos.y = pivotYOffset;
                pivot.y = 0.9f;
                break;
            case ArrowPosition.left_down:
            case ArrowPosition.right_down:
                pos.y = -pivotYOffset;
                pivot.y = 0.135f;
                break;
        }

        arrow.anchoredPosition = pos;
        arrow.eulerAngles = rotation;
        // Moving the pivot toward the arrow makes the position later given to the background fall
        // at the arrow side rather than the center.
        background.pivot = pivot;
    }

    public Rect GetRect()
    {
        // Activated only to read the rect and left inactive afterwards, whatever its earlier
        // state.
        background.gameObject.SetActive(true);
        Rect rect = background.rect;
        background.gameObject.SetActive(false);

        return rect;
    }
}
