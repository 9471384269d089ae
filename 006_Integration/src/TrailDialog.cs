using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog for editing board trails; edits live in the scroll items until OK, then replace the
/// board's trails wholesale.
/// </summary>
public class TrailDialog : DefaultDialogController
{
    private TrailScroll trailScroll;
    private TextComboBox comboBox;
    public GameObject comboBoxClicker;
    private DropDownSlider dropDownSlider;

    [HideInInspector]
    public PlayerModel [] availablePlayers = null;

    /// <summary>
    /// Must run before StartDialog; it also hides the popups so they start closed.
    /// </summary>
    public void Initialize()
    {
        trailScroll = GetComponentInChildren<TrailScroll>(true);
        trailScroll.Initialize();
        comboBox = GetComponentInChildren<TextComboBox>(true);
        CloseComboBox();
        dropDownSlider = GetComponentInChildren<DropDownSlider>(true);
        CloseSlider();
    }

    /// <summary>
    /// Inititalizes the Trail Scroll with Trails
    /// Gets all PlayerModels
    /// </summary>
    /// <param name="trails"></param>
    public void StartDialog(Trails trails)
    {
        availablePlayers = GetPlayerModels();
        PopulateComboBox();
        trailScroll.BuildScroll(trails);
    }

    public void EndDialog()
    {
        // Logged on every close, OK or Cancel alike.
        GoogleAnalyticsHelper.LogEvent("TrailDialog" + (MainButtons.is2DView ? "2D" : "3D"));

        // Dropped so a later StartDialog rebuilds the player list and combo box from the current
        // board.
        availablePlayers = null;
        comboBox.ClearComboBox();
        trailScroll.Clear();

        DialogController.Instance.CloseTrailDialog();
    }

    public override void OkButtonClicked()
    {
        ApplyTrails();
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
        EndDialog();
    }

    /// <summary>
    /// Creates a new Trail Item in the Scroll
    /// </summary>
    public void OnAddTrailButtonClicked()
    {
        trailScroll.AddTrail();
    }

    /// <summary>
    /// Removes all current Trails from the Board and
    /// sets them to the Trails in the Scroll
    /// </summary>
    public void ApplyTrails()
    {
        // Builds a fresh Trails from the scroll items; any trail not represented in the scroll is
        // lost after this.
        BoardManager.m_CurrentBoardView.m_Trails.Clear();
        Trails trails = new Trails();
        for(int i = 0; i < trailScroll.trailItems.Count; ++i)
        {
            TrailView trail = trails.AddNewTrail();
            trails.AddPlayerToTrail(trail, trailScroll.trailItems[i].GetGuid());
            trail.color = trailScroll.trailItems[i].GetColor();
            trail.isVisible = trailScroll.trailItems[i].GetVisibility();
            trail.duration = trailScroll.trailItems[i].GetDuration();
        }
        BoardManager.m_CurrentBoardView.m_Trails = trails;
    }

    /// <summary>
    /// Always add "BALLS" to ComboBox first,
    /// then add all available players
    /// </summary>
    public void PopulateComboBox()
    {
        // Combo index 0 is always BALLS, so player i sits at index i + 1;
        // TrailScrollItem.OnPlayerSelected relies on this offset.
        comboBox.AddObjectToComboBox(0, DravatiaText.BALLS, -1);
        for (int i = 0; i < availablePlayers.Length; ++i)
        {
            comboBox.AddObjectToComboBox(i + 1, availablePlayers[i].m_Name, -1);
        }
        // Stored so a flipped popup can restore its content position.
        comboBox.initialPosition = comboBox.comboObjectsParent.transform.localPosition;
    }

