/*
 * Runs a startup license check. Apart from a valid license or a declined warning, every outcome
 * asks the application to quit. VerifyLicense gets an encoded string from the license helper
 * executable through GetEncryptedURL and passes it to LicenseUtils. It then maps the resulting
 * status to a message shown in a native confirmation dialog, and a confirmed dialog launches the
 * activation tool before quitting. Start runs the check from this component and moves on to the
 * main scene at once, while CheckLicense runs the same check on Main.Instance.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

using AssemblyCSharp;

public class WindowsLicenseCheck : MonoBehaviour
{

  /// <summary>
  /// Native dialog from the SaveFileDialog library; the strings are marshalled as BSTRs, and the
  /// return value is read as the user's confirmation.
  /// </summary>
  [DllImport("SaveFileDialog", CharSet = CharSet.Unicode, EntryPoint = "ShowConfirmationDialog", CallingConvention = CallingConvention.StdCall)]
  public static extern bool ShowConfirmationDialog([MarshalAs(UnmanagedType.BStr)] string a_message, [MarshalAs(UnmanagedType.BStr)] string a_caption, int leftBound);

  // Use this for initialization
  void Start()
  {
    FileManagerSettings.LoadKeys();
    StartCoroutine(VerifyLicense());

    // The scene load is requested right after the coroutine starts, without waiting for its
    // result.
    Application.LoadLevel("MainScene");
  }

  //-------------------------------------------------------------------------
  public static void CheckLicense()
  {
    Main.Instance.StartCoroutine(VerifyLicense());
  }

  //-------------------------------------------------------------------------
  static IEnumerator VerifyLicense()
  {
    LicenseUtils.LicenseResult licenseInfo = null;
    bool didCatch = false;
    try
    {
      String URL = GetEncryptedURL();
      licenseInfo = LicenseUtils.GetInfoFromEncryptedFile(URL);
    }
    catch
    {
      didCatch = true;
    }
    // A failure to read the license data requests a quit.
    if (didCatch)
    {
      UnityEngine.Application.Quit();
      yield return false;
    }

    string confirmationDialogMessage = "";
    // VALID ends the check with no dialog, DEMO_INVALIDREG reuses the expired text, and unknown
    // statuses quit.
    switch (licenseInfo.status)
    {
      case LicenseUtils.LICENSE_STATUS.VALID:
        yield return new WaitForEndOfFrame();
        yield break;

      case LicenseUtils.LICENSE_STATUS.EXPIRED:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_EXPIRED_TEXT;
        break;

      case LicenseUtils.LICENSE_STATUS.NO_LICENSE:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_NOT_ACTIVATED_TEXT;
        break;

      case LicenseUtils.LICENSE_STATUS.WARNING:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_WARNING_TEXT;
        break;

      case LicenseUtils.LICENSE_STATUS.DEMO_INVALIDREG:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_EXPIRED_TEXT;
        break;

      default:
        UnityEngine.Application.Quit();
        yield return false;
        break;

    }

    string dialogCaption = "SolneVan";
    bool activate = false;
    try
    {
      activate = ShowConfirmationDialog(confirmationDialogMessage, dialogCaption, 0);
    }
    catch (Exception e)
    {
      didCatch = true;

      activate = false;
      UnityEngine.Debug.Log("Activation error: " + e.Message);
    }
    if (didCatch)
    {
      UnityEngine.Application.Quit();
      yield return false;
    }

    // Confirming starts the activation tool with argument 1, and the application then quits at the
    // end of the frame.
    if(activate)
    {
      string fileName = FileManagerSettings.GetApplicationPath() + "/TPActivation.exe";
      ProcessStartInfo info = new ProcessStartInfo("\"" + fileName + "\"")
      {
        Arguments = "1",
        UseShellExecute = true,
        CreateNoWindow = true
      };


      Process p = new Process();
      p.StartInfo = info;

      try
      {
        p.Start();
      }
      catch (Exception e)
      {
        UnityEngine.Application.Quit();
        UnityEngine.Debug.Log("TPActivation not executed: " + e.Message);
      }
    }
    else
    {
      // Declining a WARNING lets the program keep running; declining any other status falls
      // through to the quit.
      if(licenseInfo.status == LicenseUtils.LICENSE_STATUS.WARNING)
      {
        yield break;
      }
    }

    yield return new WaitForEndOfFrame();
    UnityEngine.Application.Quit();

  }

  //-------------------------------------------------------------------------
  static string GetEncryptedURL()
  {
    string fileName = FileManagerSettings.GetApplicationPath() + "/TPLicenseCheck.exe";

    string URL = "";
    ProcessStartInfo info = new ProcessStartInfo(fileName)
    {
      CreateNoWindow = true,
      Arguments = "",
      UseShellExecute = false,
      RedirectStandardOutput = true,
      WindowStyle = ProcessWindowStyle.Hidden
    };


    Process p = new Process();
    p.StartInfo = info;

    try
    {
      p.Start();

      // The first output line is skipped and the second holds the Base64 text; reading it before
      // WaitForExit keeps a full output pipe from stalling the helper.
      string line = p.StandardOutput.ReadLine();
      string urlBase64 = p.StandardOutput.ReadLine();

      p.WaitForExit();

      {
        byte[] data = Convert.FromBase64String(urlBase64);
        URL = UTF8Encoding.UTF8.GetString(data);
      }

    }
    catch(Exception e)
    {
      // On failure the empty string is returned.
      UnityEngine.Debug.Log("Error while trying to execute TPLicenseCheck or getting its output " + e);
      if(p != null)
      {
        try
        {
          p.Close();
        }
        catch{}
      }
    }


    return URL;
  }

  //-------------------------------------------------------------------------
  static bool IsBase64(string base64String)
  {
    // Rejects null or empty input, lengths that are not a multiple of four, and any whitespace
    // before trying a real decode; a 6-character string fails the length test.
    if(base64String == null || base64String.Length == 0 || base64String.Length % 4 != 0
       || base64String.Contains(" ") || base64String.Contains("\t") || base64String.Contains("\r") || base64String.Contains("\n"))
      return false;
    try
    {
      byte[] data = Convert.FromBase64String(base64String);
      return true;
    }
    catch(Exception e)
    {
      UnityEngine.Debug.Log("Error converting 64base string: " + e.Message);
    }

    return false;
  }
}
