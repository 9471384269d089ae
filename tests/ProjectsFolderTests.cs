using System;
using System.IO;
using UnityEngine;
using Xunit;

// The projects folder a new install uses before any path is stored, and the tutorial the help dialog
// copies back into it.
public class ProjectsFolderTests
{
    static ProjectsFolderTests()
    {
        DravatiaManager.Initialize(0);
    }

    [Fact]
    public void WithNothingStoredTheNameOfAFolderInTheProjectsFolderIsRefused()
    {
        // Removes the stored project path so the default projects folder is used. The finally
        // block puts it back.
        string key = FileManagerSettings.PathType.Project.ToString(), stored = PlayerPrefs.GetString(key, null);
        PlayerPrefs.DeleteKey(key);
        // The Guid makes the folder name new on every run.
        DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(FileManagerSettings.GetApplicationProjectsPath(), "Set pieces " + Guid.NewGuid()));
        try
        {
            Assert.False(FileManagerSettings.ValidateFolderName(folder.Name, out string message));
            Assert.Equal(DravatiaText.Confirmation.NAME_ALREADY_EXISTS_LABEL, message);
        }
        finally
        {
            // The folder is empty, so a non-recursive delete is enough.
            folder.Delete();
            if (stored != null)
                PlayerPrefs.SetString(key, stored);
        }
    }

    [Fact]
    public void TheHelpDialogsNoAnswerCopiesADeletedTutorialBackBeforeOpeningIt()
    {
        // Main runs the open call's coroutine; its Start is the program's start, not this job.
        Main main = new GameObject("Main").AddComponent<Main>();
        main.enabled = false;
        DialogController dialogs = new GameObject("DialogController").AddComponent<DialogController>();
        dialogs.smokescreen = new GameObject("Smokescreen");
        HelpDialog help = new GameObject("HelpDialog").AddComponent<HelpDialog>();
        help.transform.parent = dialogs.transform;
        typeof(DialogController).GetProperty("helpDialog").SetValue(dialogs, help);
        // With the tutorial deleted, the callback has to copy it back.
        File.Delete(FileManagerSettings.GetTutorialProjectPath());

        help.OpenProjectCallback(ConfirmationDialog.DialogResult.no);

        bool copied = File.Exists(FileManagerSettings.GetTutorialProjectPath());
        // Cleanup runs before the assert, so a failed check still destroys the objects.
        foreach (GameObject o in new[] { main.gameObject, dialogs.gameObject, dialogs.smokescreen, help.gameObject })
            UnityEngine.Object.DestroyImmediate(o);
        Assert.True(copied);
    }
}
