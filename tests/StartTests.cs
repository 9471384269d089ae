/*
 * Checks the application's start. The player program, run as a process, must stop at the licence
 * gate. LicenseUtils must decode the status that the licence verifier encrypts. A file that the
 * file association receives must become Main's attached file.
 */
using System;
using System.IO;
using System.Reflection;
using AssemblyCSharp;
using FenriRio.UniversalFileAssociation.Providers;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartStopsAtTheLicenceGateWithTheRefusal()
    {
        // The argument is the frame limit; the output must not show all 600 frames played, so the
        // run ended earlier.
        string output = LicenseToolsTests.RunUnderMono("UnityPlayer.exe", "600");

        Assert.Contains("License Status: NO_LICENSE", output);
        Assert.DoesNotContain("Can't get license info", output);
        Assert.DoesNotContain("Frames played: 600", output);
    }

    [Fact]
    public void LicenseUtilsReadsTheRefusalThatTPLicenseWrites()
    {
        string license = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".license");

        // With no licence file the status is NO_LICENSE; a file whose content cannot be verified
        // gives DEMO_INVALIDREG instead.
        Assert.Equal(LicenseUtils.LICENSE_STATUS.NO_LICENSE, LicenseUtils.GetInfoFromEncryptedFile(CheckLicense.LicenseVerifier.GetEncryptedURL(license)).status);
        File.WriteAllText(license, "a licence nothing here can verify");
        try
        {
            Assert.Equal(LicenseUtils.LICENSE_STATUS.DEMO_INVALIDREG, LicenseUtils.GetInfoFromEncryptedFile(CheckLicense.LicenseVerifier.GetEncryptedURL(license)).status);
        }
        finally
        {
            // Deleted in finally, so the temporary file goes even when the assertion fails.
            File.Delete(license);
        }
    }

    [Fact]
    public void AFileThatTheFileAssociationReceivesBecomesMainsPendingFile()
    {
        string board = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + FileManagerSettings.SAVE_FILE_EXT);
        File.WriteAllText(board, "");
        // While the UI initializes, the pending file waits instead of opening.
        UIMaster ui = new GameObject("UIMaster").AddComponent<UIMaster>();
        ui.initializationCounter = 1;
        Main main = new GameObject("Main").AddComponent<Main>();

        typeof(MacFileProvider).GetMethod("OnCompletionCallback", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "file://" + board });
        // LateUpdate is private, so reflection calls it once, outside the frame loop; that single
        // call must move the received file into Main.attachedFile.
        typeof(Main).GetMethod("LateUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);

        Assert.Equal(board, Main.attachedFile);
        File.Delete(board);
        UnityEngine.Object.Destroy(main.gameObject);
        UnityEngine.Object.Destroy(ui.gameObject);
    }
}
