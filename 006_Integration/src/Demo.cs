/*
 * Turns a LicenseManager locked result into an OK dialog, and every such dialog's callback opens
 * the account dialog. specialText replaces the default message only for SHOW_STORE and
 * SHOW_LIMIT_REACHED. SHOW_SUBSCRIBE and SHOW_UPGRADE both show the subscribe text. Any other
 * result shows nothing.
 */
using UnityEngine;

public class Demo
{
    public static void ShowFeatureLockedMessage(LicenseManager.FEATURE_LOCKED_RESULT lockedMessage, string specialText = null)
    {
        if (lockedMessage == LicenseManager.FEATURE_LOCKED_RESULT.SHOW_STORE)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, specialText == null? DravatiaText.DemoMessenges.UNAVAILABLE_GO_APPSTORE_TEXT : specialText, AppStoreCallback);
        }
        else if (lockedMessage == LicenseManager.FEATURE_LOCKED_RESULT.SHOW_LIMIT_REACHED)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, specialText == null ? DravatiaText.DemoMessenges.LIMIT_GENERIC_REACHED : specialText, AppStoreCallback);
        }
        else if (lockedMessage == LicenseManager.FEATURE_LOCKED_RESULT.SHOW_SUBSCRIBE)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.DemoMessenges.SUBSCRIBE_TEXT, AppStoreCallback);
        }
        else if (lockedMessage == LicenseManager.FEATURE_LOCKED_RESULT.SHOW_UPGRADE)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.DemoMessenges.SUBSCRIBE_TEXT, AppStoreCallback);
        }
    }

    /// <summary>
    /// The dialog result is ignored; closing the dialog always leads to the account dialog.
    /// </summary>
    public static void AppStoreCallback(ConfirmationDialog.DialogResult result)
    {
        DialogController.Instance.OpenAccountDialog();
    }

    public static string GetFullVersionStoreURL()
    {
        return DravatiaText.DemoMessenges.FULL_VERSION_APPSTORE_URL;
    }
}
