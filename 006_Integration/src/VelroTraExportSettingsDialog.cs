/*
 * Edits the post server, signal server, projects database and FTP overrides of one profile.
 * StartDialog fills a field only where the profile's value differs from its default and leaves it
 * blank otherwise. OnSavePressed reverses this by writing each blank field back as the default,
 * then saves TPediaSettings and closes. Closing invokes the callback given to StartDialog, if
 * there is one, which the export dialog uses to show itself again.
 */
using UnityEngine;
using UnityEngine.UI;

public class VelroTraExportSettingsDialog : DefaultDialogController {
    public delegate void DialogClosedCallback();
    private DialogClosedCallback closeCallback;

    public InputField serverAddressInputField;
    public InputField serverSignalAddress;
    public InputField serverProjectsAddress;
    public InputField userAccount;

    public InputField ftpAccount;
    public InputField ftpPWD;
    public Text title;

    private TPediaSettings.TPediaProfile m_currentProfile;

    public void Initialize() {

    }

    public void StartDialog(TPediaSettings.TPediaProfile currentProfile, DialogClosedCallback callback) {

        m_currentProfile = currentProfile;
        title.text = currentProfile.name;
        // The server and signal values from UserSettings are overwritten below by the profile
        // comparison, so only userAccount keeps its UserSettings value.
        serverAddressInputField.text = UserSettings.TPediaServerAddress;
        serverSignalAddress.text = UserSettings.TPediaServerSignal;
        userAccount.text = UserSettings.TPediaUserAccount;

        // For example, a projects address equal to its default shows an empty field, and saving an
        // empty field stores the default again, so untouched defaults round-trip unchanged.
        if (currentProfile.projects_database_server_address != currentProfile.default_projects_database_server_address)
            serverProjectsAddress.text = currentProfile.projects_database_server_address;
        else
            serverProjectsAddress.text = "";

        if (currentProfile.post_server_url != currentProfile.default_post_server_url)
            serverAddressInputField.text = currentProfile.post_server_url;
        else
            serverAddressInputField.text = "";

        if (currentProfile.signal_server_url != currentProfile.default_signal_server_url)
            serverSignalAddress.text = currentProfile.signal_server_url;
        else
            serverSignalAddress.text = "";

        if (currentProfile.ftp_account != currentProfile.default_ftp_account)
            ftpAccount.text = currentProfile.ftp_account;
        else
            ftpAccount.text = "";

        if (currentProfile.ftp_password != currentProfile.default_ftp_password)
            ftpPWD.text = currentProfile.ftp_password;
        else
            ftpPWD.text = "";


        // Stored last, so OnResetPressed can pass the same callback back in.
        closeCallback = callback;
    }

    /// <summary>
    /// Fecha a dialog.
    /// </summary>
    public void CloseDialog() {
        DialogController.Instance.CloseTPediaExportSettingsDialog();
        // Runs after the dialog is closed, so the caller's reaction happens with this dialog
        // already gone.
        if (closeCallback != null)
            closeCallback();
    }

    /// <summary>
    /// Handles what should happen if the confirmation dialog gets cancelled.
    /// </summary>
    public override void CancelButtonClicked() {
        this.CloseDialog();
    }

    /// <summary>
    /// Callback do botão de salvar.
    /// </summary>
    public void OnSavePressed() {
        if (!string.IsNullOrEmpty(serverAddressInputField.text)) {
            m_currentProfile.post_server_url = serverAddressInputField.text;
        } else {
            // An empty field restores the default, so an empty override can never be stored.
            m_currentProfile.post_server_url = m_currentProfile.default_post_server_url;
        }

        if (!string.IsNullOrEmpty(serverSignalAddress.text)) {
            m_currentProfile.signal_server_url = serverSignalAddress.text;
        } else {
            m_currentProfile.signal_server_url = m_currentProfile.default_signal_server_url;
        }

        if (!string.IsNullOrEmpty(serverProjectsAddress.text)) {
            m_currentProfile.projects_database_server_address = serverProjectsAddress.text;
        } else {
            m_currentProfile.projects_database_server_address = m_currentProfile.default_projects_database_server_address;
        }

        if (!string.IsNullOrEmpty(ftpAccount.text)) {
            m_currentProfile.ftp_account = ftpAccount.text;
        } else {
            m_currentProfile.ftp_account = m_currentProfile.default_ftp_account;
        }

        if (!string.IsNullOrEmpty(ftpPWD.text)) {
            m_currentProfile.ftp_password = ftpPWD.text;
        } else {
            m_currentProfile.ftp_password = m_currentProfile.default_ftp_password;
        }

        // The values are written into m_currentProfile first; TPediaSettings.Save then runs, and
        // CloseDialog fires the close callback.
        TPediaSettings.Save();
        CloseDialog();
    }

    public void OnResetPressed() {
        // Reloads the fields from TPediaSettings.currentSelected, not from the profile StartDialog
        // received, discarding unsaved edits without saving anything.
        this.StartDialog(TPediaSettings.currentSelected, this.closeCallback);
    }
}
