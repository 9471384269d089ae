/*
 * Passes drag and scroll-wheel events from controls inside a row on to the parentScrollRect
 * object, so dragging over a button still scrolls the list. A drag is handed over only after the
 * pointer moves more than pointerDragThreshold vertically from where it went down; smaller moves
 * stay with the control. Once handed over, canDrag stays true until pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VerticalScrollItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject parentScrollRect;
    public float pointerDragThreshold = 10f;
    protected bool isPointerDown = false;
    protected bool canDrag = false;
    private Vector2 pointerDownPosition;

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // With the pointer down at y 100 and threshold 10, a begin-drag at y 106 is not passed on;
        // OnDrag takes over later.
        if (isPointerDown && Mathf.Abs(eventData.position.y - pointerDownPosition.y) > pointerDragThreshold)
        {
            canDrag = true;
            ExecuteEvents.Execute<IBeginDragHandler>(parentScrollRect, eventData, ExecuteEvents.beginDragHandler);
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        // The first move past the threshold sends a begin-drag to the parent, and later moves send
        // drag events.
        if(!canDrag && Mathf.Abs(eventData.position.y - pointerDownPosition.y) > pointerDragThreshold)
        {
            canDrag = true;
            ExecuteEvents.Execute<IBeginDragHandler>(parentScrollRect, eventData, ExecuteEvents.beginDragHandler);
        }
        else if(canDrag)
        {
            ExecuteEvents.Execute<IDragHandler>(parentScrollRect, eventData, ExecuteEvents.dragHandler);
        }
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if(canDrag)
        {
            ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect, eventData, ExecuteEvents.endDragHandler);
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
        // The reference point for the threshold in both begin-drag and drag.
        pointerDownPosition = eventData.position;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if(canDrag)
        {
            // canDrag is only cleared here, so each press starts without a forwarded drag.
            canDrag = false;
            if(parentScrollRect != null && parentScrollRect.gameObject != null)
            {
                ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
            }
        }
    }

    public virtual void OnScroll(PointerEventData eventData)
    {
        // Wheel scrolling is forwarded every time, with no threshold.
        ExecuteEvents.Execute<IScrollHandler>(parentScrollRect.gameObject, eventData, 
                                              ExecuteEvents.scrollHandler);
    }
}