    /// <summary>
    /// Calculates the ComboBox popup position
    /// and sets the player select callback
    /// </summary>
    /// <param name="callerIndex"></param>
    public void OnComboBoxCalled(int callerIndex)
    {
        // Adjust Position
        var position = comboBox.transform.position;
        // Align the popup vertically with the row that opened it.
        position.y = trailScroll.ItemPosition(callerIndex);
        comboBox.transform.position = position;
        var rect = comboBox.GetComponent<RectTransform>();
        // Flip on the Y-axis if the popup would leave the screen
        if(UIUtils.uiCamera.WorldToScreenPoint(position).y - rect.rect.height < 0)
        {
            // Detach the content while flipping so the negative Y scale mirrors only the frame,
            // then reattach keeping world position, so the list text is not drawn upside down.
            comboBox.comboObjectsParent.transform.SetParent(null);
            var scale = comboBox.transform.localScale;
            comboBox.transform.localScale = new Vector3(scale.x, -scale.y, scale.z);
            comboBox.comboObjectsParent.transform.SetParent(comboBox.comboScroll.transform, true);
            comboBox.comboObjectsParent.transform.localPosition = comboBox.initialPosition;
            // With the frame flipped, the scrollbar direction is reversed so that normalized
            // position 1 still shows the first entries.
            comboBox.comboScroll.verticalScrollbar.direction = Scrollbar.Direction.TopToBottom;
            comboBox.comboScroll.verticalNormalizedPosition = 1.0f;
        }
        else
        {
            comboBox.comboScroll.verticalScrollbar.direction = Scrollbar.Direction.BottomToTop;
            comboBox.comboScroll.verticalNormalizedPosition = 1.0f;
        }

        
        var comboScrollContent = comboBox.comboScroll.content;
        comboScrollContent.SetLeft(0);
        comboScrollContent.SetRight(0);
        
        // One callback per open; it targets only the row at callerIndex.
        comboBox.SetCallback(trailScroll.trailItems[callerIndex].OnPlayerSelected);
        comboBoxClicker.SetActive(true);
        comboBox.gameObject.SetActive(true);
    }

    public void CloseComboBox()
    {
        comboBoxClicker.SetActive(false);
        comboBox.gameObject.SetActive(false);
        // Undo a flip made in OnComboBoxCalled so the next opening measures from the normal
        // orientation.
        if(comboBox.transform.localScale.y < 0)
        {
            comboBox.comboObjectsParent.transform.SetParent(null);
            var scale = comboBox.transform.localScale;
            comboBox.transform.localScale = new Vector3(scale.x, Mathf.Abs(scale.y), scale.z);
            comboBox.comboObjectsParent.transform.SetParent(comboBox.comboScroll.transform, true);
        }
    }

    /// <summary>
    /// Callback is differentiated between the
    /// callabacks of other sliders
    /// </summary>
    /// <param name="callerIndex"></param>
    public void OnSliderCalled(int callerIndex)
    {
        dropDownSlider.SetSliderValue(trailScroll.trailItems[callerIndex].GetDuration());
        // Added with +=, so the delegate chain is cleared only by CloseSlider; each open must be
        // matched by a close.
        dropDownSlider.callback += trailScroll.trailItems[callerIndex].OnDurationChanged;
        dropDownSlider.transform.SetPositionY(trailScroll.trailItems[callerIndex].transform.position.y);
        comboBoxClicker.SetActive(true);
        dropDownSlider.gameObject.SetActive(true);
    }

    public void CloseSlider()
    {
        // Drops every row's duration handler so later slider moves affect nobody.
        dropDownSlider.callback = null;
        comboBoxClicker.SetActive(false);
        dropDownSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gets all active players
    /// on board in game, on either team
    /// </summary>
    /// <returns></returns>
    private PlayerModel[] GetPlayerModels()
    {
        //Get displayed player for Team 1
        PlayerModel[] team1 = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray()
                                          .Where(p => (GameObjectManager.GetAssociatedObjectView(p) as PlayerView).m_InField).ToArray();
        //Get displayed player for Team 2
        PlayerModel[] team2 = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray()
                                          .Where(p => (GameObjectManager.GetAssociatedObjectView(p) as PlayerView).m_InField).ToArray();

        // Falls back to all players only when neither team has anyone in the field; if one team
        // does, only in-field players of both teams are listed.
        if (team1 == null || team1.Length < 1)
        {
            if (team2 == null || team2.Length < 1)
            {
                //At the start there is no one rendered on the field, get all player on the start
                team1 = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray();
                team2 = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray();
            }
        }

        // Team 1 first, then team 2; this order defines availablePlayers indices used by the combo
        // box.
        PlayerModel[] returnArray = new PlayerModel[team1.Length + team2.Length];

        team1.CopyTo(returnArray, 0);
        team2.CopyTo(returnArray, team1.Length);

        return returnArray;
    }
}
