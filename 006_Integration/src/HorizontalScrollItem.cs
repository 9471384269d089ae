/*
 * Forwards drag and scroll events from a list item to parentScrollRect, so the list scrolls only
 * once the pointer has moved sideways past a threshold since it went down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HorizontalScrollItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject parentScrollRect;
    protected bool isPointerDown;
    /// <summary>
    /// Measured in screen pixels of pointer travel.
    /// </summary>
    private float pointerDragThreshold = 10f;
    public bool canDrag;
    private Vector2 pointerDownPosition;

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // Only horizontal distance counts; vertical motion alone never starts a forwarded drag.
        if(isPointerDown && Mathf.Abs(eventData.position.x - pointerDownPosition.x) > pointerDragThreshold)
        {
            canDrag = true;
            ExecuteEvents.Execute<IBeginDragHandler>(parentScrollRect, eventData, ExecuteEvents.beginDragHandler);
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        // A drag that did not qualify at its start can still qualify later, and then the parent
        // gets its begin event first.
        if(!canDrag && Mathf.Abs(eventData.position.x - pointerDownPosition.x) > pointerDragThreshold)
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
        pointerDownPosition = eventData.position;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if(canDrag)
        {
            // canDrag is only reset here, when the pointer lifts.
            canDrag = false;
            ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
        }
    }

    public virtual void OnScroll(PointerEventData eventData)
    {
        // Wheel scrolling is always forwarded.
        ExecuteEvents.Execute<IScrollHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.scrollHandler);
    }
}
