/*
 * Holds general user preferences: ink path visibility, ball possession, watermark, fullscreen,
 * collapsed window, perspective goals and language. Initialize sizes the background and fills the
 * language list, and StartDialog loads the current values into the controls. OK writes them to
 * UserSettings, triggers the board or UI refresh tied to each changed value, and saves the file;
 * Cancel writes nothing. The watermark toggle is checked against the license as soon as it
 * changes.
 */
using System.Linq;
using UnityEngine;
using System.Runtime.InteropServices;

public class TPSettingsDialog : DefaultDialogController {
    #region Variables
    //height
    private float DIALOG_HEIGHT = 565;

    public RectTransform background;
    public UnityEngine.UI.Text versionLabel;
    public UnityEngine.UI.Toggle macReduceToggle;
    public UnityEngine.UI.Toggle showHomePathToggle;
    public UnityEngine.UI.Toggle showAwayPathToggle;
    public UnityEngine.UI.Toggle showBallPathToggle;
    public UnityEngine.UI.Toggle showBallPathDashed;
    public UnityEngine.UI.Toggle defineBallPossessionToggle;
    public UnityEngine.UI.Toggle removeWaterMark;
    public UnityEngine.UI.Toggle goalsToggle;
    public ImageToggle collapsedToggle;
    public TextComboBox languageCombobox;
    public GameObject comboboxClickBlocker;
    public UnityEngine.UI.Text languageText;
    public CustomToggle fullscreenToggle;
    #endregion

