/*
 * A team list button that tells a press from a drag. Pointer down records the position. Once
 * vertical travel exceeds pointerDragThreshold, drag events are forwarded to parentScroll so the
 * list scrolls instead. Pointer up either ends the forwarded drag or, if none began, selects the
 * team through ItemClicked. OnPointerClick is left empty, so clicks only come from pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TeamScrollItem : DualButton
    , IBeginDragHandler
    , IEndDragHandler
    , IDragHandler
    , IScrollHandler
{
	/// <summary>
	/// Compared only against y travel in event positions, so sideways movement never starts a drag.
	/// </summary>
	private float pointerDragThreshold = 10;
	

    public LoadTeamsDialogController loadTeamsController;
    public GameObject parentScroll;     // The scroll rect that holds the scroll items

    public TeamModel teamModel;
    public int itemIndex;

    public Image starImage;
    public void ItemClicked()
    {
        // An already active item ignores further clicks, so TeamSelected is not called again for
        // it.
        if (buttonState != ButtonState.active)
        {
            loadTeamsController.TeamSelected(itemIndex);
            ActivateButton();
        }
    }
    public void SetText()
    {
        buttonText.text = teamModel.m_TeamName;
    }

    public void SetStar(bool active)
    {
        starImage.gameObject.SetActive(active);
    }

    #region handle drag
    private bool isPointerDown;
	private bool canDrag;
	private Vector2 pointerDownPosition;
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (isPointerDown && Mathf.Abs(eventData.position.y - pointerDownPosition.y) > pointerDragThreshold)
		{
			canDrag = true;
            ExecuteEvents.Execute<IBeginDragHandler>(parentScroll, eventData, ExecuteEvents.beginDragHandler);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{	
		// Also starts forwarding here, in case OnBeginDrag fired before the threshold was passed.
		if (!canDrag && Mathf.Abs(eventData.position.y - pointerDownPosition.y) > pointerDragThreshold)
		{
			canDrag = true;
			ExecuteEvents.Execute<IBeginDragHandler>(parentScroll, eventData, ExecuteEvents.beginDragHandler);
		}
		else if (canDrag)
		{
			ExecuteEvents.Execute<IDragHandler>(parentScroll, eventData, ExecuteEvents.dragHandler);
		}
	}

    public void OnEndDrag(PointerEventData eventData)
	{
		if (canDrag)
        {
            ExecuteEvents.Execute<IEndDragHandler>(parentScroll, eventData, ExecuteEvents.endDragHandler);
        }
	}
	
	public override void OnPointerDown(PointerEventData eventData)
	{
		isPointerDown = true;
		pointerDownPosition = eventData.position;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		isPointerDown = false;
	
		// canDrag is reset here, so the next press starts as a click until it moves far enough.
		if (canDrag)
		{
			canDrag = false;
			ExecuteEvents.Execute<IEndDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
		}
		else
		{
            ItemClicked();
		}
	}
    
	public override void OnPointerClick(PointerEventData eventData)
	{
	}

	public void OnScroll(PointerEventData eventData)
	{
		ExecuteEvents.Execute<IScrollHandler>(parentScroll.gameObject, eventData, ExecuteEvents.scrollHandler);
	}
    #endregion
}
