/*
 * Handles the help dialog's buttons: each either opens a help page chosen by the current language
 * name or opens the bundled tutorial project. Every button then closes the dialog through
 * EndDialog, which also restores 3D navigation outside the 2D view. Opening the tutorial over
 * unsaved edits goes through a confirmation whose answer either saves first or discards the edits
 * and opens.
 */
using System;
using System.IO;
using UnityEngine;

public class HelpDialog : DefaultDialogController
{
    /// <summary>
    /// Language-specific destinations opened by the video and contact buttons.
    /// </summary>
    private const string HELP_URL_PT = "https://www.youtube.com/playlist?list=EXAMPLE_PLAYLIST_PT";
	private const string HELP_URL_EN = "https://www.youtube.com/playlist?list=EXAMPLE_PLAYLIST_EN";
	private const string CONTACT_URL_PT = "https://www.boardvendor.example/contact.php?lang=pt-br";
	private const string CONTACT_URL_EN = "https://www.boardvendor.example/contact.php?lang=en-us";
	private const string CONTACT_URL_ES = "https://www.boardvendor.example/contact.php?lang=es";

	#region Start / End Dialog
	public void Initialize()
	{

	}

	public void StartDialog()
	{

	}

	public void EndDialog()
	{
		DialogController.Instance.CloseHelpDialog();
		// 3D navigation is turned back on only outside the 2D view.
		if (!MainButtons.is2DView)
		{
			Board3DManager.Set3dNavigationEnabled(true);
		}
	}
	#endregion

	public override void OkButtonClicked()
	{
		EndDialog();
	}

	public void VideosButtonClicked()
    {
		// The language is matched by substring of its name, so any name containing "Portugu" picks
		// the Portuguese page and every other name gets English.
		if (DravatiaManager.GetCurrentLanguage().Contains("Portugu"))
		{
			UIUtils.ShowWebPage(HELP_URL_PT);
		}
		else
		{
			UIUtils.ShowWebPage(HELP_URL_EN);
		}
		EndDialog();
	}

	public void ContactButtonClicked()
	{
		// Contact adds a Spanish case; the checks run in order, so Portuguese wins if a name
		// matched both.
		if (DravatiaManager.GetCurrentLanguage().Contains("Portugu"))
		{
			UIUtils.ShowWebPage(CONTACT_URL_PT);
		}
		else if (DravatiaManager.GetCurrentLanguage().Contains("Espa"))
		{
			UIUtils.ShowWebPage(CONTACT_URL_ES);
		}
		else
		{
			UIUtils.ShowWebPage(CONTACT_URL_EN);
		}
		EndDialog();
	}

	public void TutorialButtonClicked()
	{
		// An unedited board switches straight to the tutorial; otherwise the user is asked first
		// and OpenProjectCallback acts on the answer.
		if(!BoardManager.m_CurrentFileEdited){
			BoardManager.OpenBoardFile(FileManagerSettings.GetTutorialProjectPath());
			EndDialog();
		}else{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_NEW_PROJECT_TEXT, OpenProjectCallback);
		}
	}

	public void OpenProjectCallback(ConfirmationDialog.DialogResult dialogResult)
	{
		// Results other than yes and no leave the dialog open with nothing changed.
		if(dialogResult == ConfirmationDialog.DialogResult.yes)
		{
			// Separators are normalised to "/" before matching, so a board with no file, or one
			// inside either of these folders, goes through a save-as dialog instead of an in-place
			// save.
			if(BoardManager.m_CurrentBoardFile == null ||
				BoardManager.m_CurrentBoardFile.Replace("\\", "/").Contains(FileManagerSettings.GetVelroTraFolder()) ||
				BoardManager.m_CurrentBoardFile.Replace("\\", "/").Contains(FileManagerSettings.GetRepositoriesFolder()))
			{
				// Drops the extension constant's first character before passing it to the dialog.
				string fileExt = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
				FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"), fileExt,
					FileManagerSettings.SAVE_FILE_FILTER, true, FindObjectOfType<FileDialogListener>().SaveBoardFile);
			}
			else
			{
				// In-place save; the tutorial opens from ModifiedSavedCallbackShowOpen only when
				// the save reports success.
				BoardManager.SaveBoardFile(ModifiedSavedCallbackShowOpen);
			}
		}
		else if (dialogResult == ConfirmationDialog.DialogResult.no)
		{
			string tutorialProjectPath = FileManagerSettings.GetTutorialProjectPath();
			// A missing tutorial file starts the samples-folder coroutine before the open call.
			if (!File.Exists(tutorialProjectPath))
			{
				StartCoroutine(FileManagerSettings.CreateSamplesFolder());
			}
			BoardManager.OpenBoardFile(FileManagerSettings.GetTutorialProjectPath());
			EndDialog();
		}
	}

	/// <summary>
	/// The dialog closes either way; only success also opens the tutorial.
	/// </summary>
	public void ModifiedSavedCallbackShowOpen(bool success)
	{
		if (success)
		{
			BoardManager.OpenBoardFile(FileManagerSettings.GetTutorialProjectPath());
			EndDialog();
		}
		else
		{
			EndDialog();
		}
	}
}
