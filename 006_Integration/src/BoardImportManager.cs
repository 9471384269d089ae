/*
 * Imports boards from another project file into the current project, keeping the loaded project in
 * static fields between steps. LoadProject reads the file through BoardImportedProject and stores
 * it in m_LoadedProject. After that, either ImportProjectAndShowDialog shows a selection dialog
 * whose callback runs ImportLoadedBoards on the chosen indexes, or
 * ImportAllBoardsFromProjectCoroutine imports every board at once. ImportBoard remaps each board's
 * players onto the current team models, first by id, then by position, and adds new player models
 * when neither matches. The coroutines yield between steps so the activity indicator and dialogs
 * can update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class BoardImportManager
{
	/// <summary>
	/// Every member is static, so no instance is ever created.
	/// </summary>
	private BoardImportManager ()
	{
	}
	
	public static ProgressDelegate m_ProgressDelegate = null;
	
	/// <summary>
	/// Set by LoadProject on success. ImportLoadedBoards, GetBoardsNames and
	/// ImportAllBoardsFromImportedProject read it and assume it is not null.
	/// </summary>
	public static BoardImportedProject m_LoadedProject = null;
	
	/// <summary>
	/// Set by Cancel and reset to false at the start of every LoadProject call.
	/// </summary>
	public static bool m_Canceled = false;
	/// <summary>
	/// Result of the latest LoadProject call made by either import coroutine.
	/// </summary>
	public static bool m_Success = false;
	
	public enum LOADPROJECT_PROGRESS
	{
		FINISHED_FAILED,
		UPDATED_REGULAR,
		UPDATED_ANIMATION,
		FINISHED_SUCESS,
		FINISHED_CANCELED
	}
	
	public enum IMPORTBOARD_ERROS {
		SUCCESS,
		GENERAL_FAILED,
		PLAYERCOUNT_CONFLICT,
	}
	
	
	public enum ADDPLAYER_POLICY {
		ADDPLAYER,
		DONT_ADDPLAYER,
		RETURN_ERROR
	}
	
	public delegate void ProgressDelegate ( LOADPROJECT_PROGRESS a_ProgressCode, int a_Percentage );
	
	
	public static void Cancel ()
	{
		m_Canceled = true;
	}
	
	#region ImportBoards
	
	/// <summary>
	/// Indexes are positions in m_StaticBoards and m_AnimatedBoards. The outer loop runs over the
	/// boards, so boards import in project order, not selection order. For example, staticIndexes
	/// {2,0} imports board 0 and then board 2. The inner break means a repeated index imports its
	/// board only once. If both arrays are null, the loaded project reference is dropped without
	/// being cleared.
	/// </summary>
	public static IEnumerator ImportLoadedBoards (int[]staticIndexes, int[]animationIndexes)
	{
		
		if (staticIndexes == null && animationIndexes == null) {
			m_LoadedProject = null;
			yield break;
		}

		BoardManager.ShowActivity(true, false);

		// Gives the activity indicator a frame to appear before the imports start.
		yield return 0;
		
		if (staticIndexes != null) {
			for (int i=0; i<m_LoadedProject.m_StaticBoards.Count; i++)
			{
				for (int j=0; j<staticIndexes.Length; j++) {
					if (staticIndexes[j] == i) {
						// m_StaticBoards is an ArrayList, so its elements need a cast.
						ImportBoard ((BoardView)m_LoadedProject.m_StaticBoards[i]);
						yield return 0;
						break;
					}
				}
			}
		}
		if (animationIndexes != null) {
			for (int i=0; i<m_LoadedProject.m_AnimatedBoards.Count; i++)
			{
				for (int j=0; j<animationIndexes.Length; j++) {
					if (animationIndexes[j] == i) {
						ImportBoard (m_LoadedProject.m_AnimatedBoards[i]);
						yield return 0;
						break;
					}
				}
			}
		}

		// Once all boards are added, waits for the end of the frame and then rebuilds the UI.
		yield return new WaitForEndOfFrame ();
		UIMaster.Instance.Reinitialize ();

		BoardManager.ShowActivity(false, false);
		
		yield return 0;

		DialogController.Instance.OpenConfirmationDialog (ConfirmationDialog.DialogType.ok, DravatiaText.Import.BOARD_SUCCESS_TEXT, null);
		yield return 0;

		// Thumbnails are generated last, so they include every imported board.
		BoardManager.GenerateAllThumbnailsAndSelectBoard (BoardManager.m_CurrentBoardView);
		yield return 0;

	}
	
	/// <summary>
	/// Callback for the selection dialog; the third argument is ignored. BoardImportManager is not
	/// a MonoBehaviour, so it starts the coroutine through Main.Instance.
	/// </summary>
	private static void OnSelectedBoards(int[] selectedStatic, int[] selectedAnimated, bool additionalToggleSelected = false)
	{	

		Main.Instance.StartCoroutine(ImportLoadedBoards(selectedStatic, selectedAnimated));
	}


	/// <summary>
	/// Loads the project and offers the static and animated board names for selection. The import
	/// itself happens later in OnSelectedBoards, so m_LoadedProject must stay set until then.
	/// </summary>
	public static IEnumerator ImportProjectAndShowDialog(string a_Path)
	{
		BoardManager.BOARDMANAGER_STATE originalState = BoardManager.m_BoardManagerState;
		BoardManager.ShowActivity(true, false);
		
		yield return 0;
		
		m_Success = LoadProject(a_Path);
		
		BoardManager.ShowActivity(false, false);
		
		yield return 0;

		if (m_Success)
		{
			// The position of each name in these arrays becomes the index the dialog passes back
			// to ImportLoadedBoards.
			DialogController.Instance.OpenBoardSelectionDialog(GetBoardsNames(true), GetBoardsNames(false), OnSelectedBoards,null);
		}
		else {
			DialogController.Instance.OpenConfirmationDialog (ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.PROJECT_OPEN_FAIL_TEXT, null);
		}

	}
	
	/// <summary>
	/// Builds names in list order, so name i always belongs to board i of the chosen list.
	/// </summary>
	private static string[] GetBoardsNames(bool staticBoards)
	{
		if (staticBoards) {
			string[] boards = new string[m_LoadedProject.m_StaticBoards.Count];
			for (int i=0;i<m_LoadedProject.m_StaticBoards.Count;i++) {
				boards[i] = ((BoardView)m_LoadedProject.m_StaticBoards[i]).m_BoardName;
			}
			return boards;
		}
		else 
		{
			string[] boards = new string[m_LoadedProject.m_AnimatedBoards.Count];
			for (int i=0;i<m_LoadedProject.m_AnimatedBoards.Count;i++) {
				boards[i] = m_LoadedProject.m_AnimatedBoards[i].m_BoardName;
			}
			return boards;
		}
	}

	/// <summary>
	/// Imports every board without asking, restores the BoardManager mode that was active before
	/// the import, shows a success or failure dialog, and then clears and drops the loaded project.
	/// </summary>
	public static IEnumerator ImportAllBoardsFromProjectCoroutine (string a_Path)
	{
		
		bool success = true;
		
		BoardManager.BOARDMANAGER_STATE originalState = BoardManager.m_BoardManagerState;
		
		BoardManager.ShowActivity(true, false);
		
		yield return 0;
		
		m_Success = LoadProject(a_Path);
		
		if (m_Success) {

				// Runs in a single frame. Thumbnails are generated straight after, before the UI
				// is reinitialized.
				ImportAllBoardsFromImportedProject ();
				BoardManager.GenerateAllThumbnailsAndSelectBoard (BoardManager.m_CurrentBoardView);
			
		} 
		else {
			success = false;
		}
		
		
		yield return new WaitForEndOfFrame ();

		UIMaster.Instance.Reinitialize ();
		
		BoardManager.ShowActivity(false, false);

		yield return new WaitForEndOfFrame ();
		
		// Restores the mode recorded before the import started.
		BoardManager.ChangeMode (originalState);	

		if (success) 
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Import.BOARD_SUCCESS_TEXT, null);
		}
		else 
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.PROJECT_OPEN_FAIL_TEXT, null);
		}
		
		// Unlike the selection path, this path clears the loaded project here, so its boards are
		// not kept after the import.
		if (m_LoadedProject != null) {
			m_LoadedProject.Clear ();
			m_LoadedProject = null;
		}
		
		BoardManager.ChangeMode (originalState);

	}
	
	
	/// <summary>
	/// Releases any previous project before reading the new one. On failure, m_LoadedProject is not
	/// replaced and still refers to the previous project, which has just been cleared.
	/// </summary>
	public static bool  LoadProject (string a_Path)
	{
		BoardImportedProject importedProject = new BoardImportedProject();
		
		ReleaseLoadedProject ();

		m_Canceled = false;
		
		if (importedProject.LoadBoards (a_Path)) {

			m_LoadedProject = importedProject;
			return true;
			
		} else {
			return false;
		}
		
	}
	
	
	/// <summary>
	/// Empties the project's board lists but keeps the reference in m_LoadedProject.
	/// </summary>
	public static void ReleaseLoadedProject ()
	{
		if (m_LoadedProject != null) {
			m_LoadedProject.Clear ();
		}
	}
	
	/// <summary>
	/// Imports every static board and then every animated board. Needs a loaded project.
	/// </summary>
	public static void ImportAllBoardsFromImportedProject ()
	{
		foreach (BoardView board in m_LoadedProject.m_StaticBoards) {
			ImportBoard (board);
		}
		
		foreach (BoardView board in m_LoadedProject.m_AnimatedBoards) {
			ImportBoard (board);	
		}
	}

	
	/// <summary>
	/// Builds fresh team views from the current team models, then runs each of the board's player
	/// views through two passes in its team sort order. An id pass comes first, then a position
	/// pass that adds a new player model when no position matches. On animated boards, players not
	/// added to the animation are skipped. usedPlayerModels ensures each current model is claimed
	/// at most once. A matched view takes the slot of the placeholder view for that model in the
	/// new team view, so the board keeps its own view objects while they point at current models.
	/// </summary>
	public static void ImportBoard (BoardView a_Board)
	{		
		HashSet<PlayerModel> usedPlayerModels = new HashSet<PlayerModel> ();
		
		TeamView newTeam1 = new TeamView (BoardManager.m_CurrentTeam1Model, a_Board is AnimatedBoardView);
		TeamView newTeam2 = new TeamView (BoardManager.m_CurrentTeam2Model, a_Board is AnimatedBoardView);

		
		// searching for ocurrences of the same id
		for (int i=0;i<a_Board.m_TeamView1.m_PlayerViewList.Count;i++) {
			PlayerView playerView = a_Board.m_TeamView1.m_PlayerViewList[a_Board.m_TeamView1.m_TeamModel.m_TeamSort[i]]; 
			
			if ( (a_Board is AnimatedBoardView) == true && playerView.m_AddedToAnimation != true )
			{
				continue;
			}
			
			if ( ((PlayerModel)(playerView.m_ObjectModel)).m_UniqueId != Guid.Empty)
			{
				for (int j=0;j<BoardManager.m_CurrentTeam1Model.m_PlayerModelList.Count;j++) {
					PlayerModel playerModel1 = BoardManager.m_CurrentTeam1Model.m_PlayerModelList[BoardManager.m_CurrentTeam1Model.m_TeamSort[j]];
					// A match is an equal unique id, an equal internal id, or the incoming unique
					// id equal to the current internal id. An empty id on the current side never
					// matches.
					if ((playerModel1.m_UniqueId != Guid.Empty && playerModel1.m_UniqueId == ((PlayerModel)(playerView.m_ObjectModel)).m_UniqueId) ||
					    (playerModel1.m_InternalPlayerId != Guid.Empty && ((PlayerModel)(playerView.m_ObjectModel)).m_InternalPlayerId == playerModel1.m_InternalPlayerId) ||
					    (playerModel1.m_InternalPlayerId != Guid.Empty && ((PlayerModel)(playerView.m_ObjectModel)).m_UniqueId == playerModel1.m_InternalPlayerId) )
					{
					    // A model already claimed is passed over, and the search goes on to the
					    // next current player.
					    if (usedPlayerModels.Contains (playerModel1) == false)
					    {
							ReplacePlayers (a_Board, playerView, playerView.m_ObjectModel, playerModel1);
							usedPlayerModels.Add (playerModel1);
							// Puts the board's own view into the slot holding the placeholder view
							// for the matched model.
							for (int k=0;k<newTeam1.m_PlayerViewList.Count;k++)
							{
								if ((PlayerModel)newTeam1.m_PlayerViewList[k].m_ObjectModel == playerModel1)
								{
									newTeam1.m_PlayerViewList[k] = playerView;
									break;
								}
							}
							break;
						}
					}
				}
			}
		}
		
		// team1 - replacing by order
		for (int i=0;i<a_Board.m_TeamView1.m_PlayerViewList.Count;i++) {
			
			// Players not matched by id take the first unclaimed current player with the same
			// position, in team sort order. For example, with current players A and B both at that
			// position and A already claimed, B is chosen.
			bool added = false;
			
			PlayerView playerView = a_Board.m_TeamView1.m_PlayerViewList[a_Board.m_TeamView1.m_TeamModel.m_TeamSort[i]];
			
			if ( (a_Board is AnimatedBoardView) == true && playerView.m_AddedToAnimation != true )
			{
				continue;
			}
			
			if (usedPlayerModels.Contains ((PlayerModel)playerView.m_ObjectModel) == false) {

				if (added == false)
				{
					for (int j=0;j<BoardManager.m_CurrentTeam1Model.m_PlayerModelList.Count;j++) 
					{
						PlayerModel playerModel1 = BoardManager.m_CurrentTeam1Model.m_PlayerModelList[BoardManager.m_CurrentTeam1Model.m_TeamSort[j]];
						
						if (playerModel1.m_Position == ((PlayerModel)playerView.m_ObjectModel).m_Position && usedPlayerModels.Contains (playerModel1) == false) {
							ReplacePlayers (a_Board, playerView, playerView.m_ObjectModel, playerModel1);	
							usedPlayerModels.Add (playerModel1);
							added = true;
							for (int k=0;k<newTeam1.m_PlayerViewList.Count;k++)
							{
								if ((PlayerModel)newTeam1.m_PlayerViewList[k].m_ObjectModel == playerModel1)
								{
									newTeam1.m_PlayerViewList[k] = playerView;
									break;
								}
							}
							break;
						}
					}
				}

				// No unclaimed player has this position. A new player model is created, which also
				// adds a view for it to every board in BoardManager. A placeholder view for it is
				// then added to newTeam1 and replaced by the board's view.
				if (added == false)
				{
					//NEED TO ADD THIS PLAYER TO THE MODEL
					
					PlayerModel playerModel1 = AddPlayerModel ( (PlayerModel)playerView.m_ObjectModel, true);
					ReplacePlayers (a_Board, playerView, playerView.m_ObjectModel, playerModel1);
					
					newTeam1.AddPlayerViewFromPlayerModel(a_Board is AnimatedBoardView, playerModel1);
					for (int k=0;k<newTeam1.m_PlayerViewList.Count;k++)
					{
						if ((PlayerModel)newTeam1.m_PlayerViewList[k].m_ObjectModel == playerModel1)
						{
							newTeam1.m_PlayerViewList[k] = playerView;
							break;
						}
					}
					
					usedPlayerModels.Add (playerModel1);
					added = true;
				}
			}
		}
		
		// The team view is swapped only after both passes, because the loops above read the
		// board's original team view.
		a_Board.m_TeamView1 = newTeam1;

		
		// team2 - id ocurrences
		for (int i=0;i<a_Board.m_TeamView2.m_PlayerViewList.Count;i++) {
			
			
			PlayerView playerView = a_Board.m_TeamView2.m_PlayerViewList[a_Board.m_TeamView2.m_TeamModel.m_TeamSort[i]];
			
			if ( (a_Board is AnimatedBoardView) == true && playerView.m_AddedToAnimation != true )
			{
				continue;
			}
			
			if ( ((PlayerModel)(playerView.m_ObjectModel)).m_UniqueId != Guid.Empty)
			{
				for (int j=0;j<BoardManager.m_CurrentTeam2Model.m_PlayerModelList.Count;j++) {
					PlayerModel playerModel1 = BoardManager.m_CurrentTeam2Model.m_PlayerModelList[BoardManager.m_CurrentTeam2Model.m_TeamSort[j]];
					if ((playerModel1.m_UniqueId != Guid.Empty && playerModel1.m_UniqueId == ((PlayerModel)(playerView.m_ObjectModel)).m_UniqueId) ||
					    (playerModel1.m_InternalPlayerId != Guid.Empty && ((PlayerModel)(playerView.m_ObjectModel)).m_InternalPlayerId == playerModel1.m_InternalPlayerId) ||
					    (playerModel1.m_InternalPlayerId != Guid.Empty && ((PlayerModel)(playerView.m_ObjectModel)).m_UniqueId == playerModel1.m_InternalPlayerId) )
					{
					    if (usedPlayerModels.Contains (playerModel1) == false)
					    {
							ReplacePlayers (a_Board, playerView, playerView.m_ObjectModel, playerModel1);
							usedPlayerModels.Add (playerModel1);
							for (int k=0;k<newTeam2.m_PlayerViewList.Count;k++)
							{
								if ((PlayerModel)newTeam2.m_PlayerViewList[k].m_ObjectModel == playerModel1)
								{
									newTeam2.m_PlayerViewList[k] = playerView;
									break;
								}
							}
							break;
						}
					}
				}
			}
		}
		
		// team2 - replacing by order
		for (int i=0;i<a_Board.m_TeamView2.m_PlayerViewList.Count;i++) {
			
			bool added = false;
			
			PlayerView playerView = a_Board.m_TeamView2.m_PlayerViewList[a_Board.m_TeamView2.m_TeamModel.m_TeamSort[i]];
			
			if ( (a_Board is AnimatedBoardView) == true && playerView.m_AddedToAnimation != true )
			{
				continue;
			}
			
			if (usedPlayerModels.Contains ((PlayerModel)playerView.m_ObjectModel) == false) {
				for (int j=0;j<BoardManager.m_CurrentTeam2Model.m_PlayerModelList.Count;j++) {
					PlayerModel playerModel1 = BoardManager.m_CurrentTeam2Model.m_PlayerModelList[BoardManager.m_CurrentTeam2Model.m_TeamSort[j]];
					if (playerModel1.m_Position == ((PlayerModel)playerView.m_ObjectModel).m_Position && usedPlayerModels.Contains (playerModel1) == false) {
						ReplacePlayers (a_Board, playerView, playerView.m_ObjectModel, playerModel1);
						for (int k=0;k<newTeam2.m_PlayerViewList.Count;k++)
						{
							if ((PlayerModel)newTeam2.m_PlayerViewList[k].m_ObjectModel == playerModel1)
							{
								newTeam2.m_PlayerViewList[k] = playerView;
								break;
							}
						}
						usedPlayerModels.Add (playerModel1);
						added = true;
						break;
					}
				}
				
				if (added == false)
				{
					//NEED TO ADD THIS PLAYER TO THE MODEL
					
					PlayerModel playerModel1 = AddPlayerModel ( (PlayerModel)playerView.m_ObjectModel, false);
					ReplacePlayers (a_Board, playerView, playerView.m_ObjectModel, playerModel1);
					
					newTeam2.AddPlayerViewFromPlayerModel(a_Board is AnimatedBoardView, playerModel1);
					for (int k=0;k<newTeam2.m_PlayerViewList.Count;k++)
					{
						if ((PlayerModel)newTeam2.m_PlayerViewList[k].m_ObjectModel == playerModel1)
						{
							newTeam2.m_PlayerViewList[k] = playerView;
							break;
						}
					}

					usedPlayerModels.Add (playerModel1);
					added = true;
				}
			}
		}
		
		a_Board.m_TeamView2 = newTeam2;

		
		//add final adjustments
		if (a_Board is RegularBoardView) {
			BoardManager.AddBoardView (a_Board);		
		} else {
			BoardManager.AddAnimationBoardView (a_Board);
		}
		
	}

	
	/// <summary>
	/// Points the view at the new model and its game object, then rewrites connectors, godfingers
	/// and trails from the old unique id to the new one. The original model is passed separately
	/// because the first line overwrites m_ObjectModel, and the old id is still needed after that.
	/// </summary>
	private static void ReplacePlayers (BoardView a_BoardView, PlayerView a_PlayerView, ObjectModel a_OriginalModel, PlayerModel a_NewModel)
	{
		a_PlayerView.m_ObjectModel = a_NewModel;
		a_PlayerView.m_AssociatedGameObject = GameObjectManager.GetGameObjectFromPlayerModel (a_NewModel);
		a_BoardView.m_Connectors.SwitchPlayerInAllConnectors (((PlayerModel)a_OriginalModel).m_UniqueId, a_NewModel.m_UniqueId);
		a_BoardView.m_Godfingers.SwitchPlayerInAllGodfingers (((PlayerModel)a_OriginalModel).m_UniqueId, a_NewModel.m_UniqueId);
		a_BoardView.m_Trails.SwitchPlayerInAllGodfingers (((PlayerModel)a_OriginalModel).m_UniqueId, a_NewModel.m_UniqueId);
	}

	/// <summary>
	/// Walks the team model's players in order. Where the view at the same index points at another
	/// model, a view is inserted at that index; past the end of the view list, views are appended.
	/// </summary>
	private static void AddMissingPlayerViewsToBoardOnOrder (BoardView a_BoardView, TeamView a_TeamView)
	{
		
		for (int i=0; i<a_TeamView.m_TeamModel.m_PlayerModelList.Count; i++) {
			PlayerModel playerModel = a_TeamView.m_TeamModel.m_PlayerModelList [i];
			if (i < a_TeamView.m_PlayerViewList.Count) {
				if (a_TeamView.m_PlayerViewList [i].m_ObjectModel != playerModel) {	
					a_TeamView.AddPlayerViewFromPlayerModel (a_BoardView is AnimatedBoardView, playerModel, i);
				}
			} else {
				a_TeamView.AddPlayerViewFromPlayerModel (a_BoardView is AnimatedBoardView, playerModel);
			}
		}
		
	}
	
	/// <summary>
	/// Removes views that are neither added to the animation nor in the field. They are collected
	/// first because removing inside the foreach would invalidate the enumerator.
	/// </summary>
	private static void RemoveUnusedPlayerViewOnBoard (TeamView a_TeamView)
	{
		List<PlayerView> removePlayerList = new List<PlayerView> ();
		
		foreach (PlayerView playerView in a_TeamView.m_PlayerViewList) {
			if (playerView.m_AddedToAnimation == false && playerView.m_InField == false) {
				removePlayerList.Add (playerView);
			}
		}
		
		foreach (PlayerView playerView in removePlayerList) {
			a_TeamView.m_PlayerViewList.Remove (playerView);
		}
		
		removePlayerList.Clear ();
	}

	#endregion
	
	#region BoardManagement

	
	/// <summary>
	/// Numbers the new player as count plus one. For example, with 11 players the id is "12" and
	/// the label is PLAYER_LABEL followed by " 12". The position is copied from the reference
	/// model. A view is then added on every regular board (false) and every animation board (true),
	/// so all boards stay in step with the team model.
	/// </summary>
	public static PlayerModel AddPlayerModel (PlayerModel referenceModel, bool a_FirstTeam)
	{
		
		TeamModel currentTeamModel;
		
		if (a_FirstTeam) {
			currentTeamModel = BoardManager.m_CurrentTeam1Model;
		} else {
			currentTeamModel = BoardManager.m_CurrentTeam2Model;
		}
		
		PlayerModel playerNewModel = new PlayerModel ();
		playerNewModel.Initialize( (currentTeamModel.m_PlayerModelList.Count + 1).ToString(),
		                          DravatiaText.PLAYER_LABEL + " " + (currentTeamModel.m_PlayerModelList.Count + 1), currentTeamModel);
		
		playerNewModel.m_Position = referenceModel.m_Position;
		currentTeamModel.AddPlayerModel (playerNewModel);
		
		TeamModelSort.AddPlayerToOrder(currentTeamModel, 1);
		
		for (int i=0;i< BoardManager.m_BoardViewList.Count;i++) {
			if (a_FirstTeam) {
				BoardManager.m_BoardViewList[i].m_TeamView1.AddPlayerViewFromPlayerModel (false, playerNewModel);	
			} else {
				BoardManager.m_BoardViewList[i].m_TeamView2.AddPlayerViewFromPlayerModel (false, playerNewModel);
			}
		}
		
		for (int i=0;i< BoardManager.m_AnimationBoardViewList.Count;i++) {
			if (a_FirstTeam) {
				BoardManager.m_AnimationBoardViewList[i].m_TeamView1.AddPlayerViewFromPlayerModel (true, playerNewModel);	
			} else {
				BoardManager.m_AnimationBoardViewList[i].m_TeamView2.AddPlayerViewFromPlayerModel (true, playerNewModel);
			}
		}
		
		return playerNewModel;
	}

	#endregion
	
}

/// <summary>
/// Holds the boards read from one project file: static boards in an ArrayList and animated boards
/// in a typed list.
/// </summary>
public class BoardImportedProject
{
	public ArrayList m_StaticBoards;
	
	public List<BoardView> m_AnimatedBoards;
	
	public TeamModel m_TeamModel1;
	public TeamModel m_TeamModel2;

	/// <summary>
	/// Creates new lists on every call, so a failed load leaves empty lists. Any exception thrown
	/// while opening the file yields false, and the static-boards flag returned by OpenBoardFile is
	/// not used.
	/// </summary>
	public bool LoadBoards (string a_FilePath)
	{
		m_StaticBoards = new ArrayList ();
		m_AnimatedBoards = new List<BoardView> ();
		
		try {

			bool lbStaticBoardsOnProject;

			if (FileOpenManager.OpenBoardFile (a_FilePath, m_StaticBoards, m_AnimatedBoards, true, out lbStaticBoardsOnProject)) {

				return true; 
			} 
			else 
			{ 
				return false; 
			}

		} catch {
			
			return false;
			
		}
		
	}

	
	/// <summary>
	/// Needs LoadBoards to have run first, because the lists are only created there.
	/// </summary>
	public void Clear ()
	{
		m_AnimatedBoards.Clear();
		m_StaticBoards.Clear();
		m_TeamModel1 = null;
		m_TeamModel2 = null;
	}
}
