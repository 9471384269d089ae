/*
 * One entry of a ComboBox. It tells a tap from a drag and forwards drags and wheel scrolling to
 * the parent's ScrollRect, so the list can scroll while the pointer is over an item. A press
 * records where it started. Movement beyond clickMoveThreshold starts dragging the ScrollRect. A
 * release without such movement counts as a click and reports itemValue. Setting isInteractable to
 * false blocks all of this.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ComboBoxItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IScrollHandler {
	
	public bool isInteractable = true;
	public ComboBox parentComboBox;
	public object itemValue;

	private bool isPointerDown;
	private bool canDrag;

	private Vector2 pointerStartPosition;

	/// <summary>
	/// The threshold is checked in screen pixels on each axis separately. For example, from a press
	/// at (100, 100), a pointer at (105, 112) exceeds it on y and starts a drag.
	/// </summary>
	private float clickMoveThreshold = 10;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (isInteractable && isPointerDown) {
			if (Mathf.Abs (eventData.position.x - pointerStartPosition.x) > clickMoveThreshold || Mathf.Abs (eventData.position.y - pointerStartPosition.y) > clickMoveThreshold) {
				canDrag = true;
				ExecuteEvents.Execute (parentComboBox.comboScroll.gameObject, eventData, ExecuteEvents.beginDragHandler);
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (isInteractable && canDrag) {
			ExecuteEvents.Execute (parentComboBox.comboScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (isInteractable) {
			if (!canDrag) {
				if (Mathf.Abs (eventData.position.x - pointerStartPosition.x) > clickMoveThreshold || Mathf.Abs (eventData.position.y - pointerStartPosition.y) > clickMoveThreshold) {
					canDrag = true;
					ExecuteEvents.Execute (parentComboBox.comboScroll.gameObject, eventData, ExecuteEvents.beginDragHandler);
					// The event that crosses the threshold only begins the drag; drag events are
					// forwarded starting with the next one.
					return;
				}
			}

			if (canDrag) {
				ExecuteEvents.Execute (parentComboBox.comboScroll.gameObject, eventData, ExecuteEvents.dragHandler);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (isInteractable) {
			isPointerDown = true;
			pointerStartPosition = eventData.position;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (isInteractable && isPointerDown) {
			isPointerDown = false;

			if (!canDrag) {
				Click ();
			} else {
				ExecuteEvents.Execute(parentComboBox.comboScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
			}

			canDrag = false;
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{

	}

	public void OnScroll(PointerEventData eventData)
	{
		if (isInteractable) {
			ExecuteEvents.Execute(parentComboBox.comboScroll.gameObject, eventData, ExecuteEvents.scrollHandler);
		}
	}

	protected virtual void Click() {
		if (isInteractable) {
			parentComboBox.ComboItemClicked (itemValue);
		}
	}
}
