/*
 * Drives a dialog that lists the teams held by StoredTeamsManager and lets the user pick one, star
 * it as the home or opponent favourite, delete it, load it into the board's home or away team,
 * save the current team under a name, and import or export team files. StartDialog must be called
 * first: it records the callback and team models, then builds the list at once, after a load
 * already running elsewhere, or after loading the file itself. The selection, both favourites and
 * the overwrite target are kept as indices into teamsList, whose order matches
 * StoredTeamsManager.TeamList after each BuildTeamsScroll. Slow steps run as coroutines on
 * Main.Instance, showing the activity overlay and yielding a frame before the work. Favourite
 * changes stay local until EndDialog writes them to the store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadTeamsDialogController : DefaultDialogController
{
	/// <summary>
	/// Receives true after a stored team has been applied to the board, and false when the user
	/// backs out.
	/// </summary>
	public delegate void LoadedTeamCallback(bool success);

	/// <summary>
	/// Index into teamsList of the highlighted item, or -1 when none; each handler that acts on one
	/// team checks this first.
	/// </summary>
	private int selectedTeamIndex = -1;
	/// <summary>
	/// Index of the item starred as home default in this session, -1 for none; EndDialog compares
	/// it with StoredTeamsManager.DefaultTeamModelIndex to decide whether anything must be saved.
	/// </summary>
	private int currentStarTeam = -1;
	/// <summary>
	/// Opponent counterpart of currentStarTeam, compared with DefaultOppTeamModelIndex on close.
	/// </summary>
	private int currentOppStarTeam = -1;
	/// <summary>
	/// Scroll items in build order, so an item's position here equals its indexInList and its
	/// position in StoredTeamsManager.TeamList until the next rebuild.
	/// </summary>
	private ArrayList teamsList = new ArrayList();
	/// <summary>
	/// Index into StoredTeamsManager.TeamList of the stored team whose name matched the typed one;
	/// SaveTeamCoroutine reads it when overwriting.
	/// </summary>
	private int teamToOverwrite = -1;
	/// <summary>
	/// True while currentTeamModel holds a team imported from CSV, so the chosen name is also
	/// written to its m_TeamName before saving.
	/// </summary>
	private bool teamFromCSV;

	public LoadedTeamCallback loadedTeamCallback;
	public ScrollRect teamsScroll;
	public Transform teamsGrid;
	public LoadTeamScrollItem teamScrollItemPrefab;
	public GameObject importButton;
	private bool isHomeTeam;
	/// <summary>
	/// The model that Save stores; a CSV import replaces it temporarily, and originalTeamModel is
	/// used to put it back after saving or cancelling.
	/// </summary>
	public TeamModel currentTeamModel;
	public TeamModel originalTeamModel;

	/// <summary>
	/// Kept as a field so the same delegate is handed to each delete confirmation dialog.
	/// </summary>
	private ConfirmationDialog.ConfirmationDialogCallback deleteTeamConfirmationCallback;

	public void Initialize()
	{
		importButton.SetActive(true);
		ClearTeamsScroll();
	}

	public void StartDialog(bool isHome, LoadedTeamCallback callback, TeamModel teamModel)
	{
		loadedTeamCallback = callback;
		deleteTeamConfirmationCallback = DeleteTeamConfirmationCallback;
		isHomeTeam = isHome;
		currentTeamModel = teamModel;
		originalTeamModel = teamModel;
		// A value of 1 scrolls the list to the top each time the dialog opens.
		teamsScroll.verticalNormalizedPosition = 1f;
		if (StoredTeamsManager.defaultFileLoaded)
		{
			BuildTeamsScroll();
		}
		else if(StoredTeamsManager.isLoading)
		{
			// This waits for the load started elsewhere and then builds the list.
			Main.Instance.StartCoroutine(WaitUntilTeamsLoaded());
		}
		else
		{
			Main.Instance.StartCoroutine(LoadTeamsFileAndBuildScroll());
		}
	}

	/// <summary>
	/// Yields one frame so the overlay is drawn before LoadFile blocks; the list is built only if
	/// LoadFile returns true, but the overlay is hidden in both cases.
	/// </summary>
	IEnumerator LoadTeamsFileAndBuildScroll()
	{
		BoardManager.ShowActivity(true, DravatiaText.Activities.LOADING);
		yield return 0;
		if(StoredTeamsManager.LoadFile())
		{
			BuildTeamsScroll();
		}
		BoardManager.ShowActivity(false);
		yield return 0;
	}

	/// <summary>
	/// Polls every 0.1 seconds, then builds only if the finished load set defaultFileLoaded;
	/// otherwise the list stays empty.
	/// </summary>
	IEnumerator WaitUntilTeamsLoaded()
	{
		BoardManager.ShowActivity(true, DravatiaText.Activities.WAIT.DravatiaAppend("..."));
		yield return 0;

		while (StoredTeamsManager.isLoading)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if (StoredTeamsManager.defaultFileLoaded)
		{
			BuildTeamsScroll();
		}

		BoardManager.ShowActivity(false);
		yield return 0;
	}

	/// <summary>
	/// Creates one item per stored team, giving each its list position as indexInList, and restores
	/// the stars from the store's default indices; for example, with DefaultTeamModelIndex 2, item
	/// 2 is starred and currentStarTeam becomes 2.
	/// </summary>
	private void BuildTeamsScroll()
	{
		ClearTeamsScroll();
		for (int i = 0; i < StoredTeamsManager.TeamList.Count; i++)
		{
			var teamScrollItem = Instantiate(teamScrollItemPrefab);
			teamScrollItem.Initialize();
			teamScrollItem.SetScrollParent(teamsScroll.gameObject);
			teamScrollItem.SetTeamModel(StoredTeamsManager.TeamList[i]);
			teamScrollItem.indexInList = i;
			// Passing false keeps the prefab's local layout instead of its world position under
			// the grid.
			teamScrollItem.transform.SetParent(teamsGrid, false);
			teamsList.Add(teamScrollItem);
			if(StoredTeamsManager.DefaultTeamModelIndex == i)
			{
				teamScrollItem.SetFavorite(true);
				currentStarTeam = i;
			}
			else
			{
				teamScrollItem.SetFavorite(false);
			}
			if (StoredTeamsManager.DefaultOppTeamModelIndex == i)
			{
				teamScrollItem.SetOppFavorite(true);
				currentOppStarTeam = i;
			}
			else
			{
				teamScrollItem.SetOppFavorite(false);
			}
		}
		// Cleared because items were recreated and indices may now point at different teams.
		selectedTeamIndex = -1;
	}

	void ClearTeamsScroll()
	{
		// Destroy takes effect at the end of the frame, so the children are still counted during
		// the loop; teamsList is emptied immediately afterwards.
		for (int i = teamsGrid.childCount - 1; i >= 0; i--)
		{
			Destroy(teamsGrid.GetChild(i).gameObject);
		}
		teamsList.Clear();
	}

	/// <summary>
	/// Items report their indexInList; the previously selected item is deactivated so only one
	/// appears selected, and picking the same index again returns early.
	/// </summary>
	public void TeamSelected(int selectedIndex)
	{
		if (selectedTeamIndex == selectedIndex) return;
		if (selectedTeamIndex != -1)
		{
			((LoadTeamScrollItem)teamsList[selectedTeamIndex]).DeactivateItem();
		}
		selectedTeamIndex = selectedIndex;
	}

	/// <summary>
	/// Toggles or moves the home star: with the star on 1 and item 3 selected, a click unstars 1
	/// and sets currentStarTeam to 3; a second click with 3 selected sets it to -1.
	/// </summary>
	public void FavoriteButtonClicked()
	{
		if (selectedTeamIndex == -1) return;
		if (currentStarTeam == selectedTeamIndex)
		{
			((LoadTeamScrollItem)teamsList[currentStarTeam]).SetFavorite(false);
			currentStarTeam = -1;

			return;
		}

		// Desfazer antigo
		if (currentStarTeam != -1)
		{
			((LoadTeamScrollItem)teamsList[currentStarTeam]).SetFavorite(false);
		}
		currentStarTeam = selectedTeamIndex;
		((LoadTeamScrollItem)teamsList[currentStarTeam]).SetFavorite(true);
    }

	/// <summary>
	/// Works like FavoriteButtonClicked on a separate index, so one team can hold both stars.
	/// </summary>
	public void FavoriteOppButtonClicked()
	{
		if (selectedTeamIndex == -1) return;
		if (currentOppStarTeam == selectedTeamIndex)
		{
			((LoadTeamScrollItem)teamsList[currentOppStarTeam]).SetOppFavorite(false);
			currentOppStarTeam = -1;

			return;
		}

		// Desfazer antigo
		if (currentOppStarTeam != -1)
		{
			((LoadTeamScrollItem)teamsList[currentOppStarTeam]).SetOppFavorite(false);
		}
		currentOppStarTeam = selectedTeamIndex;
		((LoadTeamScrollItem)teamsList[currentOppStarTeam]).SetOppFavorite(true);
	}

	/// <summary>
	/// Deletion itself happens only through DeleteTeamConfirmationCallback after the user agrees.
	/// </summary>
	public void DeleteButtonClicked()
	{
		if(selectedTeamIndex != -1)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.DELETE_SELECTED_ITEM_TEXT, deleteTeamConfirmationCallback);
		}
		else
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.NO_ITEM_SELECTED_TEXT, null);
		}
	}

	/// <summary>
	/// Any result other than Ok leaves the list and store untouched.
	/// </summary>
	public void DeleteTeamConfirmationCallback(ConfirmationDialog.DialogResult dialogResult)
	{
		if(dialogResult == ConfirmationDialog.DialogResult.Ok)
		{
			Main.Instance.StartCoroutine(DeleteTeamCoroutine());
		}
	}

	/// <summary>
	/// The favourite indices are adjusted before selectedTeamIndex is reset, since they are
	/// compared against it; for example, deleting index 2 with the home star on 4 leaves
	/// currentStarTeam at 3, that team's new position.
	/// </summary>
	IEnumerator DeleteTeamCoroutine()
	{
		BoardManager.ShowActivity(true);
		yield return 0;

		try {
			// Both favourite indices are cleared when they point to the deleted team, and those
			// above it move down by one.
			if (selectedTeamIndex == currentStarTeam)
			{
				currentStarTeam = -1;
			}
			if (selectedTeamIndex == currentOppStarTeam)
			{
				currentOppStarTeam = -1;
			}
			if (currentStarTeam > selectedTeamIndex) currentStarTeam--;
			if (currentOppStarTeam > selectedTeamIndex) currentOppStarTeam--;

			// The store entry is found by the item's own teamModel reference rather than by index.
			StoredTeamsManager.RemoveTeamModel(((LoadTeamScrollItem)teamsList[selectedTeamIndex]).teamModel);

			Destroy(((LoadTeamScrollItem)teamsList[selectedTeamIndex]).gameObject);
			teamsList.RemoveAt(selectedTeamIndex);
			selectedTeamIndex = -1;

			// Saved before the rebuild so the rebuilt list reflects the persisted store.
			StoredTeamsManager.SaveFile();
			// The full rebuild re-indexes the items after the removal. Favourites at higher
			// indices were shifted above.
			BuildTeamsScroll();
		} catch (Exception) {
		}

		yield return 0;
		BoardManager.ShowActivity(false);
	}

	/// <summary>
	/// Closing through EndDialog means favourite changes are still persisted even when backing out.
	/// </summary>
	public void BackButtonClicked()
	{
		loadedTeamCallback(false);
		EndDialog();
	}

	public void LoadButtonClicked()
	{
		if(selectedTeamIndex != -1)
		{
			Main.Instance.StartCoroutine(LoadCoroutine());
		}
		else
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.NO_ITEM_SELECTED_TEXT, null);
		}
	}

	/// <summary>
	/// Copies the selected stored team into board team 1 for home or team 2 for away, regenerates
	/// thumbnails for the current board view, and reports success before closing.
	/// </summary>
	IEnumerator LoadCoroutine()
	{
		BoardManager.ShowActivity(true);
		yield return 0;

		StoredTeamsManager.ApplyTeamModelToCurrentTeamModel(isHomeTeam ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model, ((LoadTeamScrollItem)teamsList[selectedTeamIndex]).teamModel, isHomeTeam);
		BoardManager.GenerateAllThumbnailsAndSelectBoard(BoardManager.m_CurrentBoardView);
		loadedTeamCallback(true);
		EndDialog();

		yield return 0;
		BoardManager.ShowActivity(false);
	}

	/// <summary>
	/// When storing teams is licence-locked, saving is refused once the store holds more than two
	/// teams; with exactly two it proceeds and can reach three. The suggested name is the selected
	/// team's stored name, falling back to its team name, or the current team's if nothing is
	/// selected.
	/// </summary>
	public void SaveButtonClicked()
	{
		LicenseManager.FEATURE_LOCKED_RESULT checkResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.STORE_TEAMS);
		if (StoredTeamsManager.TeamList.Count > 2 && checkResult != LicenseManager.FEATURE_LOCKED_RESULT.NONE)
		{
			Demo.ShowFeatureLockedMessage(checkResult);
			return;
		}

		teamToOverwrite = -1;
		string teamName = "";
		if (selectedTeamIndex != -1)
		{
			teamName = string.IsNullOrEmpty(StoredTeamsManager.TeamList[selectedTeamIndex].m_TeamStoredName) ? StoredTeamsManager.TeamList[selectedTeamIndex].m_TeamName : StoredTeamsManager.TeamList[selectedTeamIndex].m_TeamStoredName;
		}
		else
		{
			teamName = string.IsNullOrEmpty(currentTeamModel.m_TeamStoredName) ? currentTeamModel.m_TeamName : currentTeamModel.m_TeamStoredName;
		}

		// A normal save does not copy the chosen name into m_TeamName.
		teamFromCSV = false;
		DialogController.Instance.OpenTextInputDialog(DravatiaText.TEAM_NAME_LABEL.DravatiaAppend(": "), teamName, false, InputTeamNameCallback, ValidateTeamName);
	}

	/// <summary>
	/// Only empty names are rejected; clashes with existing names are handled by
	/// InputTeamNameCallback.
	/// </summary>
	public bool ValidateTeamName(string teamName)
	{
		return !string.IsNullOrEmpty(teamName);
	}

	/// <summary>
	/// Compares the typed name, ignoring case, with each stored team's stored name or team name
	/// when that is empty; for example, "Eagles" matches "EAGLES" at index 1, sets teamToOverwrite
	/// to 1 and asks to overwrite, stopping at that first match.
	/// </summary>
	public void InputTeamNameCallback(TextInputDialog.DialogResult result, string teamName)
	{
		if(result == TextInputDialog.DialogResult.Ok)
		{
			teamToOverwrite = -1;
			for (int i = 0; i < StoredTeamsManager.TeamList.Count; i++)
			{
				string existingTeamName = string.IsNullOrEmpty(StoredTeamsManager.TeamList[i].m_TeamStoredName) ? StoredTeamsManager.TeamList[i].m_TeamName : StoredTeamsManager.TeamList[i].m_TeamStoredName;
				if (teamName.Equals(existingTeamName, StringComparison.OrdinalIgnoreCase))
				{
					teamToOverwrite = i;
					// Held in a field because the confirmation callback receives only the dialog
					// result.
					overwriteTeamName = teamName;
					DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.OVERWRITE_TEAM_TEXT, OverwriteTeamCallback);
					break;
				}
			}

			// Team name is not being used
			if (teamToOverwrite == -1)
			{
				if (teamFromCSV)
				{
					currentTeamModel.m_TeamName = teamName;
				}
				Main.Instance.StartCoroutine(SaveTeamCoroutine(false, teamName));
			}
		}
		else
		{
			// Cancelling the name dialog undoes a pending CSV import by restoring the original
			// model.
			currentTeamModel = originalTeamModel;
		}
	}

	string overwriteTeamName;
	/// <summary>
	/// Ok saves over teamToOverwrite; any other answer reopens name input with the same suggested
	/// name as SaveButtonClicked so another name can be chosen.
	/// </summary>
	public void OverwriteTeamCallback(ConfirmationDialog.DialogResult result)
	{
		if (result == ConfirmationDialog.DialogResult.Ok)
		{
			if (teamFromCSV)
			{
				currentTeamModel.m_TeamName = overwriteTeamName;
			}
			Main.Instance.StartCoroutine(SaveTeamCoroutine(true, overwriteTeamName));
		}
		else
		{
			teamToOverwrite = -1;
			string teamName = "";
			if (selectedTeamIndex != -1)
			{
				teamName = string.IsNullOrEmpty(StoredTeamsManager.TeamList[selectedTeamIndex].m_TeamStoredName) ? StoredTeamsManager.TeamList[selectedTeamIndex].m_TeamName : StoredTeamsManager.TeamList[selectedTeamIndex].m_TeamStoredName;
			}
			else
			{
				teamName = string.IsNullOrEmpty(currentTeamModel.m_TeamStoredName) ? currentTeamModel.m_TeamName : currentTeamModel.m_TeamStoredName;
			}
			DialogController.Instance.OpenTextInputDialog(DravatiaText.TEAM_NAME_LABEL.DravatiaAppend(": "), teamName, false, InputTeamNameCallback, ValidateTeamName);
		}
	}

	/// <summary>
	/// teamToOverwrite is read before sorting, because sorting reorders TeamList; the rebuild
	/// afterwards gives items their new indices and clears the selection.
	/// </summary>
	IEnumerator SaveTeamCoroutine(bool isOverwrite, string teamName = null)
	{
		BoardManager.ShowActivity(true);
		yield return 0;

		if(isOverwrite)
		{
			if(teamName != null)
			{
				currentTeamModel.m_TeamStoredName = teamName;
			}
			StoredTeamsManager.CopyNewTeamModelAndOverwriteOld(currentTeamModel, StoredTeamsManager.TeamList[teamToOverwrite]);
		}
		else
		{
			StoredTeamsManager.AddCopyOfTeamModel(currentTeamModel, teamName);	
		}

		StoredTeamsManager.SortTeamsAlphabetically();

		StoredTeamsManager.SaveFile();

		GoogleAnalyticsHelper.LogEvent("TeamStored");

		DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.STORE_TEAM_SUCCESS_TEXT, null);
		BuildTeamsScroll();
		
		yield return 0;
		BoardManager.ShowActivity(false);

		// Restores the dialog's own model after a CSV-imported team has been stored.
		currentTeamModel = originalTeamModel;
	}

	/// <summary>
	/// Writes to the store only when a star differs from the stored default; with home default 0,
	/// currentStarTeam 0 and both opponent values -1, the dialog closes without saving.
	/// </summary>
	private void EndDialog()
	{
		if (currentStarTeam != StoredTeamsManager.DefaultTeamModelIndex || currentOppStarTeam != StoredTeamsManager.DefaultOppTeamModelIndex)
		{
			Main.Instance.StartCoroutine(EndDialogCoroutine());
		}
		else
		{
			ClearTeamsScroll();
			teamsList.Clear();
			DialogController.Instance.CloseLoadTeamsDialog();
		}
	}

	/// <summary>
	/// -1 becomes a null default; the team models are read from teamsList before ClearTeamsScroll
	/// empties it, so this order must be kept.
	/// </summary>
	IEnumerator EndDialogCoroutine()
	{
		BoardManager.ShowActivity(true);
		yield return 0;

		if (currentStarTeam == -1)
		{
			StoredTeamsManager.SetDefaultTeam(null);
		}
		else
		{
			StoredTeamsManager.SetDefaultTeam(((LoadTeamScrollItem)teamsList[currentStarTeam]).teamModel);
		}
		
		if (currentOppStarTeam == -1)
		{
			StoredTeamsManager.SetOppDefaultTeam(null);
		}
		else
		{
			StoredTeamsManager.SetOppDefaultTeam(((LoadTeamScrollItem)teamsList[currentOppStarTeam]).teamModel);
		}
		StoredTeamsManager.SaveFile();

		ClearTeamsScroll();
		teamsList.Clear();

		yield return 0;
		BoardManager.ShowActivity(false);
		DialogController.Instance.CloseLoadTeamsDialog();
	}

	/// <summary>
	/// The dialog's Ok and Cancel map to Load and Back.
	/// </summary>
	public override void OkButtonClicked()
	{
		LoadButtonClicked();
	}

	public override void CancelButtonClicked()
	{
		BackButtonClicked();
	}

	/// <summary>
	/// Chooses between exporting the whole store and only the selected team; ExportCoroutine reads
	/// it after the file dialog returns, so each export button sets it before opening the dialog.
	/// </summary>
	bool single = false;
	/// <summary>
	/// Slashes in the start path are turned into backslashes, and the chosen path is handed to
	/// FileDialogListener's ExportTeamsStandalone.
	/// </summary>
	public void ExportButtonClicked()
	{
		single = false;

		FileManagerSettings.WindowsCallbackDelegate saveCallback = FindObjectOfType<FileDialogListener>().ExportTeamsStandalone;
		string initialPath = FileManagerSettings.GetApplicationExportPath().Replace("/", "\\");
		string filterName = DravatiaText.TEAMS_LABEL + " | *" + StoredTeamsManager.m_FileExportExt;
		FileManagerSettings.ShowSaveDialogInterface(initialPath, StoredTeamsManager.m_FileExportExtNoDot, filterName, true, saveCallback);
	}

	/// <summary>
	/// Needs a selection, and its filter offers a CSV variant that ExportCoroutine detects by
	/// extension.
	/// </summary>
	public void ExportSingleButtonClicked()
	{
		if(selectedTeamIndex < 0)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.NO_ITEM_SELECTED_TEXT, null);
			return;
		}

		single = true;

		FileManagerSettings.WindowsCallbackDelegate saveCallback = FindObjectOfType<FileDialogListener>().ExportTeamsStandalone;
		string initialPath = FileManagerSettings.GetApplicationExportPath().Replace("/", "\\");
		string filterName = DravatiaText.TEAMS_LABEL + StoredTeamsManager.m_WinFileExportExtWithCSV;
		FileManagerSettings.ShowSaveDialogInterface(initialPath, StoredTeamsManager.m_FileExportExtNoDot, filterName, true, saveCallback);
	}

	/// <summary>
	/// A null or empty path does nothing.
	/// </summary>
	public void StandaloneExportTeamCallback(string path)
	{
		if(string.IsNullOrEmpty(path))
		{
			return;
		}
		Main.Instance.StartCoroutine(ExportCoroutine(path));
	}

	/// <summary>
	/// For a single team, a path ending in "csv" in any case is written as CSV and anything else in
	/// the team file format; otherwise the whole store goes to SaveFile(path).
	/// </summary>
	IEnumerator ExportCoroutine(string path)
	{
		BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
		yield return 0;

		GoogleAnalyticsHelper.LogEvent("ExportStoredTeams");
		if (single)
		{
			if (path.EndsWith("csv", StringComparison.OrdinalIgnoreCase))
			{
				StoredTeamsManager.SaveFileTeamCSV(path, ((LoadTeamScrollItem)teamsList[selectedTeamIndex]).teamModel);
			}
			else
			{
				StoredTeamsManager.SaveFileTeam(path, ((LoadTeamScrollItem)teamsList[selectedTeamIndex]).teamModel);
			}
		}
		else
		{
			StoredTeamsManager.SaveFile(path);
		}
		
		BoardManager.ShowActivity(false);
		yield return 0;
	}

	/// <summary>
	/// Uses ShowSaveDialogInterface with its boolean set to false, unlike the export buttons, and
	/// hands the path to ImportTeamsStandalone.
	/// </summary>
	public void ImportButtonClicked()
	{
		FileManagerSettings.WindowsCallbackDelegate importCallback = FindObjectOfType<FileDialogListener>().ImportTeamsStandalone;
		string initialPath = FileManagerSettings.GetApplicationExportPath().Replace("/", "\\");
		string filterName = DravatiaText.TEAMS_LABEL + StoredTeamsManager.m_WinFileImportExtWithCSV;
		FileManagerSettings.ShowSaveDialogInterface(initialPath, StoredTeamsManager.m_FileExportExtNoDot, filterName, false, importCallback);
	}
	
	public void StandaloneImportTeamCallback(string path)
	{
		if(string.IsNullOrEmpty(path))
		{
			return;
		}
		Main.Instance.StartCoroutine(ImportCoroutine(path));
	}

	/// <summary>
	/// A CSV file yields one team that is not added directly: it becomes currentTeamModel, the name
	/// prompt opens, and saving continues through InputTeamNameCallback, with yield break skipping
	/// the rebuild and result message. Other files go through LoadFile(path, true), after which the
	/// list is rebuilt and success or failure is reported.
	/// </summary>
	IEnumerator ImportCoroutine(string path)
	{
		BoardManager.ShowActivity(true, DravatiaText.Activities.IMPORTING_TEAMS.DravatiaAppend("..."));
		yield return 0;

		bool success = true;
		GoogleAnalyticsHelper.LogEvent("ImportStoredTeams");
		if (path.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
		{
			TeamModel importedTeam = StoredTeamsManager.LoadCSVFile(path, true, false, true);

			BoardManager.ShowActivity(false);
			yield return 0;

			if (importedTeam != null)
			{
				currentTeamModel = importedTeam;
				teamFromCSV = true;
				DialogController.Instance.OpenTextInputDialog(DravatiaText.TEAM_NAME_LABEL.DravatiaAppend(": "), importedTeam.m_TeamName, false, InputTeamNameCallback, ValidateTeamName);
				yield break;
			}
			else
			{
				success = false;
			}
		}
		else
		{
			success = StoredTeamsManager.LoadFile(path, true);
		}

		BuildTeamsScroll();

		BoardManager.ShowActivity(false);
		yield return 0;

		string message = success ? DravatiaText.Import.TEAM_SUCCESS_TEXT : DravatiaText.Import.TEAM_FAILED_TEXT;
		DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, message, null);
	}
}
