/*
 * Tests the licence tools from outside. TPLicenseCheck.exe runs under Mono as its own process, and
 * its printed lines are checked. CheckLicense.LicenseVerifier.GetEncryptedURL is called
 * in-process. Each result must be an encrypted path: three-digit decimal groups that fill whole
 * 16-byte blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class LicenseToolsTests
{
    // Runs a program built beside the tests the way its user does, under Mono; returns its output.
    internal static string RunUnderMono(string a_exe, string a_args)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, a_exe);
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + a_args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        // MONO_IOMAP=all makes Mono match file paths regardless of letter case and slash
        // direction.
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(info))
        {
            // The output is read to its end before WaitForExit, so a full output pipe cannot stall
            // the child while the test waits.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return output;
        }
    }

    static string[] RunTPLicenseCheck(string a_args)
    {
        // Carriage returns are dropped so the lines split alike on every platform. Output made of
        // one line break splits into two empty strings.
        return RunUnderMono("TPLicenseCheck.exe", a_args).Replace("\r", "").Split('\n');
    }

    // Three decimal digits a byte, whole Rijndael blocks of 16 bytes, as LicenseUtils.StrToByteArray reads it.
    static void AssertEncryptedPath(string a_url)
    {
        Assert.Matches(new Regex("^([0-9]{3})+$"), a_url);
        // Example: 48 characters are 16 bytes, so 48 / 3 = 16 and 16 % 16 = 0, one block.
        Assert.Equal(0, a_url.Length / 3 % 16);
    }

    [Fact]
    public void TPLicenseCheckPrintsItsOwnLineThenTheBase64OfTheEncryptedResultPath()
    {
        string[] lines = RunTPLicenseCheck("103");

        Assert.Contains("103", lines[0]);
        AssertEncryptedPath(Encoding.UTF8.GetString(Convert.FromBase64String(lines[1])));
    }

    [Fact]
    public void TPLicenseCheckWithoutProductIdPrintsAnEmptyLine()
    {
        Assert.Equal(new[] { "", "" }, RunTPLicenseCheck(""));
    }

    [Fact]
    public void GetEncryptedURLWithAMissingLicenceFileReturnsAnEncryptedPath()
    {
        string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".license");

        AssertEncryptedPath(CheckLicense.LicenseVerifier.GetEncryptedURL(missing));
    }
}
