/*
 * Base class for items in a DraggableScrollRect that tells taps, long presses and drags apart.
 * Inside the scroll, a press starts a timer that Update advances. Passing LONG_PRESS_THRESHOLD
 * hands the item to the scroll through OnItemLongPressed. Moving more than DRAG_THRESHOLD pixels
 * along the scroll's axis instead sends begin, drag and end events to the scroll's own object, so
 * the list scrolls. A release below the threshold becomes OnPointerUpClick. In the outOfScroll
 * state the item follows the mouse, and a release is reported through OnItemReleased.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableScrollItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler {

	public enum ItemState {inScroll, outOfScroll};
	public ItemState state;

	public DraggableScrollRect parentScrollRect;
	protected float DRAG_THRESHOLD = 10;
	
	private Vector2 pointerDownPosition;
	private bool isPointerDown;
	private bool isOutOfThreshold = false;
	
	private float timeCount = 0f;
	protected float LONG_PRESS_THRESHOLD = 1f;	//seconds
	private bool isCountingTime = false;
	/// <summary>
	/// This stays true unless SetParentScrollRect is called, so items whose parentScrollRect is set
	/// directly measure movement along x.
	/// </summary>
	private bool isHorizontal = true;

	private Image image;

	void Update () {
		if (state == ItemState.inScroll) {
			if (isCountingTime) {
				timeCount += Time.deltaTime;
				if (timeCount > LONG_PRESS_THRESHOLD) {
					OnLongPress();
				}
			}
		}
		else if (state == ItemState.outOfScroll) {
			// The mouse's screen position is turned into a world point through the UI camera, and
			// only the item's x and y are moved there.
			Vector2 itemMouseWorldPosition = UIUtils.uiCamera.ScreenToWorldPoint(Input.mousePosition);
			transform.SetPositionXY (itemMouseWorldPosition);
		}
	}

	protected virtual void OnLongPress() {
		// The timer stops here, so a long press fires once for each press.
		isCountingTime = false;
		parentScrollRect.OnItemLongPressed(this);
	}
	
	public void SetParentScrollRect(DraggableScrollRect scrollRect) {
		parentScrollRect = scrollRect;
		isHorizontal = scrollRect.horizontal;
	}

	protected virtual void OnPointerUpClick() {
	}
	
	#region IPointerDownHandler implementation
	
	public virtual void OnPointerDown (PointerEventData eventData) {
		isPointerDown = true;
		isCountingTime = true;
		timeCount = 0;
		pointerDownPosition = eventData.position;
	}
	
	#endregion
	
	#region IPointerUpHandler implementation
	
	/// <summary>
	/// Inside the scroll, a tracked press either ends the drag it started or counts as a click. A
	/// release with no tracked press, or any release outside the scroll, is reported to the scroll
	/// as a released item.
	/// </summary>
	public virtual void OnPointerUp (PointerEventData eventData) {
		if (state == ItemState.inScroll) {
			if (isPointerDown) {
				isPointerDown = false;
				isCountingTime = false;
				timeCount = 0f;
				
				if (isOutOfThreshold) {
					isOutOfThreshold = false;
					ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
				}
				else {
					OnPointerUpClick();
				}
			}
			else {
				parentScrollRect.OnItemReleased();
			}
		}
		else {
			parentScrollRect.OnItemReleased();
		}
	}
	
	#endregion
	
	#region IPointerEnterHandler implementation
	
	public void OnPointerEnter (PointerEventData eventData)
	{
		parentScrollRect.PointerEnteredItem(this);
	}
	
	#endregion
	
	#region IBeginDragHandler implementation
	
	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		// Begin-drag can arrive before this item's own threshold is passed; in that case OnDrag
		// keeps checking and starts the scroll's drag later.
		if (state == ItemState.inScroll && isPointerDown) {
			SetIfOutOfThreshold(eventData.position);
			if (isOutOfThreshold) {
				isCountingTime = false;
				ExecuteEvents.Execute<IBeginDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.beginDragHandler);
			}
		}
	}
	
	#endregion
	
	#region IDragHandler implementation
	
	public virtual void OnDrag (PointerEventData eventData)
	{
		if (state == ItemState.inScroll) {
			// Any drag event cancels the long-press timer, even one below the threshold.
			isCountingTime = false;
			
			if (!isOutOfThreshold) {
				SetIfOutOfThreshold(eventData.position);
				if (isOutOfThreshold) {
					ExecuteEvents.Execute<IBeginDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.beginDragHandler);
				}
			}
			else {
				ExecuteEvents.Execute<IDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.dragHandler);
			}
		}
	}
	
	#endregion
	
	#region IEndDragHandler implementation
	
	public virtual void OnEndDrag (PointerEventData eventData) {
		if (state == ItemState.inScroll && isOutOfThreshold) {
			ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
		}
	}

	#endregion

	#region IScrollHandler implementation

	public virtual void OnScroll (PointerEventData eventData) {
		if (state == ItemState.inScroll) {
			ExecuteEvents.Execute<IScrollHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.scrollHandler);
		}
	}

	#endregion

	private void SetIfOutOfThreshold(Vector2 position) {
		// With the press at x=100, a pointer at 108 is 8 px away and stays below the threshold; at
		// 115 it is 15 px away and counts as a drag.
		float originalPosition = isHorizontal ? pointerDownPosition.x : pointerDownPosition.y;
		float newPosition = isHorizontal ? position.x : position.y;
		isOutOfThreshold = Mathf.Abs(originalPosition - newPosition) > DRAG_THRESHOLD;
	}

	public virtual void SetImageRaycastTarget(bool active) {
		if (image == null) {
			image = GetComponent<Image>();
		}
		image.raycastTarget = active;
	}
}
