/*
 * Drives the export dialog for repository profiles. A combo box lists every profile in
 * TPediaSettings plus a trailing bold import entry, and choosing a profile makes it the current
 * selection and saves it. Actions that need an account hide this dialog and open the login dialog
 * with the selected profile's subdomain or override domain; TPediaLoginCallback then shows this
 * dialog again and refreshes the login/logout label. Importing a profile file loads it, runs a
 * login against it, and only on success registers it and rebuilds the list.
 */
using Integration.API;
using UnityEngine;
using UnityEngine.UI;

public class VelroTraExportDialog : DefaultDialogController {
    public TextComboBox profilesCombobox;
    public GameObject comboBoxClickBlocker;
    public Text profileText;
    public GameObject userMenu;
    public Text loginoutButtonText;

    public void Awake() {
        // Subscribing in Awake means the list is rebuilt on a language change even before
        // StartDialog has run.
        DravatiaManager.OnLanguageSet += DravatiaManager_OnLanguageSet;
    }

    private void DravatiaManager_OnLanguageSet() {
        this.InitializeProfilesComboBox();
    }

    public void Initialize() {
    }


    public void CloseDialog() {
        DialogController.Instance.CloseTPediaExportDialog();
    }

    public void StartDialog() {
        GoogleAnalyticsHelper.LogEvent("TPediaExportDialogOpened");
        loginoutButtonText.text = UserSettings.TPediaUserAccountValidated ? DravatiaText.LOGOUT_LABEL : DravatiaText.LOGIN_LABEL;
        // The list is built only when empty, so later openings keep the existing items;
        // ImportFinished, OnReset and language changes rebuild it explicitly.
        if (profilesCombobox.Count == 0)
            this.InitializeProfilesComboBox();
    }

    /// <summary>
    /// Mostra o menu dos perfis.
    /// </summary>
    public void ShowCombobox() {
        this.comboBoxClickBlocker.SetActive(true);
        profilesCombobox.gameObject.SetActive(true);
        // The callback is set each time the list is shown, so selections always route to
        // ComboBoxClickCallback.
        profilesCombobox.SetCallback(ComboBoxClickCallback);
    }

    public void CloseCombobox() {
        profilesCombobox.gameObject.SetActive(false);
        comboBoxClickBlocker.SetActive(false);
    }

    /// <summary>
    /// Callback do combo box: value não null = > seleciona profile, null = > clicou no botão import
    /// </summary>
    public void ComboBoxClickCallback(object value, string itemText) {
        if (value == null) { //Import
            // The save dialog starts in the projects folder with forward slashes turned into
            // backslashes, and its result goes to
            // FileDialogListener.LoadTPediaProfileDelegateStatic rather than back here.
            FileManagerSettings.ShowSaveDialogInterface(
                        FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"),
                        FileManagerSettings.TPEDIA_PROFILE_FILE_EXT,
                        FileManagerSettings.REPOSITORY_PROFILE_FILE_FILTER,
                        false,
                        FileDialogListener.LoadTPediaProfileDelegateStatic
                        );
        } else if (value is TPediaSettings.TPediaProfile) {
            // A non-null value of any other type is ignored, but the combo box still closes below.
            profileText.text = ((TPediaSettings.TPediaProfile)value).name;
            TPediaSettings.currentSelected = (TPediaSettings.TPediaProfile)value;
            TPediaSettings.Save();
            TPediaSettings.currentSelected.Debug();
        }
        this.CloseCombobox();
    }

    public void ImportProfile(TPediaSettings.TPediaProfile importedProfile, TPediaLoginDialog.TpediaDialogCallback callback = null) {
        // A profile is usable only with a subdomain or an override domain; otherwise the error is
        // shown and the callback, if any, gets a null provider and false.
        if (importedProfile != null && (!string.IsNullOrEmpty(importedProfile.subdomain) || !string.IsNullOrEmpty(importedProfile.overrideDomain))) {
            importedProfile.Debug();
            LogUtils.Log("Login!");
            // The imported profile goes to the login dialog, which hands it back to the callback
            // as the provider.
            DialogController.Instance.OpenTPediaLoginDialog(importedProfile, callback, importedProfile.subdomain, importedProfile.overrideDomain);
        } else {
            Integration.API.RepositoryUtils.ShowErrorMessage(DravatiaText.Repositories.INVALID_PROFILE);
            LogUtils.Log("falhou import profile tpedia");
            if (callback != null)
                callback.Invoke(null, false);
            return;
        }
    }

