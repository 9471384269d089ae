/*
 * Lets a UI element be dragged within its parent's rectangle. At drag start it records the offset
 * between its own position and the pointer in the parent's local space. Each drag event then
 * places it at pointer plus offset and clamps it so its rect stays inside the parent's rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragableUI : MonoBehaviour, IBeginDragHandler, IDragHandler {
    RectTransform rectTransform;
    RectTransform dragArea;
    Vector2 offset;

    void Awake() {
        rectTransform = (RectTransform)transform;
    }

    public void OnBeginDrag(PointerEventData data) {
        // The parent is read here at each drag start, so OnDrag relies on OnBeginDrag having run
        // first.
        dragArea = (RectTransform)this.transform.parent;
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(dragArea, data.position, data.pressEventCamera, out localPoint);
        offset = rectTransform.localPosition - (Vector3)localPoint;

    }

    public void OnDrag(PointerEventData data) {
        Vector2 localPoint;
        // If the pointer can't be mapped into the parent's plane the position is left as is, but
        // it is still clamped.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(dragArea, data.position, data.pressEventCamera, out localPoint)) {
            rectTransform.localPosition = localPoint + offset;
        }
        ClampToArea();
    }

    void ClampToArea() {
        Vector3 pos = rectTransform.localPosition;

        // The parent's corners minus the child's own rect corners give the range of local
        // positions that keeps every edge of the child inside the parent.
        Vector3 minPosition = dragArea.rect.min - rectTransform.rect.min;
        Vector3 maxPosition = dragArea.rect.max - rectTransform.rect.max;

        pos.x = Mathf.Clamp(rectTransform.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(rectTransform.localPosition.y, minPosition.y, maxPosition.y);

        rectTransform.localPosition = pos;
    }
}
