/*
 * Fills the account dialog from the stored user account, the license manager and the license check
 * results, and handles its buttons. StartDialog hides the restore button, the subscription-now
 * label, the info dialog and the privacy link around a call to UpdateDialogInformation, which
 * fills the labels first and then resets the subscription button. The first start, sign-out and
 * the return from registration all go through that same refresh, so the view follows
 * UserSettings.UserAccount and the license status. Promocode redemption, receipt restore and
 * renewal are handed to other components and do not refresh the view here.
 */
using System;
using System.Globalization;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AccountDialog : DefaultDialogController
{
    public GameObject infoDialog;

    public Text emailText;
    public Text accountTypeText;
    public Text accountDescriptionText;
    public Text expirationDateText;

    public GameObject emailSignInButton;
    public GameObject signOutButton;

    public Text subscriptionPriceText;
    public RectTransform subscriptionInfo1;
    public Text subscriptionPlatform;
    public Text subscriptionNow;
    public DualButton subscriptionButton;

    public GameObject restoreButton;

    public GameObject infoButton;

    public GameObject privacyPolicyLink;
    public GridLayoutGroup buttonsLayout;

    /// <summary>
    /// Vertical gap written to buttonsLayout on every action refresh; the grid's current horizontal
    /// spacing is kept.
    /// </summary>
    private const float INFO_PANEL_SPACING = 50f;

    /// <summary>
    /// Initializes the Account
    /// </summary>
    public void StartDialog()
    {
        restoreButton.SetActive(false);

        subscriptionNow.gameObject.SetActive(false);

        UpdateDialogInformation();

        infoDialog.SetActive(false);
        privacyPolicyLink.SetActive(false);
    }

    /// <summary>
    /// Sets all dynamic account information
    /// </summary>
    public void UpdateDialogInformation()
    {
        UpdateAccountInfo();
        UpdateAccountActions();
    }

    /// <summary>
    /// Widens each single-letter part of a date pattern to two letters so that days and months get
    /// a leading zero. Example: "M/d/yyyy" with separator "/" splits into "M", "d", "yyyy" and
    /// becomes "MM/dd/yyyy". Longer parts are kept as they are, and the separator is put back only
    /// between parts, never after the last one.
    /// </summary>
    static private string ShortStringDate(DateTime source, string pattern, string seperator)
    {
        // StringSplitOptions.None keeps empty parts, so a leading or doubled separator still
        // produces a separator in the rebuilt pattern.
        string[] patterns = pattern.Split(new string[] { seperator }, StringSplitOptions.None);
        string shortPattern = string.Empty;

        for (int i = 0; i < patterns.Length; i++)
        {
            shortPattern += patterns[i];
            if (patterns[i].Length == 1)
            {
                shortPattern += patterns[i];
            }
            if (i != (patterns.Length - 1))
            {
                shortPattern += seperator;
            }
        }

        return source.ToString(shortPattern, CultureInfo.InvariantCulture);
    }



    /// <summary>
    /// Updates the account information
    /// </summary>
    private void UpdateAccountInfo()
    {
        // Email
        if (string.IsNullOrEmpty(UserSettings.UserAccount))
        {
            // With no stored account, the email label is hidden and the sign-in button is shown in
            // its place.
            emailText.gameObject.SetActive(false);
            emailSignInButton.SetActive(true);
        }
        else
        {
            emailText.gameObject.SetActive(true);
            emailSignInButton.SetActive(false);
            emailText.text = UserSettings.UserAccount;
        }

        // Account type
        accountTypeText.text = LicenseManager.instance.GetAccountTypeLabel();

        // Account description
        accountDescriptionText.text = LicenseManager.instance.GetAccountTypeDescription();

        // Expiration date

        try
        {
            string pattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // Languages other than English get a fixed day-first pattern. English keeps the
            // current culture's short date pattern.
            if (!DravatiaManager.GetCurrentLanguage().Contains("English"))
            {
                pattern = "dd/MM/yyyy";
            }

            // The stored date is parsed with the invariant culture but formatted with the current
            // culture. The pattern is appended in brackets so the user can read the field order,
            // as in "… (dd/MM/yyyy)".
            expirationDateText.text = Convert.ToDateTime(WindowsUpdateAndLicenseCheck.m_ExpirationDate, CultureInfo.InvariantCulture).ToString(pattern) + " (" + pattern + ")";
        }
        catch
        {
            // Fallback when the formatted path throws: the default DateTime format, with no
            // pattern suffix.
            expirationDateText.text = Convert.ToDateTime(WindowsUpdateAndLicenseCheck.m_ExpirationDate, CultureInfo.InvariantCulture).ToString();
        }

        // The date is red only while the license status is WARNING, and white for every other
        // status.
        expirationDateText.color = WindowsUpdateAndLicenseCheck.m_LicenseStatus == LicenseUtils.LICENSE_STATUS.WARNING ? Color.red : Color.white;

        infoButton.SetActive(false);
    }

    /// <summary>
    /// Updates all account buttons to call actions
    /// </summary>
    private void UpdateAccountActions()
    {
        // Each refresh hides the first info panel and the sign-out button and resets the row
        // spacing, whatever the account state.
        subscriptionInfo1.gameObject.SetActive(false);
        buttonsLayout.spacing = new Vector2(buttonsLayout.spacing.x, INFO_PANEL_SPACING);
        signOutButton.SetActive(false);

        // Subscription
        switch (WindowsUpdateAndLicenseCheck.m_LicenseStatus)
        {
            // Both branches clear the price text. NOT_SUBSCRIBED disables the button. Every other
            // status deactivates it and relabels it with the renew label.
            case LicenseUtils.LICENSE_STATUS.NOT_SUBSCRIBED:
                {
                    subscriptionButton.DisableButton();
                    subscriptionPriceText.text = "";
                    break;
                }
            default:
                {
                    subscriptionPriceText.text = "";

                    subscriptionButton.DeactivateButton();
                    subscriptionButton.buttonText.text = DravatiaText.SubscriptionLabels.RENEW_LABEL;
                }
                    break;
        }
    }

    /// <summary>
    /// Shows the info dialog
    /// </summary>
    public void InfoButtonClicked()
    {
        infoDialog.SetActive(true);

        // Finds the child named "Info Text" under the info dialog and replaces each "XXX" in the
        // upgrade description with the price string from IAPManager.
        infoDialog.transform.Find("Info Text").GetComponent<Text>().text = (DravatiaText.SubscriptionInfo.UPGRADE_DESCRIPTION_TEXT.Replace("XXX", IAPManager.instance.GetSubscriptionPriceString()));
    }

    /// <summary>
    /// Closes the info dialog
    /// </summary>
    public void CloseInfoDialog()
    {
        infoDialog.SetActive(false);
    }

    /// <summary>
    /// Closes the dialog
    /// </summary>
    void CloseDialog()
    {
        DialogController.Instance.CloseAccountDialog();
    }

    // Dialog functions

    /// <summary>
    /// Handles ok button clicks
    /// </summary>
    public override void OkButtonClicked()
    {
        CloseDialog();
    }

    /// <summary>
    /// Handles sign up button clicks
    /// </summary>
    public void OnSignUpButtonClicked()
    {
        // This dialog stays hidden while registration is open. OnRegisteredCallback shows it
        // again.
        this.gameObject.SetActive(false);
        DialogController.Instance.OpenRegisterDialog(OnRegisteredCallback);
    }

    public void OnSignOutButtonClicked()
    {
        // Acts only when an account is stored. The account is cleared, the view is refreshed, and
        // then the subscription file is saved.
        if (!string.IsNullOrEmpty(UserSettings.UserAccount))
        {
            UserSettings.UserAccount = null;
            UpdateDialogInformation();
            LicenseManager.instance.SaveSubscriptionFile();
        }
    }

    /// <summary>
    /// Shows and refreshes the dialog whether or not registration succeeded; hasRegistered is not
    /// read.
    /// </summary>
    public void OnRegisteredCallback(bool hasRegistered)
    {
        this.gameObject.SetActive(true);
        UpdateDialogInformation();
    }

    /// <summary>
    /// Handles subscribe button clicks
    /// </summary>
    public void OnSubscribeButtonClicked()
    {
        // Opens the renewal page through UIUtils. The license status is not changed here.
        UIUtils.ShowWebPage("https://www.renewal.example/renew/");
    }

    /// <summary>
    /// Opens redeem promocode dialog
    /// </summary>
    public void OnRedeemPromocodeButtonClicked()
    {
        // Opens a text input with an empty initial value and routes the result to
        // OnPromocodeInserted.
        DialogController.Instance.OpenTextInputDialog(DravatiaText.SubscriptionLabels.ENTER_PROMOCODE_LABEL, "", false, OnPromocodeInserted);
    }

    /// <summary>
    /// Handles promocode insertion
    /// </summary>
    public void OnPromocodeInserted(TextInputDialog.DialogResult result, string promocode)
    {
        // Only an ok result is redeemed, and the text is passed on as typed, even when empty.
        // Cancel does nothing.
        if (result == TextInputDialog.DialogResult.ok)
        {
            LicenseManager.instance.RedeemPromocode(promocode);
        }
    }

    /// <summary>
    /// Handles restore button clicks
    /// </summary>
    public void OnRestoreButtonClicked()
    {
        LicenseManager.instance.RefreshAppReceipt();
    }
}
