/*
 * Sends usage events to Google Analytics through one shared helper, in two formats per call.
 * LogEvent is the entry point. It resolves the assembly version once and calls Settings to fill
 * the account, domain and version fields. It then calls InternalLogEvent, which posts a
 * Measurement Protocol form body, and InternalLogEventOld, which requests the older __utm.gif
 * pixel with query parameters. Both senders build their payload on the calling thread and give
 * only the network call to a BackgroundWorker, which discards the response and any exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Web;
using System.ComponentModel;

public sealed class GoogleAnalyticsHelper
{
    // Singleton
    private static readonly GoogleAnalyticsHelper instance = new GoogleAnalyticsHelper();
    public static string mVersion = null;

    // Singleton
    public static GoogleAnalyticsHelper Instance
    {
        get { return instance; }
    }

    // Filled out upon initialization
    private string googleClientID;
    private string accountid;
    private string domain;
    private string version;

    // always set to 1
    private string googleURL = "http://www.google-analytics.com/collect";
    private string googleVersion = "1";
    private string googleTrackingID = "UA-00000000-1";

    //optional
    private string category = null;

    public void Settings(string accountid, string domain, string version)
    {
        if (category == null)
        {
            // This is the field, since Settings has no category parameter: appending to null
            // yields "_Windows", and once it is non-null later Settings calls keep it.
            category += "_Windows";
        }
        this.version = version;
        this.domain = domain;
        this.accountid = accountid;
    }

    public void InternalLogEventOld(string page, string category, string action, string opt_label, int opt_value)
    {
        // Settings must run first, or a null domain throws here; an empty domain skips the send.
        if (domain.Length == 0)
        {
            return;
        }

        Random r = new Random();

        // Generate random session id
        long rSession = r.Next(10000000, 99999999);

        // Generate random request number
        long rNumber = r.Next(1000000000, 2000000000);
        long timestamp = GetEpochTime();

        // concatenated and url encoded placeholder values used in the GA __utma and __utmz parameters 
        string embed = "%3D";
        string sep = "%7C";
        // The __utma value joins the random session, the request number and one timestamp used
        // three times, URL-encoded as one block.
        string domainHash = HttpUtility.UrlEncode(rSession + "." + rNumber + "." + timestamp + "." + timestamp + "." + timestamp + ".21.10;+");
        string utmz = HttpUtility.UrlEncode("utmcsr" + embed + "(direct)" + sep + "utmccn" + embed + "(direct)" + sep + "utmcmd" + embed + "(none);");
        string utmtContent = rSession + "." + timestamp + "2.2.2." + utmz;

        // Send the following parameters on every trigger:
        Dictionary<string, string> match = new Dictionary<string, string> {
            { "utmwv", "1" },// google analytics version
            { "utmn", rNumber.ToString() },
            { "utmhn", HttpUtility.UrlEncode(domain) }, // hostname of page
            { "utmsr", SystemParameters.PrimaryScreenWidth + "x" + SystemParameters.PrimaryScreenHeight }, // screen size
            { "utmul", "nl" }, // user language
            { "utmfl", this.version }, // flash version
            { "utmdt", HttpUtility.UrlEncode(page) }, // document title
            { "utmr", "-" },
            { "utmp", page }, // page name
            { "utmac", accountid }, // ID for this website
            {"utmcc", "__utma"+embed+domainHash+"__utmz"+embed+utmtContent},
            };

        // Event fields are added only when category and action are both non-empty; with no label
        // the value is dropped, e.g. ("_Windows", "play", "", 0) gives 5(_Windows*play), while
        // label "u1" and value 0 give 5(_Windows*play*u1)(0).
        if (category.Length > 0 && action.Length > 0)
        {
            // Send the following parameters only for event tracking requests:
            string utme = "5(" + category + "*" + action;

            if (opt_label.Length > 0)
            {
                utme += "*" + opt_label + ")(" + opt_value + ")";
            }
            else
            {
                utme += ")";

            }
            match.Add("utme", utme);
            match.Add("utmt", "event");
        }


        ArrayList data = new ArrayList();
        foreach (KeyValuePair<string, string> kvp in match)
        {
            data.Add(kvp.Key + "=" + kvp.Value);
        }

        string url = "http://www.google-analytics.com/__utm.gif?" + string.Join("&", (string[])data.ToArray(typeof(string)));

        // The GET runs on a thread-pool thread so the caller never waits; the response text is
        // read and dropped, and any failure is swallowed.
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += delegate
        {
            using (MyWebClient req = new MyWebClient())
            {
                try
                {
                    string responseString = req.DownloadString(url);
                }
                catch (Exception e)
                {

                }
            }
        };
        worker.RunWorkerAsync();


    }

    /// <summary>
    /// Posts one event hit. The label is used as the client id, and the category as both event
    /// category and application name. The hit also carries the primary screen's working-area size
    /// and the version set by Settings.
    /// </summary>
    public void InternalLogEvent(string page, string category, string action, string opt_label, int opt_value)
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("v", googleVersion);//  Protocol Version 1
        parameters.Add("tid", googleTrackingID);	    //  Tracking ID / Web Property ID

        parameters.Add("cid", opt_label);

        parameters.Add("t", "event");			// Hit type
        parameters.Add("ec", category);      //  Event Category. Required.
        parameters.Add("ea", action);    //  Event Action. Required.

        System.Windows.Forms.Screen s = System.Windows.Forms.Screen.PrimaryScreen;
        parameters.Add("sr", s.WorkingArea.Width.ToString() + "x" + s.WorkingArea.Height.ToString());
        parameters.Add("av", version);
        parameters.Add("an", category);

        string data = "";

        // Hashtable enumeration does not follow insertion order, so parameter order in the body
        // can vary; each value is converted and then URL-encoded.
        foreach (object key in parameters.Keys)
        {
            if (data != "") data += "&";
            if (parameters[key] != null) data += key + "=" + HttpUtility.UrlEncode(ConvertToUTF8(parameters[key].ToString()));
        }

        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += delegate
        {
            using (var client = new WebClient())
            {
                try
                {
                    var response = client.UploadString(googleURL,"POST", data);
                }
                catch
                {
                }
            }
        };
        worker.RunWorkerAsync();

    }

    /// <summary>
    /// Encodes with the system default code page and decodes those bytes as UTF-8; pure ASCII text
    /// comes back unchanged.
    /// </summary>
    public string ConvertToUTF8(string str)
    {
        byte[] b = System.Text.Encoding.Default.GetBytes(str);
        return System.Text.Encoding.UTF8.GetString(b);
    }

    /// <summary>
    /// Whole seconds from the parsed epoch to the local clock reading, rebuilt from the TimeSpan
    /// parts, e.g. 1 day 2 h 3 min 4 s gives ((1*24+2)*60+3)*60+4 = 93784.
    /// </summary>
    private long GetEpochTime()
    {
        DateTime dtNow = DateTime.Now;
        DateTime result = System.Convert.ToDateTime("1/1/1970 0:00:00 AM", System.Globalization.CultureInfo.InvariantCulture);
        TimeSpan tSpan = dtNow.Subtract(result);
        return (((tSpan.Days * 24 + tSpan.Hours) * 60 + tSpan.Minutes) * 60 + tSpan.Seconds);
    }


    /// <summary>
    /// When isChina is true nothing is sent; otherwise both formats go out for page /Home, with
    /// userId as label and client id, and 0 as value.
    /// </summary>
    public static void LogEvent(string action, string userId, bool isChina)
    {
        if (isChina)
        {
            return;
        }

        try
        {
            // The version is read from the assembly only while mVersion is null; if reading
            // throws, "not set" is stored and reused by later calls.
            if (mVersion == null)
                mVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        }
        catch
        {
            mVersion = "not set"; 
        }
            // Settings runs on every event, so instance.category is already "_Windows" when the
            // two senders read it.
            Instance.Settings("UA-00000000-2", "127.0.0.1", mVersion);

            Instance.InternalLogEvent("/Home" , instance.category,action, userId, 0);

            Instance.InternalLogEventOld("/Home", instance.category, action, userId, 0);
        }

    private class MyWebClient : WebClient
    {
        protected override WebRequest GetWebRequest(Uri uri)
        {
            return base.GetWebRequest(uri);
        }
    }
}
