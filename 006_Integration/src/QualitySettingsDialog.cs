/*
 * Reads the live graphics quality values into the dialog's controls and, on OK, sends the edited
 * values to QualityDefines.ApplyQualities in one call. StartDialog must run first, since it
 * records the dialog to return to and fills the antialiasing list. Picking from that list only
 * changes the label text; ApplySettings turns the label back into a sample count.
 */
using System.Collections;
using UnityEngine;

public class QualitySettingsDialog : DefaultDialogController
{
    #region Variables


    public TextComboBox antialisCombo;
    public GameObject comboboxClickBlocker;
    public UnityEngine.UI.Text antialiasText;
    public CustomToggle vSyncToggle;
    public CustomToggle shadowToggle;
    public CustomToggle disableInkTouchToggle;
    public UnityEngine.UI.InputField targetFPSInput;

    private DefaultDialogController previousDialog;
    #endregion 

    #region Dialog Methods

    public void StartDialog(DefaultDialogController aPreviousDoalog)
    {
        
        previousDialog = aPreviousDoalog;

        InitializeCombobox();
        SetValues();

        // The toggle stays visible when the remote setting has no value, because the default
        // passed here is true.
        disableInkTouchToggle.gameObject.SetActive(UnityEngine.RemoteSettings.GetBool("INFLATE_INK_TOUCH", true));
    }

    public void CloseDialog()
    {
        DialogController.Instance.CloseQualitySettingsDialog(previousDialog);
    }

    public void Initialize()
    {
        
    }

    /// <summary>
    /// Any vSyncCount of 1 or more reads as on, as does any shadow mode other than Disable. The
    /// ink-touch toggle is inverted, so it is on when increased ink touch is off.
    /// </summary>
    private void SetValues()
    {
        // VSync
        vSyncToggle.SetToggleActive(QualitySettings.vSyncCount >= 1);
        // Shadow
        shadowToggle.SetToggleActive(QualitySettings.shadows != ShadowQuality.Disable);
        // Increared Ink-Touch
        disableInkTouchToggle.SetToggleActive(!QualityDefines.GetIncreasedInkTouch());
        //Target Framerate
        targetFPSInput.text = Application.targetFrameRate.ToString();
        //AntiAliasing
        antialiasText.text = QualitySettings.antiAliasing > 0 ? (QualitySettings.antiAliasing + "x") : "0";
    }

    /// <summary>
    /// Adds the values 0 to 3 with the labels "0", "2x", "4x" and "8x", which are the same texts
    /// SetValues writes.
    /// </summary>
    private void InitializeCombobox() {
        antialisCombo.ClearComboBox();
        for (int i = 0; i < 4; ++i) {
            antialisCombo.AddObjectToComboBox(i, (i > 0) ? Mathf.Pow(2, i) + "x" : "0");
        }
        antialiasText.text = QualitySettings.antiAliasing > 0 ? (QualitySettings.antiAliasing + "x") : "0";
    }

    /// <summary>
    /// On OK, a prior vSyncCount of 2 comes back as 1, and a partial shadow mode comes back as All.
    /// </summary>
    public void ApplySettings()
    {
        //Vsync apply the changed settings
        int vSyncCount = vSyncToggle.isActive ? 1 : 0;

        //Shadow apply the changed settings
        ShadowQuality shadowQuality = shadowToggle.isActive ? ShadowQuality.All : ShadowQuality.Disable;

        //Target Framerate apply the changed settings
        int targetFPS = -1;
        // If the text does not parse, TryParse overwrites the -1 with 0.
        int.TryParse(targetFPSInput.text, out targetFPS);

        //Antialiasing
        int antialiasingConverted = antialisCombo.GetSelectedItem(antialiasText.text);
        // The selected value is an exponent: 3 gives 2^3 = 8 samples, and 0 stays 0.
        antialiasingConverted = antialiasingConverted > 0 ? (int)Mathf.Pow(2, antialiasingConverted) : 0;

        //Apply QualityDefinesChanges
        QualityDefines.ApplyQualities(antialiasingConverted, shadowQuality, vSyncCount, targetFPS, !disableInkTouchToggle.isActive, true);
    }

    public void ResetSettingsButton()
    {
        QualityDefines.ResetQualities();
        Main.Instance.StartCoroutine(RefreshQualityValues());
    }

    public IEnumerator RefreshQualityValues()
    {
        // Waits one frame after the reset before reading the values back into the controls.
        yield return 0;
        SetValues();
    }

    public void HiddenDebugButton() {
        Main.Instance.debugCanvas.SetActive(!Main.Instance.debugCanvas.activeInHierarchy);
    }

    #endregion

    #region Buttons

    public override void OkButtonClicked()
    {
        ApplySettings();
        CloseDialog();
    }

    public override void CancelButtonClicked()
    {
        CloseDialog();
    }

    public void OpenCombobox() {
        antialisCombo.gameObject.SetActive(true);
        comboboxClickBlocker.SetActive(true);
        antialisCombo.SetCallback(AntialiasSelectedCallback);
    }

    public void CloseCombobox() {
        antialisCombo.gameObject.SetActive(false);
        comboboxClickBlocker.SetActive(false);
    }
    #endregion

    #region Callback from childs

    public void AntialiasSelectedCallback(object value, string itemText) {
        antialiasText.text = itemText;
        CloseCombobox();
    }

    #endregion
}
