/*
 * Copies the 3D stadium and 8-bit display state into toggles and three color swatches, and lets
 * the user change the swatches through color picker popups. On OK it writes everything back to
 * UserSettings and Board3DManager and saves to file. On animated boards an extra panel exposes
 * animation tuning values, which are range-checked before being stored through QualityDefines.
 * Cancel discards every edit, since nothing is written until OK.
 */
using UnityEngine;

public class Settings3DDialog : DefaultDialogController {
    #region Variables

    public UnityEngine.UI.Toggle stadium3DToggle;
    public UnityEngine.UI.Toggle realistic3DToggle;
    public UnityEngine.UI.Toggle eightBitMode;
    public GameObject customColors;
    public UnityEngine.GameObject eightBitContainer;
    public GameObject eightBitTip;
    public UnityEngine.UI.Image color1;
    public UnityEngine.UI.Image color2;
    public UnityEngine.UI.Image color3;

    public GameObject animationSettingsPanel;

    public UnityEngine.UI.InputField frameMinTime;
    public UnityEngine.UI.InputField playerMaxSpeed;
    public UnityEngine.UI.InputField ballMaxSpeed;
    public UnityEngine.UI.InputField gravitySpeed;
    public UnityEngine.UI.InputField maxHeight;
    public RectTransform backgroundRect;

    #endregion Variables

    #region Dialog Methods

    /// <summary>
    /// Order matters here. User settings are set before the stand refresh, and the animation values
    /// are saved before the settings file. The 8-bit switch comes last and runs only when the mode
    /// actually differs.
    /// </summary>
    private void ApplyChanges() {
        UserSettings.ShowStand3D = stadium3DToggle.isOn;
        UserSettings.Realistic3D = realistic3DToggle.isOn;

        if (stadium3DToggle.isOn)
        {
            UserSettings.customStadiumColors[0] = color1.color;
            UserSettings.customStadiumColors[1] = color2.color;
            UserSettings.customStadiumColors[2] = color3.color;
        }
        else
        {
            // With stands off, the custom colors are cleared, but the swatch colors are still sent
            // to the board below.
            UserSettings.customStadiumColors[0] = null;
            UserSettings.customStadiumColors[1] = null;
            UserSettings.customStadiumColors[2] = null;
        }

        Board3DManager.instance.RefreshStandsVisibilty();
        Board3DManager.instance.SetStadiumColors(color1.color, color2.color, color3.color);

        if (BoardManager.IsCurrentBoardAnimated())
        {
            ApplyAnimationSettings();
        }

        UserSettings.SaveSettingsToFile();
        
        if(eightBitMode.isOn != Board3DManager.instance.inEightBitMode)
        {
            Board3DManager.instance.SetEightBitMode(eightBitMode.isOn);
        }
    }

    public override void OkButtonClicked() {
        ApplyChanges();
        CloseDialog();
    }

    public override void CancelButtonClicked() {
        CloseDialog();
    }

    public void AdvancedButton()
    {
        DialogController.Instance.OpenQualitySettingsDialog(this);
    }

    /// <summary>
    /// Each control is set from the current state, so reopening the dialog shows the stored values
    /// rather than earlier unsaved edits.
    /// </summary>
    public void StartDialog() {
        stadium3DToggle.isOn = UserSettings.ShowStand3D;
        realistic3DToggle.isOn = UserSettings.Realistic3D;
        eightBitMode.isOn = Board3DManager.instance.inEightBitMode;
        // The 8-bit option appears only on animated boards, and only when the remote flag is set
        // or the account name contains one of two fixed substrings.
        bool flagSpecial = UnityEngine.RemoteSettings.GetBool("special8bit", false);
        flagSpecial |= UserSettings.UserAccount.Contains("studio.example")
                    || UserSettings.UserAccount.Contains("tester@mail.example");
        eightBitContainer.gameObject.SetActive(BoardManager.IsCurrentBoardAnimated() && flagSpecial);
        customColors.SetActive(stadium3DToggle.isOn);
        color1.color = Board3DManager.instance.stadiumMaterial1.color;
        color2.color = Board3DManager.instance.stadiumMaterial2.color;
        color3.color = Board3DManager.instance.stadiumMaterial3.color;

        // Flipping the stadium toggle shows or hides the swatches and resets all three to the
        // board defaults, which discards any picked colors.
        stadium3DToggle.onValueChanged.AddListener((bool x) => {
            customColors.SetActive(stadium3DToggle.isOn);
            color1.color = Board3DManager.instance.defaultStadiumColor1;
            color2.color = Board3DManager.instance.defaultStadiumColor2;
            color3.color = Board3DManager.instance.defaultStadiumColor3;
        });
        
        if (BoardManager.IsCurrentBoardAnimated())
        {
            animationSettingsPanel.SetActive(true);
            // The taller background makes room for the animation panel.
            backgroundRect.SetSizeDeltaY(550);
            LoagAnimationSettingsToUI(QualityDefines.GetCurrentAnimation3DSettings());
        }
        else
        {
            animationSettingsPanel.SetActive(false);
            backgroundRect.SetSizeDeltaY(290);
        }
    }

