using System.Collections;
using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// Feature locks of the app. A feature is free only with a valid Windows licence (read by
/// WindowsUpdateAndLicenseCheck) or a subscription the store reported as purchased in this run.
/// </summary>
public class LicenseManager
{
    /// <summary>
    /// Callers name the free state in several ways; all of them are the same value.
    /// </summary>
    public enum FEATURE_LOCKED_RESULT
    {
        NOT_LOCKED = 0,
        N_A = NOT_LOCKED,
        NONE = NOT_LOCKED,
        FEATURE_ENABLED = NOT_LOCKED,
        NO_LIMIT = NOT_LOCKED,
        Unlocked = NOT_LOCKED,
        UNLOCKED = NOT_LOCKED,
        SHOW_STORE,
        SHOW_LIMIT_REACHED,
        SHOW_SUBSCRIBE,
        SHOW_UPGRADE
    }

    public enum LIMITED_FEATURES
    {
        ADD_COPY_BOARD,
        ADD_FOLDER,
        DROPBOX,
        EXPORTANIM,
        EXPORT_DOCS,
        IMPORT_ATTACHMENT,
        PDF,
        SAVE_AT_ALL,
        SAVE_FILE,
        STORE_TEAMS,
        TPEDIA,
        WATERMARK
    }

    public enum LicenseManagerError { unity_iap_failed, refresh_receipt_failure, failed_to_purchase }

    public enum SubscriptionType { none, year, lifetime }

    static LicenseManager _instance;

    public static LicenseManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new LicenseManager();
            return _instance;
        }
    }

    public static SubscriptionType currentSubscrition = SubscriptionType.none;

    public string receiptContent;

    static bool HasValidLicense
    {
        get
        {
            return WindowsUpdateAndLicenseCheck.m_LicenseStatus == LicenseUtils.LICENSE_STATUS.VALID
                || WindowsUpdateAndLicenseCheck.m_LicenseStatus == LicenseUtils.LICENSE_STATUS.WARNING;
        }
    }

    public static bool isDemo
    {
        get { return !HasValidLicense && currentSubscrition == SubscriptionType.none; }
    }

    /// <summary>
    /// Counted features (boards, folders, teams) report the limit; the others ask to subscribe.
    /// </summary>
    public static FEATURE_LOCKED_RESULT isFeatureLocked(LIMITED_FEATURES feature)
    {
        if (!isDemo)
            return FEATURE_LOCKED_RESULT.NOT_LOCKED;

        switch (feature)
        {
            case LIMITED_FEATURES.ADD_COPY_BOARD:
            case LIMITED_FEATURES.ADD_FOLDER:
            case LIMITED_FEATURES.STORE_TEAMS:
                return FEATURE_LOCKED_RESULT.SHOW_LIMIT_REACHED;
            default:
                return FEATURE_LOCKED_RESULT.SHOW_SUBSCRIBE;
        }
    }

    /// <summary>
    /// A subscription is not kept between runs: the store is asked again for its receipt.
    /// </summary>
    public void Initialize()
    {
        currentSubscrition = SubscriptionType.none;
        if (IAPManager.instance != null)
            IAPManager.instance.Initialize(true);
    }

    public void PurchasedSubscription(string productId)
    {
        currentSubscrition = productId.Contains("year") || productId.Contains("upgrade") ? SubscriptionType.year : SubscriptionType.lifetime;
        SaveSubscriptionFile();
    }

    /// <summary>
    /// Receipts are checked by the maker's server, which this build does not reach, so a receipt
    /// alone grants nothing.
    /// </summary>
    public void OnAppReceiptRefreshed(bool showActivity)
    {
        LogUtils.Log("Receipt refreshed, not verified: " + (receiptContent ?? ""), false);
    }

    public void RefreshAppReceipt()
    {
        if (IAPManager.instance != null)
            IAPManager.instance.RefreshReceipt(true);
        else
            OnLicenseManagerError(LicenseManagerError.refresh_receipt_failure, true, false);
    }

    public void RedeemPromocode(string promocode)
    {
        LogError("RedeemPromocode", "Promocode not verified", promocode);
        ShowMessage(string.IsNullOrEmpty(UserSettings.UserAccount) ? DravatiaText.SubscriptionLabels.SIGN_TO_REDEEM_TEXT : DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER);
    }

    public void SaveSubscriptionFile()
    {
        UserSettings.SaveSettingsToFile();
    }

    public void LogError(string eventName, string message, string extra)
    {
        Debug.LogError(message + ": " + extra);
        GoogleAnalyticsHelper.LogEvent(eventName);
    }

    public void OnLicenseManagerError(LicenseManagerError error, bool showMessage, bool retrying)
    {
        if (showMessage && !retrying)
            ShowMessage(error == LicenseManagerError.failed_to_purchase ? DravatiaText.SubscriptionLabels.ERROR_INITIATE_PURCHASE : DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER);
    }

    void ShowMessage(string text)
    {
        if (DialogController.Instance != null)
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, text, null);
    }

    public string GetAccountTypeLabel()
    {
        return HasValidLicense || currentSubscrition == SubscriptionType.lifetime ? DravatiaText.SubscriptionLabels.PRO_LICENSE_LABEL
            : currentSubscrition == SubscriptionType.year ? DravatiaText.SubscriptionLabels.YEAR_SUBSCRIPTION_LICENSE_LABEL
            : DravatiaText.SubscriptionLabels.FREE_LICENSE_LABEL;
    }

    public string GetAccountTypeDescription()
    {
        return HasValidLicense || currentSubscrition == SubscriptionType.lifetime ? DravatiaText.SubscriptionLabels.PRO_LICENSE_TEXT
            : currentSubscrition == SubscriptionType.year ? DravatiaText.SubscriptionLabels.YEAR_LICENSE_TEXT
            : DravatiaText.SubscriptionLabels.FREE_LICENSE_TEXT;
    }

    public string GetSubscriptionYearProductID()
    {
        return "solnevan.subscription.year";
    }

    public string GetSubscriptionUpgradeYearProductID()
    {
        return "solnevan.subscription.upgrade";
    }

    public static string GetPlatformSku()
    {
        return GoogleAnalyticsHelper.getCategoryName();
    }

    public static void RemoteUpdateURLs()
    {
        TPediaSettings.UpdateDefaultTpediaProfile(true);
    }

    /// <summary>
    /// The device registry is the maker's server; nothing is sent from this build.
    /// </summary>
    public static IEnumerator PingDeviceOnServer()
    {
        LogUtils.Log("PingDeviceOnServer: no device server", false);
        yield break;
    }
}
