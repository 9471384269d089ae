/*
 * Passes pointer, drag and scroll events from one child part of a board item to its parent
 * BoardScrollItem, and tags press and release with its ElementType. Begin-drag is passed on only
 * after a press and once the pointer has moved more than 10 px sideways. Drag, end-drag and scroll
 * are passed on every time. parentItem must be set before any event arrives, which
 * BoardScrollItem.SetUpItem does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoardScrollItemElement : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler {
	public enum ElementType {Thumb, Name, Copy, Delete, Other}

	public ElementType elementType;
	public BoardScrollItem parentItem;
	private Image image;
	[HideInInspector]
	public bool canDrag;

	protected bool isPointerDown;
	private float pointerDragThreshold = 10f;	//px
	private Vector2 pointerDownPosition;
	
	/// <summary>
	/// The Image is fetched on first use and cached after that.
	/// </summary>
	public void SetRaycastTarget(bool active) {
		if (image == null) {
			image = GetComponent<Image>();
		}
		image.raycastTarget = active;
	}
	
	public virtual void OnPointerUp(PointerEventData eventData) {
		isPointerDown = false;
		parentItem.OnElementPointerUp(eventData, elementType);
	}

	public virtual void OnBeginDrag (PointerEventData eventData) {
		// Only horizontal movement counts: a 15 px sideways move starts a drag, but a purely
		// vertical move never does.
		if (isPointerDown && Mathf.Abs(eventData.position.x - pointerDownPosition.x) > pointerDragThreshold) {
			parentItem.OnBeginDrag(eventData);
		}
	}
	
	public virtual void OnDrag (PointerEventData eventData) {
		parentItem.OnDrag(eventData);
	}
	
	public virtual void OnEndDrag (PointerEventData eventData) {
		parentItem.OnEndDrag(eventData);
	}

	public virtual void OnPointerDown (PointerEventData eventData) {
		isPointerDown = true;
		pointerDownPosition = eventData.position;
		parentItem.OnElementPointerDown(eventData, elementType);
	}
	
	public virtual void OnScroll (PointerEventData eventData) {
		parentItem.OnScroll(eventData);
	}
}
