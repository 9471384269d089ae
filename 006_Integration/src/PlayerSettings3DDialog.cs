/*
 * Edits one team's 3D kit: StartDialog copies the home or away TeamModel's model, jersey style,
 * three colors and flags into local state and the UI. The buttons and pickers change only that
 * local state and redraw the four preview models. OkButtonClicked writes the state back to the
 * team and asks Board3DManager to refresh the board. In eight-bit mode the model and style panels
 * are hidden, the style is forced to PLAIN, and OK leaves the team's stored model and style
 * unchanged. Initialize must run first to wire the toggles and fill the model toggle array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSettings3DDialog : DefaultDialogController
{
    public CustomToggle useCustomColorsToggle;
    public CustomToggle animateGoalkeeperToggle;
    private bool animateGoalkeeper;
    /// <summary>
    /// Three swatches whose colors are the working custom colors; their alpha only shows whether
    /// custom colors are on.
    /// </summary>
    public Image[] colorImage;

    public GameObject adultMalePreview;
    public GameObject adultFemalePreview;
    public GameObject kidMalePreview;
    public GameObject kidFemalePreview;

    /// <summary>
    /// Cycle order for NextStyle and PreviousStyle; a style missing from this list is never reached
    /// by stepping.
    /// </summary>
    List<TeamModel.JERSEY_STYLE> jerseyStyles = new List<TeamModel.JERSEY_STYLE> {
        TeamModel.JERSEY_STYLE.PLAIN,
        TeamModel.JERSEY_STYLE.VSTRIPED,
        TeamModel.JERSEY_STYLE.HSTRIPED,
        TeamModel.JERSEY_STYLE.DSTRIPED,
        TeamModel.JERSEY_STYLE.TRICOLOR,
        TeamModel.JERSEY_STYLE.AJAX,
        TeamModel.JERSEY_STYLE.BOCA,
        TeamModel.JERSEY_STYLE.COXA1,
        TeamModel.JERSEY_STYLE.COXA2,
        TeamModel.JERSEY_STYLE.GALA1,
        TeamModel.JERSEY_STYLE.GALA2,
        TeamModel.JERSEY_STYLE.GALA3,
        TeamModel.JERSEY_STYLE.SPFC,
        TeamModel.JERSEY_STYLE.VASCO,
        TeamModel.JERSEY_STYLE.VELEZ1,
        TeamModel.JERSEY_STYLE.VELEZ2,
        TeamModel.JERSEY_STYLE.CHESS,
        TeamModel.JERSEY_STYLE.ONEFOURTH,
        TeamModel.JERSEY_STYLE.BARCELONA,
        TeamModel.JERSEY_STYLE.CORINTHIANS,
        TeamModel.JERSEY_STYLE.PALMEIRAS,
        TeamModel.JERSEY_STYLE.PORTUGAL,
    };

    private TeamModel.PLAYER_3D_MODEL currentModel;
    private Image currentImage;
    private TeamModel currentTeam;
    private TeamModel.JERSEY_STYLE currentStyle;
    /// <summary>
    /// True means the swatch colors are used; false means the team's 2D colors m_Color1..3 are
    /// used. On the team this is stored inverted as use2dColorsIn3d.
    /// </summary>
    private bool useCustomColors = true;
    public float inactiveColorsAlpha = 0.5f;

    /// <summary>
    /// Indexed by the integer value of PLAYER_3D_MODEL, so the order filled in Initialize must
    /// match the enum's order.
    /// </summary>
    private DualToggle[] modelToggles = new DualToggle[4];
    public GameObject modelSelectPanel;
    public GameObject stylePanel;

    public void Initialize()
    {
        // The camera and the model toggles are found by object name and hierarchy path, so these
        // names must match the dialog's prefab.
        GetComponentInChildren<Canvas>().worldCamera = GameObject.Find("Gui Camera").GetComponent<Camera>();
        useCustomColorsToggle.SetClickCallback(ColorTogglePressed);
        animateGoalkeeperToggle.SetClickCallback(AnimateGoalkeeperTogglePressed);
        Transform modelPanel = transform.Find("Canvas/Background/Model");
        modelToggles[0] = modelPanel.Find("Adult Male Toggle").GetComponent<DualToggle>();
        modelToggles[1] = modelPanel.Find("Adult Female Toggle").GetComponent<DualToggle>();
        modelToggles[2] = modelPanel.Find("Kid Male Toggle").GetComponent<DualToggle>();
        modelToggles[3] = modelPanel.Find("Kid Female Toggle").GetComponent<DualToggle>();
    }

    public override void OkButtonClicked()
    {
        // The change flags are computed before the team is overwritten below, because they compare
        // the team's old values with the dialog's.
        bool modelChanged = currentTeam.m_3dModel != currentModel;
        bool colorsChanged = currentTeam.m_3dColor2 != colorImage[1].color || currentTeam.m_3dColor3 != colorImage[2].color;
        bool colorToggleChanged = currentTeam.use2dColorsIn3d == useCustomColors;
        if (!Board3DManager.instance.inEightBitMode)
        {
            currentTeam.m_3dModel = currentModel;
            currentTeam.m_3dJerseyStyle = currentStyle;
        }
        currentTeam.use2dColorsIn3d = !useCustomColors;
        currentTeam.animateGoalkeeper = animateGoalkeeper;
        // Swatch colors may still carry the dimmed alpha set by UpdateColorButtons, so the stored
        // colors are reset to full opacity.
        currentTeam.m_3dColor1 = colorImage[0].color;
        currentTeam.m_3dColor2 = colorImage[1].color;
        currentTeam.m_3dColor3 = colorImage[2].color;
        currentTeam.m_3dColor1.a = 1f;
        currentTeam.m_3dColor2.a = 1f;
        currentTeam.m_3dColor3.a = 1f;
        Color[] colors;
        if (useCustomColors)
        {
            colors = new Color[] { colorImage[0].color, colorImage[1].color, colorImage[2].color };
        }
        else
        {
            colors = new Color[] { currentTeam.m_Color1, currentTeam.m_Color2, currentTeam.m_Color3 };
        }

        // If any of the three flags computed above is set, every player model is rebuilt;
        // otherwise only the team texture is reapplied with the effective colors.
        if (modelChanged || colorsChanged || colorToggleChanged)
        {
            Board3DManager.instance.UpdatePlayerModels();
        }
        else
        {
            Board3DManager.instance.SetTeamTexture(colors, currentStyle, currentTeam);
        }

        CloseDialog();
    }

    public override void CancelButtonClicked()
    {
        CloseDialog();
    }

    public void ColorButtonPressed(Image image)
    {
        // Picking a color implies custom colors, so the toggle is switched on and the swatches
        // return to full alpha before the picker opens.
        useCustomColors = true;
        currentImage = image;
        useCustomColorsToggle.SetToggleActive(true);
        UpdateColorButtons();
        // The picker reports back through UpdateColor, which writes into the currentImage set just
        // above.
        ColorPickerPopUp.ColorSelectCallback callback = UpdateColor;
        ColorPickerPopUp.ArrowPosition arrow = (image == colorImage[0]) ? ColorPickerPopUp.ArrowPosition.TopLeft :
                                               (image == colorImage[1]) ? ColorPickerPopUp.ArrowPosition.BottomRight :
                                               ColorPickerPopUp.ArrowPosition.BottomRight;
        PopUpController.Instance.OpenColorPickerPopUp(null, callback, image.color, arrow, image.transform.position);
    }

    public void ColorTogglePressed(bool isActive)
    {
        useCustomColors = isActive;
        UpdateColorButtons();
        UpdatePlayerPreview();
    }

    public void AnimateGoalkeeperTogglePressed(bool isActive)
    {
        animateGoalkeeper = isActive;
    }

    public void ActivateCurrentModelToggle()
    {
        // Example: if currentModel's integer value is 2, toggle 2 is activated and toggles 0, 1
        // and 3 are deactivated.
        int modelInt = (int)currentModel;
        for (int i = 0; i < modelToggles.Length; i++)
        {
            if (i == modelInt)
            {
                modelToggles[i].ActivateToggle();
            }
            else
            {
                modelToggles[i].DeactivateButton();
            }
        }
    }

    public void ModelToggleSelected(int modelInt)
    {
        // The preview is rebuilt only on a real change, but the toggles are resynced either way,
        // so tapping the active one re-activates it.
        if (currentModel != (TeamModel.PLAYER_3D_MODEL)modelInt)
        {
            currentModel = (TeamModel.PLAYER_3D_MODEL)modelInt;
            UpdatePlayerPreview();
        }
        ActivateCurrentModelToggle();
    }

    public void StartDialog(bool isHome)
    {
        // Chooses which team the dialog edits; OK later writes into this same reference.
        currentTeam = isHome ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model;
        useCustomColors = !currentTeam.use2dColorsIn3d;
        currentModel = currentTeam.m_3dModel;
        animateGoalkeeper = currentTeam.animateGoalkeeper;
        ActivateCurrentModelToggle();
        useCustomColorsToggle.SetToggleActive(useCustomColors);
        animateGoalkeeperToggle.SetToggleActive(animateGoalkeeper);
        colorImage[0].color = currentTeam.m_3dColor1;
        colorImage[1].color = currentTeam.m_3dColor2;
        colorImage[2].color = currentTeam.m_3dColor3;
        currentStyle = currentTeam.m_3dJerseyStyle;
        // Eight-bit mode forces a PLAIN jersey for the preview and hides the model and style
        // controls below.
        if (Board3DManager.instance.inEightBitMode)
        {
            currentStyle = TeamModel.JERSEY_STYLE.PLAIN;
        }
        UpdateColorButtons();
        UpdatePlayerPreview();
        stylePanel.SetActive(!Board3DManager.instance.inEightBitMode);
        modelSelectPanel.SetActive(!Board3DManager.instance.inEightBitMode);
    }

    void CloseDialog()
    {
        DialogController.Instance.Close3DPlayerSettingsDialog();
    }

    public void NextStyle()
    {
        // Example with 22 styles: from PORTUGAL at 21, Repeat(22, 22) gives 0 and wraps to PLAIN.
        // A style not in the list gives IndexOf -1, which steps to PLAIN.
        int currentStyleIndex = jerseyStyles.IndexOf(currentStyle);
        currentStyleIndex = (int)Mathf.Repeat(currentStyleIndex + 1, jerseyStyles.Count);
        currentStyle = jerseyStyles[currentStyleIndex];
        UpdatePlayerPreview();
    }

    public void PreviousStyle()
    {
        int currentStyleIndex = jerseyStyles.IndexOf(currentStyle);
        // Repeat keeps negative values in range: from PLAIN at 0, Repeat(-1, 22) gives 21, which
        // is PORTUGAL. An unlisted style (-1) gives 20, which is PALMEIRAS.
        currentStyleIndex = (int)Mathf.Repeat(currentStyleIndex - 1, jerseyStyles.Count);
        currentStyle = jerseyStyles[currentStyleIndex];
        UpdatePlayerPreview();
    }

    public void UpdateColor(Color newColor)
    {
        currentImage.color = newColor;
        // With custom colors off, the swatch changes but the preview keeps the team's 2D colors,
        // so no redraw is done.
        if (useCustomColors)
        {
            UpdatePlayerPreview();
        }
    }

    void UpdatePlayerPreview()
    {
        Color[] colors;
        if (useCustomColors)
        {
            colors = new Color[] { colorImage[0].color, colorImage[1].color, colorImage[2].color };
        }
        else
        {
            colors = new Color[] { currentTeam.m_Color1, currentTeam.m_Color2, currentTeam.m_Color3 };
        }

        // A temporary PlayerModel with position 1 supplies per-player data to the texture calls.
        // It is built from the team's first player when the team has any players.
        PlayerModel tempModel = new PlayerModel();
        if (currentTeam.m_PlayerModelList.Count > 0)
        {
            tempModel.Initialize(currentTeam.m_PlayerModelList[0], currentTeam);
        }
        tempModel.m_Position = 1;
        // Only the preview that matches currentModel is shown, while all four get the same texture
        // call below.
        adultMalePreview.SetActive(currentModel == TeamModel.PLAYER_3D_MODEL.ADULT_MALE);
        adultFemalePreview.SetActive(currentModel == TeamModel.PLAYER_3D_MODEL.ADULT_FEMALE);
        kidMalePreview.SetActive(currentModel == TeamModel.PLAYER_3D_MODEL.KID_MALE);
        kidFemalePreview.SetActive(currentModel == TeamModel.PLAYER_3D_MODEL.KID_FEMALE);
        Board3DManager.instance.SetPlayerTexture(adultMalePreview, colors, currentStyle, currentModel, tempModel, null, true);
        Board3DManager.instance.SetPlayerTexture(adultFemalePreview, colors, currentStyle, currentModel, tempModel, null, true);
        Board3DManager.instance.SetPlayerTexture(kidMalePreview, colors, currentStyle, currentModel, tempModel, null, true);
        Board3DManager.instance.SetPlayerTexture(kidFemalePreview, colors, currentStyle, currentModel, tempModel, null, true);
    }

    private void UpdateColorButtons()
    {
        bool active = useCustomColors;
        for (int i = 0; i < colorImage.Length; i++)
        {
            Color tempColor = colorImage[i].color;
            // Swatches keep their RGB when off and only drop to inactiveColorsAlpha (0.5 by
            // default), so switching back restores full alpha without losing the color.
            tempColor.a = (active) ? 1f : inactiveColorsAlpha;
            colorImage[i].color = tempColor;
        }
    }
}
