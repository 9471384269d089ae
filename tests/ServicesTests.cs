/*
 * Tests 006's own services against real files and a local HTTP server. The static set-up creates a
 * unique temp root and starts the stub RepositoryServer under it, adding the host name that
 * Repository() uses, paired with the server's URL, to UNITY_WEB_HOSTS. Each HTTPImpl call returns
 * a coroutine, and Run hosts it on the test's own GameObject, blocking until it finishes so the
 * callbacks have set their locals before the asserts. Settings tests save, change the in-memory
 * values, then reload to show the file's values win. Licence tests reset LicenseManager with
 * Initialize afterwards so the demo locks hold for later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Integration.API;
using UnityEngine;
using Xunit;
using static Integration.API.InterfaceModels;

// 006's own services: user settings, the language table, the licence's feature locks and the
// repository API, which runs against the local replacement in stubs/RepositoryServer.
public class ServicesTests : IDisposable
{
    /// <summary>
    /// A GUID keeps each run's files apart; the repository's storage and the project files the
    /// tests write both live here.
    /// </summary>
    static readonly string sRoot = Path.Combine(Path.GetTempPath(), "servicetests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Static initializers run in textual order, so sRoot is already set when StartServer reads it;
    /// one server is shared by every test.
    /// </summary>
    static readonly RepositoryServer.RepositoryServer sServer = StartServer();
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own coroutine host,
    /// which Dispose destroys.
    /// </summary>
    readonly GameObject m_Object = new GameObject("Coroutines");

    class CoroutineHost : MonoBehaviour { }

    static RepositoryServer.RepositoryServer StartServer()
    {
        RepositoryServer.RepositoryServer server = new RepositoryServer.RepositoryServer(Path.Combine(sRoot, "repository"), "/api", "secret");
        // The new pair comes first, followed by any entries the variable already held.
        Environment.SetEnvironmentVariable("UNITY_WEB_HOSTS", "repository.example=" + server.Url + ";" + Environment.GetEnvironmentVariable("UNITY_WEB_HOSTS"));
        return server;
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(m_Object);
    }

    /// <summary>
    /// A fresh CoroutineHost is added on each call, and the routine is wrapped so a flag flips when
    /// it ends; PluginTests.RunUntil waits on that flag.
    /// </summary>
    void Run(IEnumerator a_Routine)
    {
        bool done = false;
        m_Object.AddComponent<CoroutineHost>().StartCoroutine(Then(a_Routine, () => done = true));
        PluginTests.RunUntil(() => done);
    }

    static IEnumerator Then(IEnumerator a_Routine, Action a_Done)
    {
        // Unity runs a yielded IEnumerator as a nested coroutine, so a_Done is only called after
        // a_Routine has finished.
        yield return a_Routine;
        a_Done();
    }

    /// <summary>
    /// A token equal to the server's third constructor argument ("secret") is accepted, while
    /// "wrong" gets UNAUTHORIZED. Narrowing a_Services from ALL is how a test reaches
    /// SERVICE_UNAVAILABLE.
    /// </summary>
    static HTTPImpl Repository(string a_Token, SERVICES a_Services = SERVICES.ALL)
    {
        HTTPImpl impl = new HTTPImpl(new RepositoryInstance { host = "https://repository.example", base_path = "/api/", authentication_method = RepositoryInstance.AUTHENTICATION.BASIC, availableServices = a_Services });
        impl.SetUserToken(a_Token);
        return impl;
    }

    static string SettingsFile
    {
        get { return FileManagerSettings.GetApplicationSettingsPath() + "UserSettings.txt"; }
    }

    [Fact]
    public void SettingsAreSavedAndReadBackByASecondLoad()
    {
        UserSettings.LoadSettingsFromFile();
        string guid = UserSettings.UserGuid;
        UserSettings.UserAccount = "coach@example.com";
        UserSettings.PlayerScale3D = 2.5f;
        UserSettings.customStadiumColors[1] = new Color(0.25f, 0.5f, 0.75f, 1f);
        UserSettings.ChangePlayerSize(0.8f, false, 1.2f, 0.9f);
        // After the save, every value is changed in memory, so the asserts can only pass if
        // LoadSettingsFromFile reads them back from the file.
        UserSettings.SaveSettingsToFile();

        UserSettings.UserAccount = null;
        UserSettings.PlayerScale3D = 1f;
        UserSettings.customStadiumColors[1] = null;
        UserSettings.ChangePlayerSize(1f, true, -1f, -1f);
        UserSettings.LoadSettingsFromFile();

        Assert.Equal("coach@example.com", UserSettings.UserAccount);
        Assert.Equal(2.5f, UserSettings.PlayerScale3D);
        Assert.Equal(0.5f, UserSettings.customStadiumColors[1].Value.g);
        // Index 0 was never set, so it stays null through the save and load.
        Assert.Null(UserSettings.customStadiumColors[0]);
        Assert.Equal(1.2f, UserSettings.Team2Scale);
        Assert.Equal(0.9f, UserSettings.ItemScale);
        Assert.Equal(guid, UserSettings.UserGuid);
        Assert.False(UserSettings.GuidIsNew);
    }

    [Fact]
    public void AFirstStartGetsANewGuidAndABadLineIsSkipped()
    {
        // With no file and no GUID, the load acts as a first start: it makes a new GUID and writes
        // the file.
        File.Delete(SettingsFile);
        UserSettings.UserGuid = null;
        UserSettings.LoadSettingsFromFile();
        Assert.True(UserSettings.GuidIsNew);
        Assert.True(File.Exists(SettingsFile));

        UserSettings.PlayerScale3D = 1.5f;
        UserSettings.SaveSettingsToFile();
        // The appended lines come after the valid PlayerScale3D=1.5. "big" does not parse and is
        // skipped rather than overriding 1.5, the unknown key is ignored, and Tutorial3d is still
        // read.
        File.AppendAllText(SettingsFile, "PlayerScale3D=big\nNoSuchSetting=1\nTutorial3d=True\n");
        UserSettings.PlayerScale3D = 2f;
        UserSettings.LoadSettingsFromFile();

        Assert.False(UserSettings.GuidIsNew);
        Assert.Equal(1.5f, UserSettings.PlayerScale3D);
        Assert.True(UserSettings.Tutorial3d);
    }

    // The login's token is the e-mail and password in base64, so the file must not hold it.
    [Fact]
    public void TheLoginTokenStaysOutOfTheSettingsFile()
    {
        UserSettings.TPediaUserAccount = "coach@example.com";
        UserSettings.TPediaUserAccountToken = Convert.ToBase64String(Encoding.UTF8.GetBytes("coach@example.com:pa55word"));
        UserSettings.SaveSettingsToFile();
        string saved = File.ReadAllText(SettingsFile);
        // The file text is captured before logout, so the asserts see what the save wrote.
        UserSettings.LogoutTpedia();

        // The "@" in the account is written percent-encoded as %40.
        Assert.Contains("TPediaUserAccount=coach%40example.com", saved);
        Assert.DoesNotContain("TPediaUserAccountToken=", saved);
    }

    [Fact]
    public void TheLanguageTableGivesEveryTextDravatiaTextReads()
    {
        DravatiaManager.Initialize(0);

        Assert.Equal("English", DravatiaManager.GetCurrentLanguage());
        Assert.Equal("Player", DravatiaText.PLAYER_LABEL);
        Assert.Equal(DravatiaText.Export.VIDEO_SUCCESS_TEXT, DravatiaManager.GetPropertyValue("Export", "VIDEO_SUCCESS_TEXT"));
        IEnumerable<PropertyInfo> texts = new[] { typeof(DravatiaText) }.Concat(typeof(DravatiaText).GetNestedTypes())
            .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static));
        // Pins the number of public static text properties on DravatiaText and its nested types,
        // so adding or removing a text changes this count.
        Assert.Equal(434, texts.Count());
        Assert.All(texts, p => Assert.False(string.IsNullOrWhiteSpace((string)p.GetValue(null, null)), p.Name));
    }

    [Fact]
    public void AnUnknownLanguageOrTextFallsBack()
    {
        int calls = 0;
        Action counter = () => calls++;
        // The handler is detached before the asserts so it cannot count events raised by later
        // tests.
        DravatiaManager.OnLanguageSet += counter;
        DravatiaManager.SetLanguage("Klingon");
        DravatiaManager.OnLanguageSet -= counter;

        Assert.Equal(1, calls);
        // An unknown language falls back to index 0, still raising OnLanguageSet exactly once, and
        // an unknown text key gives "".
        Assert.Equal(0, DravatiaManager.GetCurrentLanguageIndex());
        Assert.Equal("", DravatiaManager.GetPropertyValue("Export", "NO_SUCH_TEXT"));
    }

    [Fact]
    public void AFeatureIsLockedWithoutLicenceAndUnlockedByAPurchase()
    {
        // Initialize resets to the demo state. The same locked query answers SHOW_SUBSCRIBE for
        // EXPORTANIM but SHOW_LIMIT_REACHED for STORE_TEAMS.
        LicenseManager.instance.Initialize();
        Assert.Equal(LicenseManager.FEATURE_LOCKED_RESULT.SHOW_SUBSCRIBE, LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM));
        Assert.Equal(LicenseManager.FEATURE_LOCKED_RESULT.SHOW_LIMIT_REACHED, LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.STORE_TEAMS));
        Assert.True(LicenseManager.isDemo);

        // What IAPManager.PurchaseCompleted passes on when the store reports a purchase.
        LicenseManager.instance.PurchasedSubscription(LicenseManager.instance.GetSubscriptionYearProductID());
        try
        {
            Assert.Equal(LicenseManager.FEATURE_LOCKED_RESULT.N_A, LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM));
            Assert.Equal(DravatiaText.SubscriptionLabels.YEAR_SUBSCRIPTION_LICENSE_LABEL, LicenseManager.instance.GetAccountTypeLabel());
        }
        finally
        {
            // Re-initializing in finally puts the demo locks back even if an assert fails, which
            // the check after the block confirms.
            LicenseManager.instance.Initialize();
        }
        Assert.NotEqual(LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED, LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM));
    }

    [Fact]
    public void TheWatermarkStaysWhileLocked()
    {
        LicenseManager.instance.Initialize();
        // While the licence is locked, setting the watermark off is ignored and reading it still
        // gives true.
        UserSettings.ShowWatermark = false;

        Assert.True(UserSettings.ShowWatermark);
    }

    [Fact]
    public void HTTPImplSharesAPostAndFetchesIt()
    {
        HTTPImpl repository = Repository("secret");
        string project = Path.Combine(sRoot, "drill.pej2");
        File.WriteAllText(project, "board");
        ResponseStatus status = new ResponseStatus();
        string uploadId = null, partId = null;
        SolneVanPost shared = null;

        // The share flow runs in order: BeginSharePost yields the upload id, CreatePostPart
        // attaches a part with filter 7, and UploadPostProjectFile sends the file. CommitPost then
        // publishes the post and returns it.
        Run(repository.BeginSharePost(new CreatePostBody { Name = "Corner drill", SubRepositoryId = "club" }, (s, id) => { status = s; uploadId = id; }));
        Assert.Equal(MethodResult.OK, status.result);
        Run(repository.CreatePostPart(uploadId, new SolneVanPostPart { Name = "Board 1", FilterIds = new List<int> { 7 } }, (s, id) => partId = id));
        Run(repository.UploadPostProjectFile(uploadId, project, s => status = s));
        Assert.Equal(MethodResult.OK, status.result);
        Run(repository.CommitPost(uploadId, (s, post) => { status = s; shared = post; }));
        Assert.Equal(MethodResult.OK, status.result);

        List<SolneVanPost> posts = null;
        Run(repository.GetPosts(10, 1, "club", (s, p, c) => { status = s; posts = p; }));
        Assert.Equal(MethodResult.OK, status.result);
        // The post is matched by the RemotePostId that CommitPost returned, since the shared
        // server may hold posts from other tests.
        SolneVanPost fetched = Assert.Single(posts, p => p.RemotePostId == shared.RemotePostId);
        Assert.Equal("Corner drill", fetched.Title);
        Assert.Equal(new List<int> { 7 }, fetched.FilterIds);

        string download = Path.Combine(sRoot, "download.pej2");
        Run(repository.DownloadPostProjectFile(fetched.RemotePostId, download, "club", s => status = s, new ProgressStatus()));
        // The download round trip is checked by comparing the file's content with what was
        // uploaded.
        Assert.Equal("board", File.ReadAllText(download));
    }

    // A post the server doesn't have (404) is reported as an error and leaves no project file behind.
    [Fact]
    public void HTTPImplDownloadOfAMissingPostFailsAndWritesNoFile()
    {
        ResponseStatus status = new ResponseStatus();
        string download = Path.Combine(sRoot, "missing.pej2");

        Run(Repository("secret").DownloadPostProjectFile("no-such-post", download, "club", s => status = s, new ProgressStatus()));

        Assert.NotEqual(MethodResult.OK, status.result);
        // The failed download must not leave a partial or empty file at the target path.
        Assert.False(File.Exists(download));
    }

    [Fact]
    public void HTTPImplReportsTheServersErrors()
    {
        ResponseStatus status = new ResponseStatus();
        // A null sub-repository is passed here, and the wrong token alone decides the UNAUTHORIZED
        // result.
        Run(Repository("wrong").GetPosts(10, 1, null, (s, p, c) => status = s));
        Assert.Equal(MethodResult.UNAUTHORIZED, status.result);

        Run(Repository("secret").CommitPost("no-such-upload", (s, post) => status = s));
        Assert.NotEqual(MethodResult.OK, status.result);

        // The instance lists only DOWNLOAD_POST, so the share request is reported as
        // SERVICE_UNAVAILABLE.
        Run(Repository("secret", SERVICES.DOWNLOAD_POST).BeginSharePost(new CreatePostBody { Name = "x" }, (s, id) => status = s));
        Assert.Equal(MethodResult.SERVICE_UNAVAILABLE, status.result);
    }

    // A server that answers each request 11 s late, longer than the 10 s the other requests may take.
    [Fact]
    public void HTTPImplFileTransfersMayTakeLongerThanTenSeconds()
    {
        // Binding to port 0 lets the OS pick a free port, which is read and then released for
        // HttpListener to use.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string host = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        HttpListener slow = new HttpListener();
        slow.Prefixes.Add(host);
        slow.Start();
        Task.Run(() =>
        {
            while (slow.IsListening)
            {
                HttpListenerContext context = slow.GetContext();
                // Each request is answered on its own task, so the upload and download wait their
                // 11 s side by side instead of one after the other.
                Task.Run(() =>
                {
                    Thread.Sleep(11000);
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("board"), 0, 5);
                    context.Response.Close();
                });
            }
        });
        HTTPImpl repository = new HTTPImpl(new RepositoryInstance { host = host, base_path = "/api/", authentication_method = RepositoryInstance.AUTHENTICATION.NONE, availableServices = SERVICES.ALL });
        string project = Path.Combine(sRoot, "slow.pej2"), download = Path.Combine(sRoot, "slow-download.pej2");
        File.WriteAllText(project, "board");
        // ResponseStatus is a struct, so null here means the callback has not been called yet.
        ResponseStatus? uploaded = null, downloaded = null;

        // The upload is started without waiting, so it overlaps the download that Run blocks on;
        // RunUntil then waits for the upload's callback.
        m_Object.AddComponent<CoroutineHost>().StartCoroutine(repository.UploadPostProjectFile("upload", project, s => uploaded = s));
        Run(repository.DownloadPostProjectFile("post", download, null, s => downloaded = s, new ProgressStatus()));
        PluginTests.RunUntil(() => uploaded != null);
        slow.Close();

        // Both results being OK after 11 s shows neither transfer was cut off by the shorter
        // limit.
        Assert.Equal(MethodResult.OK, uploaded.Value.result);
        Assert.Equal(MethodResult.OK, downloaded.Value.result);
        Assert.Equal("board", File.ReadAllText(download));
    }

    [Fact]
    public void HTTPImplReportsAnUnreachableServer()
    {
        // The test expects nothing to be listening on loopback port 1, so the request cannot
        // connect.
        HTTPImpl repository = new HTTPImpl(new RepositoryInstance { host = "http://127.0.0.1:1", base_path = "/api/", authentication_method = RepositoryInstance.AUTHENTICATION.NONE });
        ResponseStatus status = new ResponseStatus();

        Run(repository.GetFilters(null, (s, f) => status = s));

        // A failed connection is reported as CONNECTION_ERROR, distinct from the HTTP error
        // results the other tests check.
        Assert.Equal(MethodResult.CONNECTION_ERROR, status.result);
    }
}
