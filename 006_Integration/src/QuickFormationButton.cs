/// <summary>
/// Special button that triggers the apply formation method when clicked
/// Alerts the user if any players are in the field.
/// </summary>

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Acts as a click unless the pointer moves beyond clickMoveThreshold from where it went down. Past
/// that point it forwards begin, drag and end events to scrollRect, so the formation list still
/// scrolls when a drag starts on a button.
/// </summary>
public class QuickFormationButton : DualButton, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IScrollHandler
{
    public GameObject scrollRect;
    public bool isHomeTeam = true;
    public FormationModel formationModel;
    /// <summary>
    /// Checked per axis against eventData.position in screen pixels. A move of 8 in x and 8 in y is
    /// still a click, though the straight distance is about 11.3, while 11 in x alone starts a
    /// drag.
    /// </summary>
    private float clickMoveThreshold=10f;
    private bool isPointerDown = false;
    /// <summary>
    /// Set once the threshold is crossed and cleared on pointer up; it decides both whether drag
    /// events reach scrollRect and whether pointer up counts as a click.
    /// </summary>
    private bool canDrag = false;
    private Vector2 pointerStartPosition;
    private ConfirmationDialog.ConfirmationDialogCallback applyFormationCallback;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Drags that did not start with a press on this button are ignored. Below the threshold
        // nothing is forwarded, and OnDrag checks the distance again on each move.
        if (isPointerDown)
        {
            if (Mathf.Abs(eventData.position.x - pointerStartPosition.x) > clickMoveThreshold || Mathf.Abs(eventData.position.y - pointerStartPosition.y) > clickMoveThreshold)
            {
                canDrag = true;

                //Start dragging
                ExecuteEvents.Execute<IBeginDragHandler>(scrollRect, eventData, ExecuteEvents.beginDragHandler);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!canDrag)
        {
            // check threshold again
            if (Mathf.Abs(eventData.position.x - pointerStartPosition.x) > clickMoveThreshold || Mathf.Abs(eventData.position.y - pointerStartPosition.y) > clickMoveThreshold)
            {
                //start dragging
                canDrag = true;
                // The event that crosses the threshold only begins the scroll; its movement is not
                // forwarded as a drag, and later events go through the branch below.
                ExecuteEvents.Execute<IBeginDragHandler>(scrollRect, eventData, ExecuteEvents.beginDragHandler);
                return;
            }
        }
        if (canDrag)
        {
            ExecuteEvents.Execute<IDragHandler>(scrollRect, eventData, ExecuteEvents.dragHandler);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canDrag)
        {
            ExecuteEvents.Execute<IEndDragHandler>(scrollRect, eventData, ExecuteEvents.endDragHandler);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
        // Both drag checks and ValidatePointerPosition measure from this point.
        pointerStartPosition = eventData.position;
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (isPointerDown)
        {
            isPointerDown = false;
            // No threshold crossing between press and release, so the release is handled as a
            // click.
            if (!canDrag)
            {
                //if it didn't drag, means it was a click
                Click();
            }
            else
            {
                ExecuteEvents.Execute<IEndDragHandler>(scrollRect, eventData, ExecuteEvents.endDragHandler);
            }
            canDrag = false;
        }
        base.OnPointerUp(eventData);
    }

    public void OnScroll(PointerEventData eventData)
    {
        ExecuteEvents.Execute<IScrollHandler>(scrollRect, eventData, ExecuteEvents.scrollHandler);
    }

    private void Click()
    {
        var hasPlayersInBoard = false;

        // Scans the chosen team's whole player list; any single player in the field makes the
        // confirmation dialog appear instead of applying at once.
        if (isHomeTeam)
        {
            for (int i = 0; i < BoardManager.m_CurrentBoardView.m_TeamView1.m_PlayerViewList.Count; i++)
            {
                if (BoardManager.m_CurrentBoardView.m_TeamView1.m_PlayerViewList[i].m_InField)
                    hasPlayersInBoard = true;
            }
        }
        else
        {
            for (int i = 0; i < BoardManager.m_CurrentBoardView.m_TeamView2.m_PlayerViewList.Count; i++)
            {
                if (BoardManager.m_CurrentBoardView.m_TeamView2.m_PlayerViewList[i].m_InField)
                    hasPlayersInBoard = true;
            }
        }

        if (hasPlayersInBoard)
        {
            applyFormationCallback = ApplyFormationConfirmationCallback;
            // Closes the top of the PopUpController stack first, so its close callback has run
            // before the dialog opens or the formation is applied.
            PopUpController.Instance.ClosePopUp();
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo,
                DravatiaText.Confirmation.REPOSITION_TEAM_TEXT, applyFormationCallback);
        }
        else
        {
            PopUpController.Instance.ClosePopUp();
            QuickFormationController.ApplyFormation(formationModel, isHomeTeam);
        }
    }


    /// <summary>
    /// True while the position is within clickMoveThreshold of pointerStartPosition on both axes.
    /// From (100, 100), (109, 95) gives true and (111, 100) gives false.
    /// </summary>
    bool ValidatePointerPosition(Vector2 position)
    {
        if (Mathf.Abs(position.x - pointerStartPosition.x) > clickMoveThreshold || Mathf.Abs(position.y - pointerStartPosition.y) > clickMoveThreshold)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs when the dialog closes; any result other than yes leaves the team as it is.
    /// </summary>
    public void ApplyFormationConfirmationCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            QuickFormationController.ApplyFormation(formationModel, isHomeTeam);
        }
    }
}
