/*
 * Runs account registration and login. The dialog collects an email and password, checks them
 * locally and posts them to a web server from a coroutine. holdButtons is set while a request runs
 * and blocks further register, login and cancel clicks. Every non-success reply clears it, and
 * success closes the dialog, which clears it too. On success the lowercased email is saved as the
 * user account and the stored callback gets true.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RegisterDialog : DefaultDialogController
{
	public delegate void RegisterDialogCallback(bool hasRegistered);

	private RegisterDialogCallback registerCallback;

	public GameObject messageDialog;

	public GameObject mainDialog;

	[Header("Register Elements")]
	public Text messageText;

	public InputField emailInputField;

	public InputField passwordInputField;

	public InputField confirmInputField;

	[Header("Login Elements")]
	public InputField emailLoginInputField;

	public InputField passwordLoginInputField;

	private string messageLabel;

	private bool holdButtons;

	/// <summary>
	/// When true, the first Register or Login click only switches to the main view instead of
	/// submitting. The labelled StartDialog sets it and the other overload clears it.
	/// </summary>
	private bool isMessageDialog = true;

	public void StartDialog(string label, RegisterDialogCallback callback)
	{
		GoogleAnalyticsHelper.LogEvent("Register");
		registerCallback = callback;
		messageText.text = label;
		messageDialog.SetActive(value: false);
		mainDialog.SetActive(value: true);
		isMessageDialog = true;
		emailInputField.text = "";
		passwordInputField.text = "";
		confirmInputField.text = "";
	}

	public void StartDialog(RegisterDialogCallback callback)
	{
		GoogleAnalyticsHelper.LogEvent("JerseyUserPreRegister");
		registerCallback = callback;
		messageDialog.SetActive(value: false);
		mainDialog.SetActive(value: true);
		isMessageDialog = false;
		emailInputField.text = "";
		passwordInputField.text = "";
		confirmInputField.text = "";
	}

	public void CloseDialog(bool hasRegistered)
	{
		holdButtons = false;
		DialogController.Instance.CloseRegisterDialog();
	}

	public override void CancelButtonClicked()
	{
		if (!holdButtons)
		{
			CloseDialog(hasRegistered: false);
			CallCallback(hasRegistered: true);
		}
	}

	private void CallCallback(bool hasRegistered)
	{
		if (registerCallback != null)
		{
			registerCallback(hasRegistered);
		}
	}

	public void RegisterClicked()
	{
		if (!holdButtons)
		{
			if (isMessageDialog)
			{
				messageDialog.SetActive(value: false);
				mainDialog.SetActive(value: true);
				isMessageDialog = false;
			}
			else if (ValidatePasswordInputs() && IsValidEmail(emailInputField.text.ToLower(CultureInfo.InvariantCulture)))
			{
				// The email is lowercased with the invariant culture, so the same address gives
				// the same text on any device locale. The user guid and system language go along
				// as device id and locale.
				StartCoroutine(RegisterWeb(emailInputField.text.ToLower(CultureInfo.InvariantCulture), passwordInputField.text, UserSettings.UserGuid, Application.systemLanguage.ToString()));
				// StartCoroutine runs the coroutine only up to its first yield, and nothing before
				// that clears the flag, so it is in place before any later click.
				holdButtons = true;
			}
			else
			{
				DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.INVALID_EMAIL_MATCH_PWD_TEXT, null);
				holdButtons = false;
			}
		}
	}

	public void LoginClicked()
	{
		if (!holdButtons)
		{
			if (isMessageDialog)
			{
				messageDialog.SetActive(value: false);
				mainDialog.SetActive(value: true);
				isMessageDialog = false;
			}
			else if (IsValidEmail(emailLoginInputField.text.Trim().ToLower(CultureInfo.InvariantCulture)) && passwordLoginInputField.text.Length > 0)
			{
				// Login trims the email and password and needs only a non-empty password; the
				// email passes the same pattern check as registration.
				StartCoroutine(LoginWeb(emailLoginInputField.text.Trim().ToLower(CultureInfo.InvariantCulture), passwordLoginInputField.text.Trim()));
				holdButtons = true;
			}
			else
			{
				DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.INVALID_EMAIL_MATCH_PWD_TEXT, null);
				holdButtons = false;
			}
		}
	}

	public void PasswordRemindClicked()
	{
		// A malformed login email does nothing here and shows no message.
		if (IsValidEmail(emailLoginInputField.text.Trim().ToLower(CultureInfo.InvariantCulture)))
		{
			StartCoroutine(InternalPasswordRemindClicked());
			holdButtons = true;
		}
	}

	public IEnumerator InternalPasswordRemindClicked()
	{
		string url = "https://www.boardapp.example/utils/send_email.php?email=" + emailLoginInputField.text.Trim() + "&unity&language=" + DravatiaManager.GetCurrentLanguageCode();
		Debug.Log(url);
		UnityWebRequest www = UnityWebRequest.Get(url);
		www.chunkedTransfer = false;
		BoardManager.ShowActivity(a_Show: true, DravatiaText.Activities.WAIT);
		yield return www.Send();
		if (www.downloadHandler != null && www.downloadHandler.text != null)
		{
			Debug.Log(www.downloadHandler.text);
		}
		BoardManager.ShowActivity(false, false);
		// isNetworkError covers connection failures only, so an HTTP error reply falls through to
		// the text checks. A reply starting with -1 means an unknown email; anything else, an
		// empty body included, counts as sent.
		if (www.isNetworkError)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER, null);
			holdButtons = false;
		}
		else if (www.downloadHandler != null && www.downloadHandler.text != null && www.downloadHandler.text.StartsWith("-1"))
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.REMIND_INVALID_EMAIL, null);
			holdButtons = false;
		}
		else
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.PWD_SENT, null);
			holdButtons = false;
		}
	}

	public override void OkButtonClicked()
	{
	}

	private bool ValidatePasswordInputs()
	{
		if (passwordInputField.text.Length == 0 || confirmInputField.text.Length == 0 || !string.Equals(passwordInputField.text, confirmInputField.text, StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}
		return true;
	}

	public static bool IsValidEmail(string inputEmail)
	{
		if (new Regex("^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$").IsMatch(inputEmail))
		{
			return true;
		}
		return false;
	}

	private IEnumerator LoginWeb(string email, string pwd)
	{
		string url = "https://boardapp.example/license/get_user.php";
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("pwd", pwd);
		UnityWebRequest www = UnityWebRequest.Post(url, form);
		www.chunkedTransfer = false;
		BoardManager.ShowActivity(a_Show: true, DravatiaText.Activities.WAIT);
		yield return www.Send();
		if (www.downloadHandler != null)
		{
			Debug.Log(www.downloadHandler.text);
		}
		BoardManager.ShowActivity(false, false);
		if (www.isNetworkError)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER, null);
			holdButtons = false;
		}
		else if (www.downloadHandler != null && www.downloadHandler.text.Trim().Equals("0"))
		{
			// Login succeeds only when the trimmed reply is exactly 0, for example 0 followed by a
			// newline; any other reply shows the login failure message.
			GoogleAnalyticsHelper.LogEvent("JerseyUserRegistered");
			CloseDialog(hasRegistered: true);
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.USER_REGISTER_SUCCESS, null);
			UserSettings.UserAccount = email.ToLower(CultureInfo.InvariantCulture);
			UserSettings.SaveSettingsToFile();
			CallCallback(hasRegistered: true);
		}
		else
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.LOGIN_FAIL, null);
			holdButtons = false;
		}
		// Started on Main.Instance rather than this component, so it does not depend on this
		// dialog staying active after CloseDialog. It runs after every outcome.
		Main.Instance.StartCoroutine(LicenseManager.PingDeviceOnServer());
	}

	private IEnumerator RegisterWeb(string email, string pwd, string device_id, string locale)
	{
		string url = "https://boardapp.example/license/add_user_unity_new.php";
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("pwd", pwd);
		form.AddField("device_id", device_id);
		form.AddField("locale_iso", locale);
		UnityWebRequest www = UnityWebRequest.Post(url, form);
		www.chunkedTransfer = false;
		BoardManager.ShowActivity(a_Show: true, DravatiaText.Activities.WAIT);
		yield return www.Send();
		if (www.downloadHandler != null)
		{
			Debug.Log(www.downloadHandler.text);
		}
		BoardManager.ShowActivity(false, false);
		if (www.isNetworkError)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER + " " + www.error, null);
			holdButtons = false;
		}
		else if (www.downloadHandler != null && www.downloadHandler.text.StartsWith("0"))
		{
			// Registration accepts any reply that starts with 0, and -2 means the account already
			// exists. Other replies show the connection error with the request's error text
			// appended, which may be empty.
			GoogleAnalyticsHelper.LogEvent("JerseyUserRegistered");
			CloseDialog(hasRegistered: true);
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.USER_REGISTER_SUCCESS, null);
			UserSettings.UserAccount = email.ToLower(CultureInfo.InvariantCulture);
			UserSettings.SaveSettingsToFile();
			CallCallback(hasRegistered: true);
		}
		else if (www.downloadHandler != null && www.downloadHandler.text.StartsWith("-2"))
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.USER_EXISTS, null);
			holdButtons = false;
		}
		else
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER + " " + www.error, null);
			holdButtons = false;
		}
		Main.Instance.StartCoroutine(LicenseManager.PingDeviceOnServer());
	}
}