    /// <summary>
    /// Native functions from the SaveFileDialog library. Strings are passed as BSTR with the
    /// stdcall convention, and the first function returns a bool.
    /// </summary>
    [DllImport("SaveFileDialog", EntryPoint = "ShowConfirmationDialog", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern bool ShowConfirmationDialog([MarshalAs(UnmanagedType.BStr)]string a_message, [MarshalAs(UnmanagedType.BStr)]string a_caption, int leftBound);

    [DllImport("SaveFileDialog", EntryPoint = "ShowOkConfirmationDialog", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern void ShowOkConfirmationDialog([MarshalAs(UnmanagedType.BStr)]string a_message, [MarshalAs(UnmanagedType.BStr)]string a_caption, int leftBound);

    #region Dialog Methods
    private void ApplyChanges() {
        // SetLanguage reports whether the language changed, and the index is stored either way.
        bool languageChanged = DravatiaManager.SetLanguage(languageText.text);
        UserSettings.SettingsLanguage = DravatiaManager.GetCurrentLanguageIndex();
        if(languageChanged) {
            UIMaster.Instance.UpdateLanguage();

            //Update number image's language
            if(BoardManager.m_CurrentTeam1Model.IsPositionAppearance()) {
                GameObjectManager.UpdateTeamNumberTextures(BoardManager.m_CurrentBoardView.m_TeamView1);
            }

            if(BoardManager.m_CurrentTeam2Model.IsPositionAppearance()) {
                GameObjectManager.UpdateTeamNumberTextures(BoardManager.m_CurrentBoardView.m_TeamView2);
            }
        }

        // The old value is compared before it is overwritten, so the possession refresh runs only
        // on a real change.
        bool ballPossessionChanged = UserSettings.defineBallPossession != defineBallPossessionToggle.isOn;
        UserSettings.defineBallPossession = defineBallPossessionToggle.isOn;
        if(ballPossessionChanged) {
            GameObjectManager.UpdateBallPossessionToUserSetting();
        }
        // The toggle means "remove", so its value is the inverse of ShowWatermark.
        if(removeWaterMark.isOn != !UserSettings.ShowWatermark) {
            UserSettings.ShowWatermark = !removeWaterMark.isOn;
        }

        // Fullscreen is applied on every OK, whether or not it changed.
        UIUtils.SetFullscreen(fullscreenToggle.isActive);

       
        // The collapsed state is the toggle's right position.
        if(UserSettings.CollapsedWindow != collapsedToggle.IsRight()) {
            UserSettings.CollapsedWindow = collapsedToggle.IsRight();
        }

        UserSettings.ShownInkTeam1 = showHomePathToggle.isOn;
        UserSettings.ShownInkTeam2 = showAwayPathToggle.isOn;
        UserSettings.ShownInkPathBall = showBallPathToggle.isOn;
        UserSettings.DashedPathForBalls = showBallPathDashed.isOn;
        if(UserSettings.HidePerspectiveGoals != goalsToggle.isOn) {
            UserSettings.HidePerspectiveGoals = goalsToggle.isOn;
            BoardManager.RefreshPespectiveGoals();
        }

        // The file is saved last, so every assignment above reaches it.
        UserSettings.SaveSettingsToFile();
    }

    public override void OkButtonClicked() {
        ApplyChanges();
        CloseDialog();
    }

    public override void CancelButtonClicked() {
        CloseDialog();
    }

    public void AdvancedButton() {
        DialogController.Instance.OpenQualitySettingsDialog(this);
    }

    public void StartDialog() {
        showHomePathToggle.isOn = UserSettings.ShownInkTeam1;
        showAwayPathToggle.isOn = UserSettings.ShownInkTeam2;
        showBallPathToggle.isOn = UserSettings.ShownInkPathBall;
        showBallPathDashed.isOn = UserSettings.DashedPathForBalls;
        defineBallPossessionToggle.isOn = UserSettings.defineBallPossession;
        removeWaterMark.isOn = !UserSettings.ShowWatermark;
        goalsToggle.isOn = UserSettings.HidePerspectiveGoals;
        // The reduce-rate toggle is always hidden.
        macReduceToggle.gameObject.SetActive(false);// 21/08 removida a opção de reduzir a taxa

        collapsedToggle.SetState(UserSettings.CollapsedWindow);


        // Checks the license each time the watermark toggle changes.
        removeWaterMark.onValueChanged.AddListener(WatermarkChanged);

        languageText.text = DravatiaManager.GetCurrentLanguage();
        
        fullscreenToggle.SetToggleActive(UIUtils.IsFullscreen());
    }

    private void WatermarkChanged(bool isOn) {

        // Any result other than NOT_LOCKED shows the locked message and turns the toggle back off.
        LicenseManager.FEATURE_LOCKED_RESULT result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.WATERMARK);
        if(result != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED) {
            Demo.ShowFeatureLockedMessage(result);
            // Listeners are removed while isOn is reset, so setting it does not call this handler
            // again.
            removeWaterMark.onValueChanged.RemoveAllListeners();
            removeWaterMark.isOn = false;
            removeWaterMark.onValueChanged.AddListener(WatermarkChanged);
            return;
        }
    }

    /// <summary>
    /// Turning the option on sets 20 fps and stores reduceMac = 1. Turning it off restores 30 fps
    /// and stores 0, but only when the rate is exactly 20, so other rates stay untouched.
    /// </summary>
    private void ApplyMacReduceFramework(bool isOn) {
        if(isOn) {
            if(Application.targetFrameRate != 20) {
                Application.targetFrameRate = 20;
                PlayerPrefs.SetInt("reduceMac", 1);
                PlayerPrefs.Save();
            }
        } else {
            if(Application.targetFrameRate == 20) {
                Application.targetFrameRate = 30;
                PlayerPrefs.SetInt("reduceMac", 0);
                PlayerPrefs.Save();
            }
        }
    }

    public void CloseDialog() {
        DialogController.Instance.CloseTPSettingsDialog();
    }

    public void Initialize() {
        // 565 + 40 + 120 gives a height of 725.
        DIALOG_HEIGHT += 40;
        DIALOG_HEIGHT += 120;
        background.SetSizeDeltaY(DIALOG_HEIGHT);
        versionLabel.text = Application.version + "v";

        InitializeLanguageCombobox();
    }

    /// <summary>
    /// Each language is added with its array index as the value and its name as the label.
    /// </summary>
    private void InitializeLanguageCombobox() {
        for(int i = 0; i < DravatiaManager.availableLanguages.Length; ++i) {
            languageCombobox.AddObjectToComboBox(i, DravatiaManager.availableLanguages[i]);
        }

        languageText.text = DravatiaManager.GetCurrentLanguage();
    }

    public void OpenCombobox() {
        languageCombobox.gameObject.SetActive(true);
        comboboxClickBlocker.SetActive(true);
        languageCombobox.SetCallback(LanguageSelectedCallback);
    }

    public void CloseCombobox() {
        languageCombobox.gameObject.SetActive(false);
        comboboxClickBlocker.SetActive(false);
    }
    #endregion

    #region Callbacks from child's
    /// <summary>
    /// Only the label changes here; the language is applied when OK runs ApplyChanges.
    /// </summary>
    public void LanguageSelectedCallback(object value, string itemText) {
        languageText.text = itemText;
        CloseCombobox();
    }
    #endregion
}
