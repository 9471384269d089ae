using System;
using System.IO;
using UnityEngine;
using Xunit;

// The projects folder a new install uses before any path is stored (issue 13).
public class ProjectsFolderTests
{
    static ProjectsFolderTests()
    {
        DravatiaManager.Initialize(0);
    }

    [Fact]
    public void WithNothingStoredTheNameOfAFolderInTheProjectsFolderIsRefused()
    {
        string key = FileManagerSettings.PathType.Project.ToString(), stored = PlayerPrefs.GetString(key, null);
        PlayerPrefs.DeleteKey(key);
        DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(FileManagerSettings.GetApplicationProjectsPath(), "Set pieces " + Guid.NewGuid()));
        try
        {
            Assert.False(FileManagerSettings.ValidateFolderName(folder.Name, out string message));
            Assert.Equal(DravatiaText.Confirmation.NAME_ALREADY_EXISTS_LABEL, message);
        }
        finally
        {
            folder.Delete();
            if (stored != null)
                PlayerPrefs.SetString(key, stored);
        }
    }
}
