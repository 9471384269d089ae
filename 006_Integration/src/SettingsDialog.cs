/*
 * A menu dialog that closes itself before opening the account dialog or the TP settings dialog.
 */
using UnityEngine;

public class SettingsDialog : DefaultDialogController {
    #region Dialog Methods

    public void CloseDialog() {
        DialogController.Instance.CloseSettingsDialog();
    }

    public void AccountButtonClicked() {
        CloseDialog();
        // Logs an analytics event when the account dialog is opened from this menu.
        GoogleAnalyticsHelper.LogEvent("OpenAccountFromMenu");
        DialogController.Instance.OpenAccountDialog();
    }

    public void TPSettingsButtonClicked() {
        CloseDialog();
        DialogController.Instance.OpenTPSettingsDialog();
    }
    #endregion Dialog Methods


    #region Buttons
    public override void OkButtonClicked() {
        CloseDialog();
    }

    #endregion

}