    public void ImportFile(string path, TPediaLoginDialog.TpediaDialogCallback callback = null) {
        LogUtils.Log("IMPORT: " + path);
        if (callback == null) {
            // Without a caller-supplied callback, the login result goes to
            // TPediaImportProfileLoginCallback, which registers the profile only after a
            // successful login.
            callback = this.TPediaImportProfileLoginCallback;
        }
        // A null result from AddProfileFromFile is handled by ImportProfile as an invalid profile.
        var importedProfile = TPediaSettings.AddProfileFromFile(path);
        this.ImportProfile(importedProfile, callback);
    }

    public void TPediaImportProfileLoginCallback(IRepositoryProvider provider, bool registered) {
        // A null provider means the profile was rejected; registered false comes from cancelling
        // the login dialog. Both report failure, and only a successful login adds the profile to
        // TPediaSettings.
        if (provider == null) {
            DialogController.Instance.tpediaExportDialog.ImportFinished(false);
            return;
        }
        loginoutButtonText.text = UserSettings.TPediaUserAccountValidated ? DravatiaText.LOGOUT_LABEL : DravatiaText.LOGIN_LABEL;
        if (registered) {
            TPediaSettings.AddProfile((TPediaSettings.TPediaProfile)provider);
            DialogController.Instance.tpediaExportDialog.ImportFinished(true);
        } else {
            DialogController.Instance.tpediaExportDialog.ImportFinished(false);
        }
    }

    public void ImportFinished(bool success) {
        // Logged on both outcomes; only success rebuilds the list.
        GoogleAnalyticsHelper.LogEvent("TPediaExportDialogProfileImported");
        if (success) {
            InitializeProfilesComboBox();
        }
    }

    private void InitializeProfilesComboBox() {
        profilesCombobox.ClearComboBox();

        foreach (var profile in TPediaSettings.profilesContainer.profiles) {
            // profileText follows the listed profile that equals currentSelected.
            profilesCombobox.AddObjectToComboBox(profile, profile.name);
            if (profile == TPediaSettings.currentSelected)
                profileText.text = profile.name;
        }
        // The null value marks the import entry, which the null branch in ComboBoxClickCallback
        // handles; it is always added last and set in bold.
        var importLabel = profilesCombobox.AddObjectToComboBox(null, DravatiaText.IMPORT_LABEL);
        importLabel.itemText.fontStyle = FontStyle.Bold;
        profilesCombobox.initialPosition = profilesCombobox.comboObjectsParent.transform.localPosition;
    }


    /// <summary>
    /// Abre o dialog de TPedia Export Settings (antigo TPedia Export dialog).
    /// </summary>
    public void OnOpenSettingsPressed() {
        GoogleAnalyticsHelper.LogEvent("TPediaExportDialogOpenSettings");
        // Without a validated account, settings stay closed; the login dialog opens instead with a
        // null profile, and TPediaLoginCallback only restores this dialog without opening settings
        // afterwards.
        if (!UserSettings.TPediaUserAccountValidated) {
            this.gameObject.SetActive(false);
            var selectedProfile = TPediaSettings.currentSelected;
            DialogController.Instance.OpenTPediaLoginDialog(null, this.TPediaLoginCallback, selectedProfile != null ? selectedProfile.subdomain : null, selectedProfile != null ? selectedProfile.overrideDomain : null);
        } else {
            this.gameObject.SetActive(false);
            // OnSettingsClosed is passed so that this hidden dialog reappears when settings close.
            DialogController.Instance.OpenTPediaExportSettingsDialog(OnSettingsClosed);
        }
    }

