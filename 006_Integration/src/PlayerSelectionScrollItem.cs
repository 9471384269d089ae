/*
 * One selectable row of the player selection list, showing the player's name and a preview in team
 * colours with a toggle that marks selection. Initialize finds child parts by name and must run
 * before SetPlayer. Pointer events from the base class decide between a click and a drag: a click
 * flips the toggle and reports only a new selection to the callback, while a drag is passed on to
 * the parent ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerSelectionScrollItem : VerticalScrollItem
{
    public delegate void OnSelected(PlayerSelectionScrollItem item);

    public Toggle toggle;

    PlayerPreview playerPreview;
    Text playerNameText;
    GameObject separator;
    public PlayerModel player;

    OnSelected selectedCallback;

    /// <summary>
    /// Expects children named "Player Name" and "Separator" plus a Toggle and a PlayerPreview
    /// anywhere below; the preview is drawn at 0.8 scale.
    /// </summary>
    public void Initialize(OnSelected callback = null)
    {
        toggle = GetComponentInChildren<Toggle>(true);
        playerPreview = GetComponentInChildren<PlayerPreview>(true);
        playerNameText = transform.Find("Player Name").GetComponent<Text>();
        separator = transform.Find("Separator").gameObject;
        selectedCallback = callback;
        playerPreview.transform.localScale = Vector2.one * 0.8f;
    }

    public void SetPlayer(PlayerModel playerModel)
    {
        bool isGoal = false;
        // Position 0 selects the team's GK colour set below.
        if (playerModel.m_Position == 0)
        {
            isGoal = true;
        }
        player = playerModel;
        playerNameText.text = playerModel.m_Name;
        TeamModel team = playerModel.m_TeamModel;
        TeamModel.APPEARANCE appearance = team.m_Appearance;
     

        // Photo appearances are shown as Number in this list.
        if (TeamModel.IsPhotoAppearance(appearance)) appearance = TeamModel.APPEARANCE.Number;

        TeamModel.JERSEY_STYLE jerseyStyle = team.m_JerseyStyle;
        Color outterTeamColor = GameObjectManager.GetOutterColor(team);
        // The coach position of the current sport always gets the fixed black and white scheme
        // instead of team colours.
        if (playerModel.m_Position == SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport])
        {
            playerPreview.SetColors(Color.black, Color.white, Color.black, Color.black);
        }
        else
        {
            playerPreview.SetColors(isGoal ? team.m_GKColor1 : team.m_Color1,
                                    isGoal ? team.m_GKColor2 : team.m_Color2,
                                    isGoal ? team.m_GKColor3 : team.m_Color3,
                                    isGoal ? GameObjectManager.GetGKOutterColor(playerModel.m_TeamModel) : outterTeamColor);
        }
        playerPreview.SetAppearance(appearance);
        playerPreview.SetJerseyStyle(jerseyStyle);
        playerPreview.SetBibColor(playerModel.bib);
        playerPreview.SetNameTag(false, "");
        playerPreview.SetCustomNumber(true, playerModel.m_Number);
        // Every newly assigned player starts unselected.
        toggle.isOn = false;
    }

    public void ReleaseReferences()
    {
        player = null;
    }

    public void SetSeparator(bool active)
    {
        separator.SetActive(active);
    }

    public bool IsItemSelected()
    {
        return toggle.isOn;
    }

    public void SetSelection(bool active)
    {
        toggle.isOn = active;
    }

    /// <summary>
    /// The callback fires only when the row becomes selected, not when it is deselected.
    /// </summary>
    void OnItemClicked()
    {
        toggle.isOn = !toggle.isOn;
        if (toggle.isOn && selectedCallback != null)
        {
            selectedCallback(this);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        // Forwards the press to the toggle so it shows its pressed state, although the selection
        // changes in OnPointerUp.
        toggle.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;

        // If the base class has started a drag, the release ends that drag on the parent scroll
        // instead of counting as a click.
        if (canDrag)
        {
            canDrag = false;
            ExecuteEvents.Execute(parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
        }
        else
        {
            OnItemClicked();
        }
    }
}
