/*
 * A single shared instance sends page and event hits to Google Analytics' legacy tracking endpoint
 * as a GET request with query parameters. Events are also sent to Firebase Analytics once
 * CrashlyticsInit.isReady is set. InternalLogEvent builds a request only after Settings has given
 * a non-empty domain; LogEvent calls Settings itself each time. The coroutines run on
 * Main.Instance.
 */
using Firebase.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class GoogleAnalyticsHelper
{
    private static readonly GoogleAnalyticsHelper instance = new GoogleAnalyticsHelper();
    private string accountid;
    private string domain;
    private string category;

    public static GoogleAnalyticsHelper Instance { get { return instance; } }

    public static string getCategoryName()
    {
        return "" + "WinNew";
    }

    public void Settings(string accountid, string domain)
    {
        // The category is built only once: adding to a null string gives just the added text, so
        // it becomes WinNew or WinNewLite. Later calls keep the first value even if isDemo
        // changes.
        if (category == null)
        {
            category += "WinNew"
            + (LicenseManager.isDemo ? "Lite" : "");
        }
        this.domain = domain;
        this.accountid = accountid;
    }

    public void LogPage(string page)
    {
        Main.Instance.StartCoroutine(InternalLogEvent(page, "", "", "", 0));
    }
    public IEnumerator InternalLogEvent(string page, string category, string action, string opt_label, int opt_value)
    {
        // Waits one frame before building the request; with an empty domain nothing is sent.
        yield return 0;
        if (string.IsNullOrEmpty(domain))
            yield break;
        // Random.Range with ints excludes the upper bound, so randomValue always has 8 digits and
        // utmn lies from 1000000000 to 1999999999.
        long randomValue = UnityEngine.Random.Range(10000000, 99999999);
        long utmn = UnityEngine.Random.Range(1000000000, 2000000000);
        long epochTime = GetEpochTime();
        string utma = randomValue + "." + utmn + "." + epochTime + "." + epochTime + "." + epochTime + ".21.10" + WWW.EscapeURL(";") + WWW.EscapeURL("+");
        string utmz =
        "utmcsr" + "%3D" + "(direct)" + "%7C" +
        "utmccn" + "%3D" + "(direct)" + "%7C" +
        "utmcmd" + "%3D" + "(none)" + WWW.EscapeURL(";");
        string utmb = randomValue + "." + epochTime + "2.2.2." + utmz;
        action = WWW.EscapeURL(action);
        // An empty page name is replaced by the name of the loaded scene.
        if (page.Length == 0)
        { page = Application.loadedLevelName; }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("utmwv", "1"); //"<version No.>" Analytics web/mobile version
        dic.Add("utmn", utmn.ToString()); //Unique Id for the request (cache buster)

        //Track Host
        dic.Add("utmhn", WWW.EscapeURL(domain));
        //Resolution
        dic.Add("utmsr", Screen.currentResolution.width + "x" + Screen.currentResolution.height);
        //Version - Not sure if needed
        dic.Add("utmfl", Application.version);
        //Language - Not sure if needed
        dic.Add("utmul", "nl");
        //Title of page - Not sure if needed
        dic.Add("utmdt", WWW.EscapeURL(page));
        //Referral, complete URL - Not sure if needed
        dic.Add("utmr", "-");
        //Utm_pagetracking - Not sure if needed
        dic.Add("utmp", page);
        //Account code
        dic.Add("utmac", accountid);
        //Cookies:
        /// __utma - randomValue + '.' + utmn + '.' + (epoch_time)':'
        /// __utmz - utmb  
        dic.Add("utmcc", "__utma" + "%3D" + utma + "__utmz" + "%3D" + utmb);

        //If this is an event, add necessary values
        if (category.Length > 0 && action.Length > 0)
        {
            // Builds the event value: category WinNew, action Open, label abc and value 0 give
            // 5(WinNew*Open*abc)(0); with no label the result is 5(WinNew*Open).
            string utmeValue = "5(" + category + "*" + action;
            if (opt_label.Length > 0)
                utmeValue = utmeValue + "*" + opt_label + ")(" + opt_value + ")";
            else
                utmeValue = utmeValue + ")";

            dic.Add("utme", utmeValue);
            dic.Add("utmt", "event");
        }

        ArrayList formcoll = new ArrayList();
        foreach (KeyValuePair<string, string> kvp in dic)
        {
            // Spaces in values become '+', the form encoding for a space in a query string.
            formcoll.Add(kvp.Key + "=" + kvp.Value.Replace(" ", "+"));
        }

        string url = "https://www.google-analytics.com/__utm.gif?" + string.Join("&", (string[])formcoll.ToArray(typeof(string)));
        WWW w = new WWW(url);
        yield return w;
    }
    /// <summary>
    /// Whole seconds from the epoch moment the string parses to, measured on the local clock by
    /// summing days, hours, minutes and seconds; fractions of a second are dropped.
    /// </summary>
    private long GetEpochTime()
    {
        TimeSpan timespan = DateTime.Now.Subtract(Convert.ToDateTime("1/1/1970 0:00:00 AM"));
        return timespan.Days * 24 * 60 * 60 + timespan.Hours * 60 * 60 + timespan.Minutes * 60 + timespan.Seconds;
    }

    public static void LogEvent(string action)
    {
        // Sets a fixed account id and domain before every event, then sends the user's GUID as the
        // event label with value 0.
        Instance.Settings("YOUR_ANALYTICS_ACCOUNT_ID", "127.0.0.1");
        Main.Instance.StartCoroutine(Instance.InternalLogEvent("/Home", GoogleAnalyticsHelper.instance.category, action, UserSettings.UserGuid, 0));
        try
        {
            // The Firebase call runs only after CrashlyticsInit.isReady is set, and any exception
            // it throws is swallowed.
            if (CrashlyticsInit.isReady)
            {
                FirebaseAnalytics.LogEvent(action);
            }
        }
        catch
        {
        }
    }
}
