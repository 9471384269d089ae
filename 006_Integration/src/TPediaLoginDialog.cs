/*
 * Runs the sign-in dialog for a repository profile. It checks the e-mail format locally, posts
 * Basic-authenticated credentials to the users/me endpoint of the chosen domain, and on HTTP 200
 * stores the account and token in UserSettings. StartDialog must run first because it records the
 * profile, callback and domain choice that LoginTpedia and CallCallback read later. holdButtons
 * locks login and cancel while a request is in flight, and every failure path and CloseDialog
 * release it.
 */
using Integration.API;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class TPediaLoginDialog : DefaultDialogController {
    /// <summary>
    /// Receives the profile given to StartDialog and whether the login succeeded.
    /// </summary>
    public delegate void TpediaDialogCallback(IRepositoryProvider profile, bool hasRegistered);
    private TpediaDialogCallback registerCallback;

    public Text RemindRegisterButton;
    private string m_Subdomain = "";
    private string m_overrideDomain = "";

    #region Login Elements
    [Header("Login Elements")]
    public InputField emailLoginInputField;
    public InputField passwordLoginInputField;
    #endregion


    /// <summary>
    /// True while a login request runs; LoginClicked and CancelButtonClicked do nothing while it is
    /// set.
    /// </summary>
    private bool holdButtons;
    private IRepositoryProvider m_profile;

    public void Initialize() {

    }

    public void StartDialog(IRepositoryProvider tpediaProfile, TpediaDialogCallback callback, string subdomain = null, string overrideDomain = null) {
        GoogleAnalyticsHelper.LogEvent("LoginTpedia");
        m_profile = tpediaProfile;
        // Input fields are cleared so a reopened dialog starts blank.
        RemindRegisterButton.text = DravatiaText.REMIND_PWD + "/" + DravatiaText.REGISTER_LOGIN_LABEL;
        registerCallback = callback;
        emailLoginInputField.text = "";
        passwordLoginInputField.text = "";

        m_overrideDomain = overrideDomain;

        // A null subdomain is stored as empty; LoginTpedia's IsNullOrEmpty checks treat both
        // alike, as they do for overrideDomain.
        if (subdomain != null) {
            m_Subdomain = subdomain;
        } else {
            m_Subdomain = "";
        }
    }

    public void CloseDialog(bool hasRegistered) {
        // Resets holdButtons so a reopened dialog accepts clicks again.
        holdButtons = false;
        DialogController.Instance.CloseTPediaLoginDialog();
    }

    public override void CancelButtonClicked() {
        // Ignored while a login request is in flight, so cancel cannot close the dialog under a
        // running coroutine.
        if (!holdButtons) {
            CloseDialog(false);
            CallCallback(false);
        }
    }

    private void CallCallback(bool hasRegistered) {
        CloseDialog(hasRegistered);
        if (registerCallback != null) {
            registerCallback(m_profile, hasRegistered);
        }
    }

    public void LoginClicked() {
        if (!holdButtons) {
            // The check and the request both use the trimmed, invariant-lowercased e-mail; the
            // password is only checked for non-zero length here but is trimmed when sent.
            if (IsValidEmail(emailLoginInputField.text.Trim().ToLower(CultureInfo.InvariantCulture)) && passwordLoginInputField.text.Length > 0) {
                StartCoroutine(LoginTpedia(emailLoginInputField.text.Trim().ToLower(CultureInfo.InvariantCulture), passwordLoginInputField.text.Trim()));
                holdButtons = true;
            } else {
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.INVALID_EMAIL_MATCH_PWD_TEXT);
                holdButtons = false;
            }
        }
    }

    public void RegisterRemindClicked() {
        UIUtils.ShowWebPage(((TPediaSettings.TPediaProfile)m_profile).GetReminderURL());
    }

    /// <summary>
    /// Valida o email via regex.
    /// </summary>
    public static bool IsValidEmail(string inputEmail) {
        string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" + @".)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$";
        Regex re = new Regex(strRegex);
        if (re.IsMatch(inputEmail)) {
            return (true);
        }

        return (false);
    }

    /// <summary>
    /// Metodo que envia a solicitação de login para o tpedia.
    /// </summary>
    IEnumerator LoginTpedia(string email, string pwd) {
        string procedurePath;
        // An override domain wins over a subdomain, and a subdomain over the default host; the
        // override is prepended as given, with any scheme it carries.
        if (!string.IsNullOrEmpty(m_overrideDomain)) {
            procedurePath = m_overrideDomain + "/wp-json/wp/v2/users/me/";
        } else if (!string.IsNullOrEmpty(m_Subdomain)) {
            procedurePath = "https://" + m_Subdomain + ".coachwiki.example/wp-json/wp/v2/users/me/";
        } else {
            procedurePath = "https://coachwiki.example/wp-json/wp/v2/users/me/";
        }

        WWWForm form = new WWWForm();
        // The form is empty; credentials travel only in the Authorization header as HTTP Basic,
        // that is, Base64 of the UTF-8 text email:password.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(email + ":" + pwd);
        string token = Convert.ToBase64String(bytes);
        var www = UnityWebRequest.Post(procedurePath, form);
        www.SetRequestHeader("Authorization", "Basic " + token);
        www.chunkedTransfer = false;
        BoardManager.ShowActivity(true, DravatiaText.Activities.WAIT, false);
        yield return www.SendWebRequest();
        // The activity indicator is hidden before any branch, so every outcome clears it.
        BoardManager.ShowActivity(false, false);
        if (www.isNetworkError) {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER);
            holdButtons = false;
        } else if (www.responseCode == 200) {
            if (www.downloadHandler != null) {
                GoogleAnalyticsHelper.LogEvent("TPediaLoginSucceeded");
                UserSettings.TPediaUserAccount = email;
                // The Base64 token, not the bare password, is persisted and the account is marked
                // validated; settings are saved to file before the callback fires.
                UserSettings.TPediaUserAccountToken = token;
                UserSettings.TPediaUserAccountValidated = true;
                UserSettings.SaveSettingsToFile();
                CallCallback(true);
            } else {
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.LOGIN_FAIL);
                holdButtons = false;
            }
        } else {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.LOGIN_FAIL);
            holdButtons = false;
        }
    }
}
