using UnityEngine;
using System.Collections;

#if UNITY_STANDALONE_WIN 
#endif

/// <summary>
/// Class for handling the buttons of the menu.
/// </summary>
public class MenuButtons : MonoBehaviour 
{
	#region Variables Declaration
	[Header("Buttons that open Pop-ups")]
	public DualButton exportButton;
	public DualButton boardButton;
    public RectTransform tpediaButton;

    private ConfirmationDialog.ConfirmationDialogCallback newProjectConfirmationCallback;
    private ConfirmationDialog.ConfirmationDialogCallback openConfirmationCallback;
    private ConfirmationDialog.ConfirmationDialogCallback velroTraConfirmationCallback;
	private PopUpController.PopUpCallback boardButtonCallback;
    private FileManagerSettings.WindowsCallbackDelegate winSaveFileCallback;
    private FileManagerSettings.WindowsCallbackDelegate winOpenFileCallback;
    private FileManagerSettings.WindowsCallbackDelegate winSaveAndOpenCallback;
    #endregion

    #region Public methods
    private void OnEnable()
    {
        SetCallbackMethods();
    }

    /// <summary>
    /// Action to run when the new project button is pressed.
    /// </summary>
    public void NewProjectButtonClicked()
    {
        if (!BoardManager.m_CurrentFileEdited)
        {
            ToolbarController.Instance.CloseToolbars();
            GoogleAnalyticsHelper.LogEvent("NewProject");
            BoardManager.NewBoardFile();
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_NEW_PROJECT_TEXT, newProjectConfirmationCallback);
        }
    }


    /// <summary>
    /// Action to run when the open button is pressed.
    /// </summary>
    public void OpenButtonClicked()
    {
        if (!BoardManager.m_CurrentFileEdited)
        {
            string extension = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
            FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"), extension, FileManagerSettings.SAVE_FILE_FILTER, false, winOpenFileCallback);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_NEW_PROJECT_TEXT, openConfirmationCallback);
        }
    }

    /// <summary>
    /// Action to run when the velrotra button is pressed.
    /// </summary>
    public void VelroTraButtonClicked()
    {
        if (RepositoryManager.Instance.ShallShowDialog(RepositoriesDialogController.MODE.GET))
        {
            DialogController.Instance.OpenRepositoriesDialog(RepositoriesDialogController.MODE.GET);
        }
        else
        {
            DialogController.Instance.OpenVelroTraProjectsDialog(TPediaSettings.GetDefaultTpediaProfile());
        }
    }

    /// <summary>
    /// Action to run when the save button is pressed
    /// </summary>
    public void SaveButtonClicked()
    {
        if (BoardManager.m_BoardViewList.Count > 2 || BoardManager.m_AnimationBoardViewList.Count > 2)
        {
            LicenseManager.FEATURE_LOCKED_RESULT result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.SAVE_AT_ALL);
            if (result != LicenseManager.FEATURE_LOCKED_RESULT.Unlocked)
            {
                Demo.ShowFeatureLockedMessage(result, null);
                return;
            }
        }

        if (BoardManager.m_CurrentBoardFile!=null && !BoardManager.m_CurrentBoardFile.Replace("\\", "/").Contains(FileManagerSettings.GetVelroTraFolder()) && !BoardManager.m_CurrentBoardFile.Replace("\\", "/").Contains(FileManagerSettings.GetRepositoriesFolder()))
        {
            BoardManager.SaveBoardFile(null);
        }
        else
        {
            SaveAsButtonClicked();
        }
    }

    /// <summary>
    /// Action to run when the save as button is pressed
    /// </summary>
    public void SaveAsButtonClicked()
    {
        if (BoardManager.m_BoardViewList.Count > 2 || BoardManager.m_AnimationBoardViewList.Count > 2)
        {
            LicenseManager.FEATURE_LOCKED_RESULT result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.SAVE_AT_ALL);
            if (result != LicenseManager.FEATURE_LOCKED_RESULT.Unlocked)
            {
                Demo.ShowFeatureLockedMessage(result, null);
                return;
            }
        }

        string defaultExtension = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
        FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"), defaultExtension, FileManagerSettings.SAVE_FILE_FILTER, true, winSaveFileCallback);
    }

    /// <summary>
    /// Opens the settings dialog
    /// </summary>
    public void SettingsButtonClicked()
    {
        DialogController.Instance.OpenSettingsDialog();
    }
    /// <summary>
    /// Open the help dialog
    /// </summary>
    public void HelpButtonClicked()
    {
        DialogController.Instance.OpenHelpDialog();
    }

    /// <summary>
    /// Opens the export dialog
    /// </summary>
    public void ExportButtonClicked()
    {
        DialogController.Instance.OpenExportDialog();
        exportButton.DeactivateButton(false);
    }

    /// <summary>
    /// Opens the boards popup
    /// </summary>
    public void BoardsButtonClicked()
    {
        PopUpController.Instance.OpenBoardsPopUp(boardButtonCallback);
    }

    /// <summary>
    /// Opens the field dialog
    /// </summary>
    public void FieldButtonClicked()
    {
        DialogController.Instance.OpenFieldDialog();
    }

    /// <summary>
    /// Open the 3DView
    /// </summary>
    public void View3DButtonClicked()
    {
        UIMaster.Instance.mainButtons.Open3D();
    }

    /// <summary>
    /// Action to run when the analysis button is clicked / called.
    /// </summary>
    public void VideoAnalysisButtonClicked()
    {
        if (string.IsNullOrEmpty(BoardManager.m_CurrentBoardFile))
        {
            if (TPSettingsDialog.ShowConfirmationDialog(DravatiaText.Confirmation.SAVE_BEFORE_VIDEO_TEXT, "", (int)ConfirmationDialog.DialogType.cancel))
            {
                StartCoroutine(SaveAndRunVideoAnalysisCallback());
            }
        }
        else
        {
            VideoAnalysisCallback();
        }
    }
    #endregion

    #region Confirmation Callbacks
    public void SetCallbackMethods()
    {
        newProjectConfirmationCallback = new ConfirmationDialog.ConfirmationDialogCallback(NewProjectCallback);
        openConfirmationCallback = new ConfirmationDialog.ConfirmationDialogCallback(OpenProjectCallback);
        velroTraConfirmationCallback = new ConfirmationDialog.ConfirmationDialogCallback(OpenVelroTraCallback);
        boardButtonCallback = new PopUpController.PopUpCallback(BoardButtonCallback);
        winOpenFileCallback = new FileManagerSettings.WindowsCallbackDelegate(FindObjectOfType<FileDialogListener>().OpenBoardFile);
        winSaveFileCallback = new FileManagerSettings.WindowsCallbackDelegate(FindObjectOfType<FileDialogListener>().SaveBoardFile);
        winSaveAndOpenCallback = new FileManagerSettings.WindowsCallbackDelegate(FindObjectOfType<FileDialogListener>().WinSaveAndOpenBoardFile);
    }

    public void NewProjectCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            SaveAsButtonClicked();
        }
        else if (dialogResult == ConfirmationDialog.DialogResult.no)
        {
            ToolbarController.Instance.CloseToolbars();
            GoogleAnalyticsHelper.LogEvent("NewProject");
            BoardManager.NewBoardFile();
        }
    }

    public void OpenProjectCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            if(BoardManager.m_CurrentBoardFile != null && !BoardManager.m_CurrentBoardFile.Replace("\\", "/").Contains(FileManagerSettings.GetVelroTraFolder()) && !BoardManager.m_CurrentBoardFile.Replace("\\", "/").Contains(FileManagerSettings.GetRepositoriesFolder()))
            {
                BoardManager.SaveBoardFile(SaveResultForModifiedFileAndShowOpen);
            }
            else
            {
                string extension = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
                string initialPath = FileManagerSettings.GetApplicationProjectsPath();
                initialPath = initialPath.Replace("/", "\\");
                FileManagerSettings.ShowSaveDialogInterface(initialPath, extension, FileManagerSettings.SAVE_FILE_FILTER, false, winSaveAndOpenCallback);
            }
        }
        else if (dialogResult == ConfirmationDialog.DialogResult.no)
        {
            string extension = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
            string initialPath = FileManagerSettings.GetApplicationProjectsPath();
            initialPath = initialPath.Replace("/", "\\");
            FileManagerSettings.ShowSaveDialogInterface(initialPath, extension, FileManagerSettings.SAVE_FILE_FILTER, false, winOpenFileCallback);
        }
    }

    public void SaveResultForModifiedFileAndShowOpen(bool success)
    {
        if (success)
        {
            string extension = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
            string initialPath = FileManagerSettings.GetApplicationProjectsPath();
            initialPath = initialPath.Replace("/", "\\");
            FileManagerSettings.ShowSaveDialogInterface(initialPath, extension, FileManagerSettings.SAVE_FILE_FILTER, false, winOpenFileCallback);
        }
    }

    public void OpenVelroTraCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            SaveAsButtonClicked();
        }
        else if (dialogResult == ConfirmationDialog.DialogResult.no)
        {
            DialogController.Instance.OpenRepositoriesDialog(RepositoriesDialogController.MODE.GET);
        }
    }
    #endregion

    #region Method SubscribedByListeners
    public void BoardButtonCallback()
    {
        boardButton.DeactivateButton(false);
    }

    public void ExportButtonCallback()
    {
        exportButton.DeactivateButton(false);
    }

    /// <summary>
    /// If the player presses "yes" then the project is saved and the app exits
    /// If the player presses "no" then the app exits without saving the project
    /// Any other options result in the app continuing to actively run
    /// </summary>
    /// <param name="result">The result.</param>
    public void ExitSaveConfirmation(ConfirmationDialog.DialogResult result)
    {
        UserSettings.SaveSettingsToFile();

        if (result == ConfirmationDialog.DialogResult.yes)
        {
            SaveButtonClicked();
            // The save ends a frame later, before this quit; Main.OnApplicationQuit asks again if it failed.
            Main.Instance.StartCoroutine(Main.Instance.ForceQuit());
        }
        if (result == ConfirmationDialog.DialogResult.no)
        {
            Quit();
        }
    }


    /// <summary>
    /// If the user presses "yes" then the close the app without saving
    /// The Application Quit should never be called with any other result value. 
    /// </summary>
    /// <param name="result">The result.</param>
    public void ExitNoSaveConfirmation(ConfirmationDialog.DialogResult result)
    {
        if (result == ConfirmationDialog.DialogResult.yes)
        {
            UserSettings.SaveSettingsToFile();
            Application.Quit();
        }
    }

    /// <summary>
    /// Saves the and run video analysis.
    /// </summary>
    /// <returns>The and run video analysis.</returns>
    private IEnumerator SaveAndRunVideoAnalysisCallback()
    {
        SaveAsButtonClicked();

        yield return new WaitForSeconds(0.7f);

        VideoAnalysisCallback();
    }


    /// <summary>
    /// Video analysis callback.
    /// </summary>
    public void VideoAnalysisCallback()
    {
        VideoAnalysis.RunVideoAnalysis();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Quit this instance.
    /// </summary>
    private void Quit()
    {
        Main.mayQuit = true;
        Application.Quit();
    }
    #endregion
}
