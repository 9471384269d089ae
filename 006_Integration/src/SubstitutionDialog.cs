/*
 * Lets the user pick players of one team for a substitution. StartDialog stores the callback and
 * fills the scroll with the players of team 1 or team 2. OK passes the selected models and the
 * all-boards toggle to that callback, then closes the dialog and clears the scroll. Cancel closes
 * without calling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubstitutionDialog : DefaultDialogController {

	public delegate void SubstitutionPlayerSelectionCallback(PlayerModel[] selectedModels, bool allBoards);
	public SubstitutionPlayerSelectionCallback selectionCallback;

	public PlayerSelectionScroll allPlayersScroll;
    public UnityEngine.UI.Toggle allBoardsToggle;

	public void Initialize()
	{
		allPlayersScroll.Initialize((int)StatsPlayerOrder.ALL);
        // The toggle is reset only here, not on each StartDialog.
        allBoardsToggle.isOn = false;
	}

	public void StartDialog( bool firstTeam, SubstitutionPlayerSelectionCallback callback)
	{
		selectionCallback = callback;
		PlayerModel[] models;
		if (firstTeam)
			models = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray();
		else
			models = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray();

		allPlayersScroll.BuildScroll(models);
	}

	public void EndDialog()
	{
		DialogController.Instance.CloseSubstitutionDialog();
        
        allPlayersScroll.ClearScroll();
         
	}

	public override void CancelButtonClicked()
	{
		EndDialog();
	}

	public override void OkButtonClicked()
	{
		if (selectionCallback != null)
		{
			selectionCallback.Invoke(allPlayersScroll.GetSelectedPlayers(), allBoardsToggle.isOn);
		}

		EndDialog();
	}
}