    private void LoagAnimationSettingsToUI(QualityDefines.Animation3DSettings settings)
    {
        frameMinTime.text = settings.minFrameTime.ToString();
        playerMaxSpeed.text = settings.playerMaxSpeed.ToString();
        ballMaxSpeed.text = settings.ballMaxSpeed.ToString();
        gravitySpeed.text = settings.gravityAcc.ToString();
        maxHeight.text = settings.maxHeight.ToString();
    }

    /// <summary>
    /// Starts from the stored settings and replaces a field only when its text parses into range,
    /// so bad input keeps the old value. Text that does not parse makes TryParse yield 0, which
    /// lies outside every range.
    /// </summary>
    private void ApplyAnimationSettings()
    {
        var settings = QualityDefines.GetCurrentAnimation3DSettings();
        
        float frameTime = -1;
        // Commas become dots and parsing uses the invariant culture, so "2,5" and "2.5" both give
        // 2.5. The accepted range is above 0 and up to 10.
        float.TryParse(frameMinTime.text.Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out frameTime);
        if(frameTime > 0 && frameTime <= 10)
        {
            settings.minFrameTime = frameTime;
        }

        int playerspeed = -1;
        int.TryParse(playerMaxSpeed.text, out playerspeed);
        // The inclusive ranges are 10 to 50 for player speed, 10 to 150 for ball speed, 5 to 30
        // for gravity and 2 to 15 for max height.
        if(playerspeed >= 10 && playerspeed <= 50)
        {
            settings.playerMaxSpeed = playerspeed;
        }

        int ballspeed = -1;
        int.TryParse(ballMaxSpeed.text, out ballspeed);
        if (ballspeed >= 10 && ballspeed <= 150)
        {
            settings.ballMaxSpeed = ballspeed;
        }

        int gravity = -1;
        int.TryParse(gravitySpeed.text, out gravity);
        if (gravity >= 5 && gravity <= 30)
        {
            settings.gravityAcc = gravity;
        }

        int maxheightInt = -1;
        int.TryParse(maxHeight.text, out maxheightInt);
        if (maxheightInt >= 2 && maxheightInt <= 15)
        {
            settings.maxHeight = maxheightInt;
        }

        QualityDefines.SaveAnimation3DSettings(settings);
    }

    /// <summary>
    /// Only fills the fields with defaults. They are stored only if OK is then pressed on an
    /// animated board.
    /// </summary>
    public void ResetAnimationSettings()
    {
        var settings = QualityDefines.GetDefaultAnimation3DSettings();
        LoagAnimationSettingsToUI(settings);
    }

    public void CloseDialog() {
        DialogController.Instance.CloseSettings3DDialog();
    }

    public void Color1Clicked() {
        // The picker opens at the swatch with its current color, and its callback writes the
        // choice back to that swatch only.
        PopUpController.Instance.OpenColorPickerPopUp(null, OnColor1Selected, color1.color, ColorPickerPopUp.ArrowPosition.down_left, color1.transform.position);
    }

    public void Color2Clicked() {
        PopUpController.Instance.OpenColorPickerPopUp(null, OnColor2Selected, color2.color, ColorPickerPopUp.ArrowPosition.down_left, color2.transform.position);
    }

    public void Color3Clicked() {
        PopUpController.Instance.OpenColorPickerPopUp(null, OnColor3Selected, color3.color, ColorPickerPopUp.ArrowPosition.down_left, color3.transform.position);
    }

    public void OnColor1Selected(Color color) {
        color1.color = color;
    }

    public void OnColor2Selected(Color color) {
        color2.color = color;
    }

    public void OnColor3Selected(Color color) {
        color3.color = color;
    }
    
    public void OpenClose8bQuickTip(){
        eightBitTip.SetActive(!eightBitTip.activeInHierarchy);
    }
    #endregion Dialog Methods
}
