/*
 * Tests for the projects folder and its dialogs, under xUnit. Each test builds the GameObjects a
 * dialog or menu needs and sets static state directly: the stored project path in PlayerPrefs, the
 * tutorial file, and BoardManager's mode, current file and edited flag. It then drives one
 * callback and records the outcome. The last three tests destroy their objects before asserting,
 * so a failed assert does not leave them in the scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The projects folder a new install uses before any path is stored, the tutorial the help dialog
// copies back into it, and the dialogs over the board, up to the save on exit.
public class ProjectsFolderTests
{
    /// <summary>
    /// Sets its flag when Unity sends OnApplicationQuit, which lets the exit test tell that a quit
    /// was requested.
    /// </summary>
    class QuitListener : MonoBehaviour
    {
        public bool quit;
        void OnApplicationQuit() { quit = true; }
    }

    /// <summary>
    /// Loads language table 0 before any test runs, because the folder-name test compares the
    /// refusal message with a DravatiaText label.
    /// </summary>
    static ProjectsFolderTests()
    {
        DravatiaManager.Initialize(0);
    }

    [Fact]
    public void WithNothingStoredTheNameOfAFolderInTheProjectsFolderIsRefused()
    {
        // Saves the stored project path (null if there is none) so it can be put back, then
        // deletes the key so the default projects path is the one in use.
        string key = FileManagerSettings.PathType.Project.ToString(), stored = PlayerPrefs.GetString(key, null);
        PlayerPrefs.DeleteKey(key);
        // The GUID makes the folder name new on each run, so the only reason for a refusal is the
        // folder this test creates.
        DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(FileManagerSettings.GetApplicationProjectsPath(), "Set pieces " + Guid.NewGuid()));
        try
        {
            Assert.False(FileManagerSettings.ValidateFolderName(folder.Name, out string message));
            Assert.Equal(DravatiaText.Confirmation.NAME_ALREADY_EXISTS_LABEL, message);
        }
        finally
        {
            folder.Delete();
            // The path is restored only if one was stored; otherwise the key stays deleted, as it
            // was before the test.
            if (stored != null)
                PlayerPrefs.SetString(key, stored);
        }
    }

    [Fact]
    public void TheHelpDialogsNoAnswerCopiesADeletedTutorialBackBeforeOpeningIt()
    {
        // Main runs the open call's coroutine; its Start is the program's start, not this job.
        Main main = new GameObject("Main").AddComponent<Main>();
        // Disabled so Unity skips its Start, while its GameObject stays active so it can still run
        // the coroutine that the open call starts.
        main.enabled = false;
        DialogController dialogs = new GameObject("DialogController").AddComponent<DialogController>();
        dialogs.smokescreen = new GameObject("Smokescreen");
        HelpDialog help = new GameObject("HelpDialog").AddComponent<HelpDialog>();
        help.transform.parent = dialogs.transform;
        typeof(DialogController).GetProperty("helpDialog").SetValue(dialogs, help);
        // Without the tutorial file, the only way for it to exist afterwards is for the "no"
        // answer to copy it back.
        File.Delete(FileManagerSettings.GetTutorialProjectPath());

        help.OpenProjectCallback(ConfirmationDialog.DialogResult.no);

        // Existence is read before the objects are destroyed, and the assert comes last so that
        // teardown always runs.
        bool copied = File.Exists(FileManagerSettings.GetTutorialProjectPath());
        foreach (GameObject o in new[] { main.gameObject, dialogs.gameObject, dialogs.smokescreen, help.gameObject })
            UnityEngine.Object.DestroyImmediate(o);
        Assert.True(copied);
    }

    // Opening the text input dialog again while it is on top still returns the board to its mode on close.
    [Fact]
    public void ReopeningTheTopDialogStillReturnsTheBoardToItsModeOnClose()
    {
        GameObject view = BoardFileTests.NewScene();
        TeamModel home = OwnDataTests.NewPlayerOfATeam("10", "Matt Smith").m_TeamModel;
        // The same team is used for both sides; only a current board view is needed for the mode
        // change.
        BoardManager.m_CurrentBoardView = new RegularBoardView(home, home);
        DialogController dialogs = new GameObject("DialogController").AddComponent<DialogController>();
        dialogs.smokescreen = new GameObject("Smokescreen");
        TextInputDialog input = new GameObject("TextInputDialog").AddComponent<TextInputDialog>();
        input.dialogText = new GameObject("Text").AddComponent<Text>();
        input.inputField = new GameObject("InputField").AddComponent<InputField>();
        input.inputField.placeholder = new GameObject("Placeholder").AddComponent<Text>();
        typeof(DialogController).GetProperty("textInputDialog").SetValue(dialogs, input);
        // The board is put in MOVE_MODE before any dialog opens, so the mode read after the close
        // shows whether this mode was restored.
        BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);

        // The second open call finds the same dialog already on top, and the single close must
        // still bring back MOVE_MODE.
        dialogs.OpenTextInputDialog("Folder name", "", true, null);
        dialogs.OpenTextInputDialog("Folder name", "", true, null);
        dialogs.CloseTextInputDialog();

        BoardManager.BOARDMANAGER_STATE mode = BoardManager.m_BoardManagerState;
        foreach (GameObject o in new[] { view, dialogs.gameObject, dialogs.smokescreen, input.gameObject, input.dialogText.gameObject, input.inputField.gameObject, input.inputField.placeholder.gameObject })
            UnityEngine.Object.DestroyImmediate(o);
        Assert.Equal(BoardManager.BOARDMANAGER_STATE.MOVE_MODE, mode);
    }

    // Yes to saving a changed project on exit saves its file, then quits.
    [Fact]
    public void AYesToSavingOnExitSavesTheProjectAndQuits()
    {
        GameObject view = BoardFileTests.NewScene(), ui = new GameObject("UIMaster");
        TeamModel home = OwnDataTests.NewPlayerOfATeam("10", "Matt Smith").m_TeamModel;
        TeamModelSort.ResetOrder(home);
        // Two board views are added with the same team on both sides.
        BoardManager.AddBoardView(new RegularBoardView(home, home));
        BoardManager.AddBoardView(new RegularBoardView(home, home));
        // The busy overlay the save shows, Main, which runs the save's coroutine, and the menu the exit question answers to.
        GameObject[] overlay = PanoExportTests.NewBusyOverlay(ui);
        Main main = new GameObject("Main").AddComponent<Main>();
        main.enabled = false;
        GameObject listener = new GameObject("FileDialogListener");
        listener.AddComponent<FileDialogListener>();
        MenuButtons menu = new GameObject("MenuButtons").AddComponent<MenuButtons>();
        QuitListener quit = new GameObject("QuitListener").AddComponent<QuitListener>();
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + FileManagerSettings.SAVE_FILE_EXT);
        // A current file plus a true edited flag makes the exit path ask whether to save, and the
        // answer goes to the temp file.
        BoardManager.m_CurrentBoardFile = path;
        BoardManager.SetEdited(true);

        menu.ExitSaveConfirmation(ConfirmationDialog.DialogResult.yes);
        // The save runs in a coroutine, so the loop steps frames until QuitListener sees the quit,
        // giving up after 5 seconds so a save that never finishes still ends the test.
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!quit.quit && DateTime.Now < end)
            PlayerLoop.Run(1);
        // Cancels the quit request so the test run carries on.
        Application.CancelQuit();

        bool saved = File.Exists(path);
        File.Delete(path);
        foreach (GameObject o in new[] { view, ui, main.gameObject, listener, menu.gameObject, quit.gameObject }.Concat(overlay))
            UnityEngine.Object.DestroyImmediate(o);
        Assert.True(saved);
        // A save that succeeds also clears the edited flag.
        Assert.False(BoardManager.m_CurrentFileEdited);
        Assert.True(quit.quit);
    }
}
