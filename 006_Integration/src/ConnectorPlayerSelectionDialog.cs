/*
 * Lets the user build an ordered list of players for a connector, with a left scroll of candidate
 * players from both teams and a right scroll holding the chosen ones. StartDialog stores the
 * callback, fills both scrolls and syncs the buttons; Initialize must have prepared the scrolls
 * before that. The transfer and reorder handlers only edit the right scroll, and the transfer
 * handlers then refresh the button states. OK passes the right scroll's players to the callback
 * and closes, while cancel closes without calling it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ConnectorPlayerSelectionDialog : DefaultDialogController {
  public delegate void ConnectorPlayerSelectionCallback(PlayerModel[] selectedModels);

  public ConnectorPlayerSelectionCallback selectionCallback;

  public PlayerSelectionScroll allPlayersScroll;
  public PlayerSelectionScroll selectedPlayersScroll;

  public DualButton transferRightButton;
  public DualButton transferLeftButton;
  public DualButton moveUpButtton;
  public DualButton moveDownButton;

  public void Initialize()
  {
    allPlayersScroll.Initialize(-1);
    selectedPlayersScroll.Initialize(-1);
  }

  public void StartDialog(PlayerModel[] selectedPlayers, ConnectorPlayerSelectionCallback callback){
    selectionCallback = callback;

    // Candidates are the players whose associated PlayerView is flagged as in the field. The
    // direct cast throws if that view is not a PlayerView.
    PlayerModel[] team1PlayersInField = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray().Where(p => ((PlayerView)GameObjectManager.GetAssociatedObjectView(p)).m_InField).ToArray();
    PlayerModel[] team2PlayersInField = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray().Where(p => ((PlayerView)GameObjectManager.GetAssociatedObjectView(p)).m_InField).ToArray();
    
    // If neither team has anyone in the field, every player of both teams becomes a candidate
    // instead.
    if((team1PlayersInField == null || team1PlayersInField.Length < 1) && (team2PlayersInField == null || team2PlayersInField.Length < 1))
    {
      team1PlayersInField = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray();
      team2PlayersInField = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray();      
    }

    // Team 1 comes first, then team 2. For example, 3 and 2 players give 5 entries, with team 2
    // starting at index 3.
    PlayerModel[] bothTeams = new PlayerModel[team1PlayersInField.Length + team2PlayersInField.Length];
    team1PlayersInField.CopyTo(bothTeams, 0);
    team2PlayersInField.CopyTo(bothTeams, team1PlayersInField.Length);

    allPlayersScroll.BuildScroll(bothTeams);

    // The right scroll starts with the caller's players, in the order given.
    selectedPlayersScroll.BuildScroll(selectedPlayers);

    SetButtonStates();
  }

  public void EndDialog() {
    DialogController.Instance.CloseConnectorPlayerSelectionDialog();
    allPlayersScroll.ClearScroll();
    selectedPlayersScroll.ClearScroll();
  }

  public override void CancelButtonClicked() {
    EndDialog();
  }

  public override void OkButtonClicked() {
    if (selectionCallback != null) 
    {
      PlayerModel[] selectedModels = selectedPlayersScroll.GetPlayers();
      // A null list is handled as a cancel, so the callback is skipped. The return keeps EndDialog
      // from running a second time.
      if(selectedModels == null)
      {
        CancelButtonClicked();
        return;
      }
      selectionCallback(selectedModels);
    }

    EndDialog();
  }

  /// <summary>
  /// Transfer right needs at least one candidate and transfer left at least one chosen player.
  /// Moving needs two or more chosen players, since a single entry cannot be reordered.
  /// </summary>
  private void SetButtonStates()
  {
    if(allPlayersScroll.GetPlayerCount() > 0)
    {
      transferRightButton.EnableButton();
    }else
    {
      transferRightButton.DisableButton();
    }

    if(selectedPlayersScroll.GetPlayerCount() > 0)
    {
      transferLeftButton.EnableButton();
    }else
    {
      transferLeftButton.DisableButton();
    }

    if(selectedPlayersScroll.GetPlayerCount() > 1)
    {
      moveUpButtton.EnableButton();
      moveDownButton.EnableButton();
    }else
    {
      moveUpButtton.DisableButton();
      moveDownButton.DisableButton();
    }
  }

  public void OnTransferRightClicked()
  {
    // Adds the highlighted candidates to the chosen list and then clears the highlight. Nothing is
    // removed from the left list here.
    selectedPlayersScroll.AddMultipleItems(allPlayersScroll.GetSelectedPlayers());
    allPlayersScroll.DeselectAllItems();

    SetButtonStates();
  }

  public void OnTransferLeftClicked()
  {
    selectedPlayersScroll.RemoveSelectedItems();

    SetButtonStates();
  }

  /// <summary>
  /// The move handlers skip SetButtonStates because reordering leaves both counts unchanged.
  /// </summary>
  public void OnMoveUpClicked()
  {
    selectedPlayersScroll.MoveSelectedItemsUp();
  }

  public void OnMoveDownClicked()
  {
    selectedPlayersScroll.MoveSelectedItemsDown();
  }
}
