/*
 * Drives BoxitClient, PDFGenerator and MacFileProvider through their own code, with BoxitClient's
 * requests going to a local Dropbox server. Each asynchronous call is finished by playing engine
 * frames in RunUntil until its callback has set a variable. The server and the temporary root are
 * static, so all tests of the class share them. Each test instance gets its own local folder and
 * client GameObject, which Dispose removes. Each Dropbox test signs in first. Remote maps a
 * Dropbox path to the server's folder on disk, so assertions can read what was uploaded or plant
 * what will be downloaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Boxit2;
using Boxit2.Complex_Requests;
using Boxit2.Requests;
using Boxit2.Responses;
using FenriRio.UniversalFileAssociation;
using FenriRio.UniversalFileAssociation.Data;
using FenriRio.UniversalFileAssociation.Providers;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using UnityEngine;
using Xunit;

// 004 and 005 through their own code; Dropbox is the local replacement in stubs/DropboxServer,
// reached through the engine stand-in's UNITY_WEB_HOSTS map.
public class PluginTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per run keeps runs from seeing each other's files; the server keeps its files
    /// under sRoot/dropbox.
    /// </summary>
    static readonly string sRoot = Path.Combine(Path.GetTempPath(), "plugtests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Static fields initialize in textual order, so sRoot is already set when StartServer builds
    /// the server's folder from it.
    /// </summary>
    static readonly DropboxServer.DropboxServer sServer = StartServer();
    readonly string m_Local = Path.Combine(sRoot, "local-" + Guid.NewGuid().ToString("N"));
    readonly GameObject m_Object = new GameObject("Boxit Client");
    readonly BoxitClient m_Client;

    static DropboxServer.DropboxServer StartServer()
    {
        DropboxServer.DropboxServer server = new DropboxServer.DropboxServer(Path.Combine(sRoot, "dropbox"));
        // Puts this server's host mapping in front of UNITY_WEB_HOSTS and keeps any mappings
        // already set there, joined by ';'.
        Environment.SetEnvironmentVariable("UNITY_WEB_HOSTS", server.Hosts + ";" + Environment.GetEnvironmentVariable("UNITY_WEB_HOSTS"));
        return server;
    }

    public PluginTests()
    {
        Directory.CreateDirectory(m_Local);
        m_Client = m_Object.AddComponent<BoxitClient>();
        // The token is stored in PlayerPrefs under boxitClientId + "_BoxitClient_Token", so a
        // fresh id per test keeps one test's token from authorizing another.
        m_Client.boxitClientId = Guid.NewGuid().ToString("N");
        m_Client.appKey = "plugtests";
        m_Client.logLevel = BoxitClient.LogLevelEnum.All;
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(m_Object);
        // Deletes the local folder recursively. Any stream a test opened inside it must be closed
        // first, or the delete can fail on Windows.
        Directory.Delete(m_Local, true);
    }

    // Plays the engine's frames until a_Done holds, for 20 s at most (the service tests share it).
    internal static void RunUntil(Func<bool> a_Done)
    {
        // The deadline is wall-clock time, not a frame count, since network answers arrive
        // independently of frames.
        DateTime end = DateTime.Now.AddSeconds(20);
        while (!a_Done() && DateTime.Now < end)
            PlayerLoop.Run(1);
        // a_Done is checked once more, so a result that lands on the last frame before the
        // deadline still passes.
        Assert.True(a_Done(), "timed out");
    }

    // The user opens the authorize page and types the code it shows into GetToken.
    Token SignIn()
    {
        // The authorize page answers with the code as its body; downloading it plays the user
        // reading the code and typing it.
        string code = new WebClient().DownloadString(sServer.Url + "/oauth2/authorize?response_type=code&client_id=" + m_Client.appKey);
        Token token = null;
        // Success stores the token that RunUntil polls for; any failure fails the test with the
        // service's message.
        m_Client.GetToken(code, (id, t) => token = t, (id, error) => Assert.Fail(error));
        RunUntil(() => token != null);
        return token;
    }

    static string Remote(string a_Name)
    {
        // Example: "Boards/up.tpb" maps to sRoot/dropbox/Boards/up.tpb.
        return Path.Combine(sRoot, "dropbox", a_Name);
    }

    [Fact]
    public void GetTokenStoresTheTokenFromTheCode()
    {
        Assert.False(m_Client.IsAuthorized);

        Token token = SignIn();

        Assert.False(string.IsNullOrEmpty(token.access_token));
        Assert.Equal(token.access_token, PlayerPrefs.GetString(m_Client.boxitClientId + "_BoxitClient_Token", ""));
        Assert.True(m_Client.IsAuthorized);
    }

    [Fact]
    public void SyncUploadsThenFindsNothingToDoThenDownloadsANewerRemote()
    {
        SignIn();
        string local = Path.Combine(m_Local, "board.tpb");
        string remoteName = "sync-" + Guid.NewGuid().ToString("N") + ".tpb";
        File.WriteAllText(local, "first");
        SyncResultEnum? result = null;
        Metadata synced = null;
        Action<string, string> sync = (a_Local, a_Remote) =>
        {
            // Reset before every round, so RunUntil waits for this call's result and not the
            // previous round's.
            result = null;
            m_Client.Sync(a_Local, a_Remote, () => { }, () => { }, (id, metadata, r) => { synced = metadata; result = r; }, null, (id, error) => Assert.Fail(error));
            RunUntil(() => result != null);
        };

        // With no remote file yet, the first round uploads: BackedUp.
        sync(local, "/" + remoteName);
        Assert.Equal(SyncResultEnum.BackedUp, result);
        Assert.Equal("first", File.ReadAllText(Remote(remoteName)));

        // Both copies now match, so the second round does nothing: None.
        sync(local, "/" + remoteName);
        Assert.Equal(SyncResultEnum.None, result);

        File.WriteAllText(Remote(remoteName), "second");
        // Dating the local file a day back makes the remote clearly newer, even when both writes
        // fall within the same second.
        File.SetLastWriteTime(local, DateTime.Now.AddDays(-1));
        sync(local, "/" + remoteName);
        Assert.Equal(SyncResultEnum.Restored, result);
        Assert.Equal("second", File.ReadAllText(local));

        // Dropbox ignores case, so a file uploaded with capitals comes back by its path_lower,
        // the path DropboxManager downloads by.
        string pressing = Path.Combine(m_Local, "Pressing.pej2");
        File.WriteAllText(pressing, "pressing");
        sync(pressing, "/Club/Pressing.pej2");
        Assert.Equal(SyncResultEnum.BackedUp, result);
        // After the local copy is deleted, syncing by the lower-cased path from the upload's
        // metadata must restore the file, and the metadata still reports the capitalized display
        // path.
        File.Delete(pressing);
        sync(pressing, synced.path_lower);
        Assert.Equal(SyncResultEnum.Restored, result);
        Assert.Equal("/Club/Pressing.pej2", synced.path_display);
        Assert.Equal("pressing", File.ReadAllText(pressing));
    }

    // With neither a local nor a remote file there is nothing to sync: success with None, not failure.
    [Fact]
    public void SyncWithNeitherFileFinishesWithNone()
    {
        SignIn();
        SyncResultEnum? result = null;
        string error = null;

        // The error callback records instead of failing the test, so RunUntil can stop on either
        // outcome and the test can assert that no failure came.
        m_Client.Sync(Path.Combine(m_Local, "none.tpb"), "/none-" + Guid.NewGuid().ToString("N") + ".tpb", () => { }, () => { }, (id, metadata, r) => result = r, null, (id, e) => error = e);
        RunUntil(() => result != null || error != null);

        Assert.Null(error);
        Assert.Equal(SyncResultEnum.None, result);
    }

    [Fact]
    public void UploadPutsTheFileInDropbox()
    {
        SignIn();
        string local = Path.Combine(m_Local, "up.tpb");
        File.WriteAllBytes(local, new byte[] { 1, 2, 3, 4 });
        Metadata metadata = null;

        // The client_modified time is passed as a string and must come back unchanged in the
        // metadata, while path_lower lower-cases the folder name.
        m_Client.Upload(local, "/Boards/up.tpb", UploadModeEnum.overwrite, "", false, "2020-01-02T03:04:05Z", false, (id, m) => metadata = m, null, (id, error) => Assert.Fail(error));
        RunUntil(() => metadata != null);

        Assert.Equal("/boards/up.tpb", metadata.path_lower);
        Assert.Equal("2020-01-02T03:04:05Z", metadata.client_modified);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(Remote("Boards/up.tpb")));
    }

    [Fact]
    public void DownloadWritesTheDropboxFile()
    {
        SignIn();
        // The remote name holds a space, and the local target sits in a "sub" folder that does not
        // exist yet.
        File.WriteAllText(Remote("down load.tpb"), "from dropbox");
        string local = Path.Combine(m_Local, "sub", "down.tpb");
        string done = null;

        m_Client.Download("/down load.tpb", local, DownloadTypeEnum.Path, true, false, (id, path) => done = path, null, null, (id, error) => Assert.Fail(error));
        RunUntil(() => done != null);

        Assert.Equal("from dropbox", File.ReadAllText(local));
    }

    [Fact]
    public void AFailedDownloadCallsFailureAndWritesNothing()
    {
        SignIn();
        string local = Path.Combine(m_Local, "missing.tpb");
        string error = null;

        m_Client.Download("/missing.tpb", local, DownloadTypeEnum.Path, true, false, (id, path) => Assert.Fail(path), null, null, (id, e) => error = e);
        RunUntil(() => error != null);

        // The error text carries the service's path/not_found reason.
        Assert.Contains("path/not_found", error);
        Assert.False(File.Exists(local));
    }

    static byte[] Png(int a_Width, int a_Height)
    {
        Texture2D texture = new Texture2D(a_Width, a_Height);
        // A single red pixel is enough to give each page real PNG bytes to embed.
        texture.SetPixel(1, 1, Color.red);
        return texture.EncodeToPNG();
    }

    [Fact]
    public void PDFGeneratorWritesOneImagePageAPage()
    {
        string path = Path.Combine(m_Local, "boards.pdf");
        PDFGenerator pdf = new PDFGenerator();

        pdf.StartMultiPagePDF(path, "Boards");
        // Arguments are the bytes, then width and height, so the pages are 40×30 and 20×50 points,
        // as read back below.
        pdf.addPageFromTexture(Png(40, 30), 40, 30);
        pdf.addPageFromTexture(Png(20, 50), 20, 50);
        pdf.finishMultiPagePDF();

        Assert.NotEqual(PDFGenerator.PDFStatus.FAILED, pdf.status);
        PdfDocument read = PdfReader.Open(path, PdfDocumentOpenMode.Import);
        Assert.Equal(2, read.PageCount);
        Assert.Equal(new[] { 40.0, 20.0 }, read.Pages.Cast<PdfPage>().Select(p => p.Width.Point));
        Assert.Equal(new[] { 30.0, 50.0 }, read.Pages.Cast<PdfPage>().Select(p => p.Height.Point));
        // Each page's resources must hold exactly one XObject: its image.
        Assert.All(read.Pages.Cast<PdfPage>(), p => Assert.Single(p.Resources.Elements.GetDictionary("/XObject").Elements));
    }

    [Fact]
    public void PDFGeneratorFailsOnAnUnwritablePath()
    {
        PDFGenerator pdf = new PDFGenerator();

        // The "no-such-folder" folder is never created, so the write fails; the test expects
        // status FAILED and no exception.
        pdf.StartMultiPagePDF(Path.Combine(m_Local, "no-such-folder", "boards.pdf"), "Boards");
        pdf.addPageFromTexture(Png(4, 4), 4, 4);
        pdf.finishMultiPagePDF();

        Assert.Equal(PDFGenerator.PDFStatus.FAILED, pdf.status);
    }

    [Fact]
    public void MacFileProviderHandsAHeldLinkToItsFirstSubscriberOnly()
    {
        string file = Path.Combine(m_Local, "my board.tpb");
        File.WriteAllText(file, "board");
        IFileProvider provider = new FileAssociationProviderFactory().GetProvider(false);
        // What the native bridge calls when the OS opens a file with the app.
        typeof(MacFileProvider).GetMethod("OnCompletionCallback", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "file://" + file.Replace(" ", "%20") });
        FileInformation first = null;
        FileInformation second = null;

        // The link is held until someone subscribes: the first subscriber receives it at once, and
        // the second subscriber gets nothing.
        provider.FileReceived += info => first = info;
        provider.FileReceived += info => second = info;

        Assert.Equal(file, first.Path);
        // 5 bytes is the length of "board".
        Assert.Equal(5UL, first.Size);
        Assert.Equal('b', (char)first.Stream.ReadByte());
        // The stream is closed so Dispose can delete the folder.
        first.Stream.Close();
        Assert.Null(second);
    }
}
