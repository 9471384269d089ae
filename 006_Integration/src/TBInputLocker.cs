/*
 * Watches pointer presses, drags and, when usePointerEnterLeave is set, enter and exit over a UI
 * graphic. It calls Unlock when the pointer is released outside or leaves without a press, and
 * Unlock turns the current camera object's drag, tap and pinch recognizers back on once lockCount
 * reaches zero. pointerInside and pointerInsideCount are static, so all instances share them.
 * ForceLock and ForceUnlock switch the recognizers directly and ignore the count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class TBInputLocker : MonoBehaviour,
    IBeginDragHandler, IEndDragHandler,
    IPointerDownHandler, IPointerUpHandler,
    IPointerExitHandler, IPointerEnterHandler {
    
    /// <summary>
    /// True between pointer down or drag start and the matching up or end, so leaving the graphic
    /// mid-press does not unlock.
    /// </summary>
    bool pointerDownOrDrag;
    [HideInInspector] static bool pointerInside;

    /// <summary>
    /// Enters minus exits across all instances. Example: entering B before leaving A gives 2 and
    /// then 1, so leaving A does not unlock.
    /// </summary>
    [HideInInspector] public static int pointerInsideCount = 0;

    private int lockCount;
    
    public bool usePointerEnterLeave = false;
    
    /// <summary>
    /// Pointer events reach this component only through a Graphic that is a raycast target, so
    /// without one it never receives input.
    /// </summary>
    void Awake() {
        
        var graphic = GetComponent<Graphic>();

        if (graphic == null || !graphic.raycastTarget) {
            Debug.LogWarning("TBInputLocker object needs a Graphic with raycastTarget enabled to work.", gameObject);
        }
    }

    /// <summary>
    /// Clears this instance's count; with enter/leave tracking it also resets the shared static
    /// state for every instance.
    /// </summary>
    public void OnDisable()
    {
        lockCount = 0;
        
        if (usePointerEnterLeave)
        {
            pointerInsideCount = 0;
            pointerInside = false;
            pointerDownOrDrag = false;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        pointerDownOrDrag = true;
        Lock();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        pointerDownOrDrag = false;
        // A release while still over the graphic keeps the board locked; leaving later triggers
        // Unlock through OnPointerExit.
        if (!pointerInside) Unlock();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (usePointerEnterLeave) {
            pointerInside = true;
            pointerInsideCount++;
            Lock();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (usePointerEnterLeave) {
            pointerInside = false;
            
            pointerInsideCount--;
            if (!pointerDownOrDrag && pointerInsideCount <= 0) Unlock();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownOrDrag = true;
        Lock();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pointerDownOrDrag = false;
        if (!pointerInside) Unlock();
    }

    private void Lock() {
    }

    /// <summary>
    /// Does nothing when there is no camera object. DragRecognizer and TapRecognizer must exist
    /// there, while PinchRecognizer is optional.
    /// </summary>
    public void Unlock()
    {
        GameObject touchBoardGameObject = Board3DManager.CurrentCameraGameObject;
        
        if (touchBoardGameObject) {
            lockCount--;
            if (lockCount == 0) {
                touchBoardGameObject.GetComponent<DragRecognizer>().enabled = true;
                touchBoardGameObject.GetComponent<TapRecognizer>().enabled = true;
                if (touchBoardGameObject.GetComponent<PinchRecognizer>()) touchBoardGameObject.GetComponent<PinchRecognizer>().enabled = true;
            }
        }
    }
    
    /// <summary>
    /// Turns off the recognizers no matter what lockCount holds; ForceUnlock turns them back on in
    /// the same way.
    /// </summary>
    public static void ForceLock()
    {
        GameObject touchBoardGameObject = Board3DManager.CurrentCameraGameObject;

        if (touchBoardGameObject) {
            touchBoardGameObject.GetComponent<DragRecognizer>().enabled = false;
            touchBoardGameObject.GetComponent<TapRecognizer>().enabled = false;

            if (touchBoardGameObject.GetComponent<PinchRecognizer>() != null)
            {
                touchBoardGameObject.GetComponent<PinchRecognizer>().enabled = false;
            }
        }
    }
    
    public static void ForceUnlock()
    {
        GameObject touchBoardGameObject = Board3DManager.CurrentCameraGameObject;
        
        if (touchBoardGameObject) {
            touchBoardGameObject.GetComponent<DragRecognizer>().enabled = true;
            touchBoardGameObject.GetComponent<TapRecognizer>().enabled = true;
            
            if (touchBoardGameObject.GetComponent<PinchRecognizer>())
            {
                touchBoardGameObject.GetComponent<PinchRecognizer>().enabled = true;
            }
        }
    }
}