    public void OnSettingsClosed() {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Botão de Cancel do dialog.
    /// </summary>
    public override void CancelButtonClicked() {
        this.CloseDialog();
    }

    /// <summary>
    /// botão do perfil que abre o menu do usuario com as opções de login e ver o tpedia
    /// </summary>
    public void ShowUserMenu() {
        this.userMenu.SetActive(true);
    }

    /// <summary>
    /// Fecha o menu do usuario (botão fora do menu tbm faz essa função)
    /// </summary>
    public void CloseUserMenu() {
        this.userMenu.SetActive(false);
    }

    /// <summary>
    /// Botão do Menu do usuario - Abre o tpedia com o profile logado
    /// </summary>
    public void OpenTpediacom() {
        this.CloseUserMenu();

        // Only the subdomain is consulted; a missing profile or empty subdomain opens the default
        // site, and overrideDomain plays no part here.
        if (TPediaSettings.currentSelected != null && !string.IsNullOrEmpty(TPediaSettings.currentSelected.subdomain)) {
            if (!string.IsNullOrEmpty(TPediaSettings.currentSelected.subdomain)) {
                UIUtils.ShowWebPage("https://" + TPediaSettings.currentSelected.subdomain + ".coachwiki.example/");
            } else {
                UIUtils.ShowWebPage("https://coachwiki.example/");
            }
        } else {
            UIUtils.ShowWebPage("https://coachwiki.example/");
        }
    }

    /// <summary>
    /// Callback do botão do Menu do usuario - Se estiver logado do trpedia faz logout : se não estiver logado inicia o login do tpedia direto
    /// </summary>
    public void LoginoutTpedia() {
        this.CloseUserMenu();

        // Logging out also resets the selection to the default profile, saving only if one exists,
        // and sets the label to login directly.
        if (UserSettings.TPediaUserAccountValidated) {
            TPediaSettings.currentSelected = TPediaSettings.GetDefaultTpediaProfile();
            if (TPediaSettings.currentSelected != null) {
                TPediaSettings.Save();
            }
            UserSettings.LogoutTpedia();
            UserSettings.SaveSettingsToFile();
            this.CloseUserMenu();
            loginoutButtonText.text = DravatiaText.LOGIN_LABEL;
        } else {
            this.gameObject.SetActive(false);
            var selectedProfile = TPediaSettings.currentSelected;
            DialogController.Instance.OpenTPediaLoginDialog(null, this.TPediaLoginCallback, selectedProfile != null ? selectedProfile.subdomain : null, selectedProfile != null ? selectedProfile.overrideDomain : null);
        }
    }

    /// <summary>
    /// Abre o dialog de share para o TPedia
    /// </summary>
    public void OnSharePressed() {
        if (!UserSettings.TPediaUserAccountValidated) {
            GoogleAnalyticsHelper.LogEvent("TPediaExportDialogShareNotLogged");
            this.gameObject.SetActive(false);
            var selectedProfile = TPediaSettings.currentSelected;
            DialogController.Instance.OpenTPediaLoginDialog(null, this.TPediaLoginCallback, selectedProfile != null ? selectedProfile.subdomain : null, selectedProfile != null ? selectedProfile.overrideDomain : null);
        } else {
            GoogleAnalyticsHelper.LogEvent("TPediaExportDialogShare");
            this.CloseDialog();
            // Share closes this dialog instead of hiding it, then opens the repository dialog in
            // share mode with the current profile.
            DialogController.Instance.OpenRepositoryDialog(TPediaSettings.currentSelected, RepositoriesDialogController.MODE.SHARE, true);
        }
    }

    public void OnReset() {
        // Reset logs out, restores TPediaSettings, rebuilds the list, then reads the label back
        // from UserSettings after the logout.
        UserSettings.LogoutTpedia();
        UserSettings.SaveSettingsToFile();
        TPediaSettings.Reset();
        InitializeProfilesComboBox();
        loginoutButtonText.text = UserSettings.TPediaUserAccountValidated ? DravatiaText.LOGOUT_LABEL : DravatiaText.LOGIN_LABEL;
    }

    public void TPediaLoginCallback(IRepositoryProvider provider, bool registered) {
        // Used for every login opened from this dialog; the provider and outcome are ignored, and
        // the label reflects whatever UserSettings now holds.
        this.gameObject.SetActive(true);
        loginoutButtonText.text = UserSettings.TPediaUserAccountValidated ? DravatiaText.LOGOUT_LABEL : DravatiaText.LOGIN_LABEL;
    }
}
