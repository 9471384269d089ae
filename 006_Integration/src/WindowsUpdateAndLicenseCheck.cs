/*
 * Drives the startup scene: it checks the license and loads the main scene, with a progress
 * percentage, only when the license passes. VerifyLicense gets encoded data from the license
 * helper executable and decodes it through LicenseUtils. It stores the status and expiry in static
 * fields and sets m_LincenseOK, which UpdateAndCheckLicense reads after waiting for it. Failing
 * statuses show a dialog, may launch the activation tool, and end in Quit. CheckUpdate separately
 * compares m_Version with the server's version and offers to open the update page.
 */
using AssemblyCSharp;
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class WindowsUpdateAndLicenseCheck : MonoBehaviour
{

  [SerializeField] Text percentText;

  private static string m_VersionNetworkPath = "https://updates.example/utils/checkVersion.php";
  private static string m_VersionUpdateNetpath = "https://www.updates.example/update/?id=";
  public static string m_Version;
  public static String m_ExpirationDate = null;
  /// <summary>
  /// Result flag written by VerifyLicense and read by UpdateAndCheckLicense once that coroutine
  /// finishes.
  /// </summary>
  private static bool m_LincenseOK = false;
  public static LicenseUtils.LICENSE_STATUS m_LicenseStatus = LicenseUtils.LICENSE_STATUS.NO_LICENSE;



  /// <summary>
  /// Forwards only exceptions from Unity's log, with their stack trace, to LogUtils.
  /// </summary>
  void handleUnityLog(string logString, string stackTrace, LogType type)
  {
    if (type == LogType.Exception)
    {
      LogUtils.Log("Exception: " + logString + (stackTrace != null ? stackTrace : ""), false);
    }
  }

  void Start()
  {
    StandaloneUtils.ChangeWindowTitle("SolneVan");

    LogUtils.Log("WindowsUpdateAndLicenseCheck", false);
    LogUtils.Log("SolneVan version: " + Application.version, false);

    Application.logMessageReceived += handleUnityLog;

    m_Version = Application.version + ".0";
    UnityEngine.Debug.Log(m_Version);
    DravatiaManager.Initialize(UserSettings.SettingsLanguage);

    try
    {
      // A key-loading failure requests a quit, but the coroutine below is still started.
      FileManagerSettings.LoadKeys();
    }
    catch (Exception)
    {
      Quit();
    }

    StartCoroutine(UpdateAndCheckLicense());
  }

  //-------------------------------------------------------------------------
  IEnumerator UpdateAndCheckLicense()
  {
    LogUtils.Log("UpdateAndCheckLicense", false);

    // Waits for the whole check, dialogs included, before reading m_LincenseOK.
    yield return StartCoroutine(VerifyLicense());

    if (m_LincenseOK)
    {
      LogUtils.Log("License Ok - Load Scene", false);
      m_LincenseOK = false;

      AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainScene");
      // While activation is held, Unity stops reporting progress at 0.9, so the first phase fills
      // only to 50%: a progress of 0.45 gives 0.5 * 0.45 / 0.9 = 0.25, shown as 25%.
      asyncLoad.allowSceneActivation = false;

      while (asyncLoad.progress < 0.9f)
      {
        float perc = 0.5f * asyncLoad.progress / 0.9f;
        percentText.text = (100f * perc).ToString("F0") + "%";

        yield return null;
      }

      // After activation, the shown value moves 5% of the remaining gap toward 1 on each frame,
      // going from 0.5 to 0.525 to about 0.549, until loading is done.
      asyncLoad.allowSceneActivation = true;
      float val = 0.5f;
      while (!asyncLoad.isDone)
      {
        yield return null;
        val = Mathf.Lerp(val, 1f, 0.05f);
        percentText.text = (100f * val).ToString("F0") + "%";
      }
    }
    else
    {
      LogUtils.Log("License !Ok", false);
      yield return false;
    }

  }

  //-------------------------------------------------------------------------
  public static void CheckLicense()
  {
    // Runs the same check hosted on Main.Instance, and the results land in the static fields.
    Main.Instance.StartCoroutine(VerifyLicense());
  }

  //-------------------------------------------------------------------------
  static IEnumerator VerifyLicense()
  {
    LogUtils.Log("VerifyLicense", false);

    m_LincenseOK = false;

    LicenseUtils.LicenseResult licenseInfo = null;
    yield return null;

    try
    {
      String URL = GetEncryptedURL();
      licenseInfo = LicenseUtils.GetInfoFromEncryptedFile(URL);
    }
    catch (Exception e)
    {
      UnityEngine.Debug.Log("Can't get license info: " + e.Message);
      licenseInfo = null;

      // After this failure the quit is requested, and licenseInfo stays null, which is then
      // handled as NO_LICENSE.
      Quit();
    }

    string confirmationDialogMessage = "";
    string dialogCaption = "SolneVan";


    if (licenseInfo == null)
    {
      licenseInfo = new LicenseUtils.LicenseResult();
      licenseInfo.status = LicenseUtils.LICENSE_STATUS.NO_LICENSE;
    }


    m_LicenseStatus = licenseInfo.status;

    LogUtils.Log("License Status: " + m_LicenseStatus, false);

    switch (licenseInfo.status)
    {

      case LicenseUtils.LICENSE_STATUS.EXPIRED:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_EXPIRED_TEXT;
        break;

      case LicenseUtils.LICENSE_STATUS.NO_LICENSE:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_NOT_ACTIVATED_TEXT;
        break;

      case LicenseUtils.LICENSE_STATUS.WARNING:
        m_ExpirationDate = licenseInfo.expirationDate;
        try
        {
          // The date is read in invariant culture and compared with local time; more than two days
          // left counts as licensed with no dialog, so 1.5 days shows the warning and 3 days does
          // not.
          double daysToExpire = (Convert.ToDateTime(m_ExpirationDate, CultureInfo.InvariantCulture) - System.DateTime.Now).TotalDays;
          LogUtils.Log("Days to expire: " + daysToExpire, false);
          if (daysToExpire <= 2)
          {
            confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_WARNING_TEXT;
          }
          else
          {
            m_LincenseOK = true;
            yield break;
          }
        }
        catch
        {
          confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_WARNING_TEXT;
        }
        break;

      case LicenseUtils.LICENSE_STATUS.DEMO_INVALIDREG:
        confirmationDialogMessage = DravatiaText.WindowsLicense.DEMO_EXPIRED_TEXT;
        break;


      case LicenseUtils.LICENSE_STATUS.VALID:
        yield return new WaitForEndOfFrame();
        m_LincenseOK = true;
        m_ExpirationDate = licenseInfo.expirationDate;
        yield break;


      default:
        confirmationDialogMessage = DravatiaText.WindowsLicense.LICENSE_NOT_ACTIVATED_TEXT;
        break;

    }

    // Starts as true so that statuses shown the OK-only dialog go on to launch the activation
    // tool; only WARNING asks a question that can turn it off.
    bool activate = true;
    try
    {
      if (licenseInfo.status == LicenseUtils.LICENSE_STATUS.WARNING)
      {
        activate = TPSettingsDialog.ShowConfirmationDialog(confirmationDialogMessage, dialogCaption, 0);
      }
      else
      {
        TPSettingsDialog.ShowOkConfirmationDialog(confirmationDialogMessage, dialogCaption, 0);
      }
    }
    catch (Exception e)
    {
      activate = false;
      UnityEngine.Debug.Log("Activation error: " + e.Message);
      Quit();
    }

    if (activate)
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
        UnityEngine.Debug.Log("TPActivation not executed: " + e.Message);
        Quit();
      }
    }
    else
    {
      // Declining a WARNING marks the license as usable and skips the quit below.
      if (licenseInfo.status == LicenseUtils.LICENSE_STATUS.WARNING)
      {
        m_LincenseOK = true;
        yield break;
      }
    }

    yield return new WaitForEndOfFrame();
    // Paths that reach this point quit after the frame ends, whether or not the activation tool
    // started.
    Quit();
    yield return false;

  }

  //-------------------------------------------------------------------------
  static string GetEncryptedURL()
  {
    string fileName = FileManagerSettings.GetApplicationPath() + @"/TPLicenseCheck.exe";
    string URL = "";

    // The helper receives the sport value plus 100, so a sport value of 2 is passed as 102.
    int theSport = (int)BoardManager.m_CurrentSport;
    theSport += 100;

    ProcessStartInfo info = new ProcessStartInfo(fileName)
    {
      CreateNoWindow = true,
      Arguments = theSport.ToString(),
      UseShellExecute = false,
      RedirectStandardOutput = true,
      WindowStyle = ProcessWindowStyle.Hidden
    };


    Process p = new Process();
    p.StartInfo = info;

    try
    {
      p.Start();

      // The first line is skipped, and the second, once trimmed, is Base64 text decoded as UTF-8;
      // the output is read before WaitForExit so that a full pipe cannot stall the helper.
      string line = p.StandardOutput.ReadLine();
      string urlBase64 = p.StandardOutput.ReadLine();

      p.WaitForExit();

      byte[] data = Convert.FromBase64String(urlBase64.Trim());
      URL = UTF8Encoding.UTF8.GetString(data);


    }
    catch (Exception e)
    {
      UnityEngine.Debug.Log("Error while trying to execute TPLicenseCheck or getting its output " + e.Message);
      if (p != null)
      {
        try
        {
          p.Kill();
          p.Close();
        }
        catch { }
      }
      // On failure the helper is killed, the application is asked to quit, and an empty string is
      // returned.
      Quit();
    }
    // This also runs on success; Kill throws once the helper has exited, and the empty catch
    // absorbs that.
    if (p != null)
    {
      try
      {
        p.Kill();
        p.Close();
      }
      catch { }
    }
    return URL;
  }

  //-------------------------------------------------------------------------
  static bool IsBase64(string base64String)
  {
    if (base64String == null || base64String.Length == 0 || base64String.Length % 4 != 0
       || base64String.Contains(" ") || base64String.Contains("\t") || base64String.Contains("\r") || base64String.Contains("\n"))
    {
      return false;
    }
    try
    {
      byte[] data = Convert.FromBase64String(base64String);
      return true;
    }
    catch (Exception e)
    {
      UnityEngine.Debug.Log("Error converting 64base string: " + e.Message);
    }

    return false;
  }

  //-------------------------------------------------------------------------
  public static IEnumerator CheckUpdate()
  {
    LogUtils.Log("Check Update", false);
    bool failed = false;
    string version = m_Version;
    string data = "";
    string URL = m_VersionNetworkPath;

    WWWForm form = new WWWForm();
    int sportId = (int)BoardManager.m_CurrentSport;
    sportId += 100;
    form.AddField("sportid", sportId.ToString());

    UnityWebRequest www = UnityWebRequest.Post(URL, form);
    www.chunkedTransfer = false;
    www.timeout = 3;

    yield return www.Send();

    // Only network errors count as a failure; the body of an HTTP error response is still read as
    // a version string.
    if (www.isNetworkError)
    {
      failed = true;
      UnityEngine.Debug.Log("WWW Error..." + www.error);
    }
    if (!failed && www.downloadHandler != null)
    {
      LogUtils.Log("Response: " + www.downloadHandler.text, false);
      try
      {
        data = www.downloadHandler.text;
        data = data.Trim();
        if (!String.IsNullOrEmpty(data))
        {
          LogUtils.Log("Server version: " + data, false);
          if (Int32.Parse(version.Replace(".", "")) < Int32.Parse(data.Replace(".", "")))
          {

            if (
                  TPSettingsDialog.ShowConfirmationDialog(DravatiaText.WindowsLicense.GENERAL_UPDATE_TEXT, "", 0)
                  )
            {
              // Opens the update page for this sport, for example with id 102, through the
              // system's default handler.
              Process.Start(m_VersionUpdateNetpath + sportId);
            }
          }
        }
      }
      catch { }
    }
    LogUtils.Log("Check Update finished", false);
    yield return false;

  }

  //-------------------------------------------------------------------------
  private static void Quit()
  {
    // Every quit in this class goes through here, so Main.mayQuit is set before the quit is
    // requested.
    Main.mayQuit = true;
    Application.Quit();
  }

}
