// Stand-in for UnityEngine.UI.ScrollRect: keeps its settings and normalized positions. A drag or scroll wheel
// event moves the content by its delta along the enabled axes; nothing moves on by inertia.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float elasticity { get; set; } = 0.1f;
        public float scrollSensitivity { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }

        public void StopMovement() { }

        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnEndDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) { Move(eventData.delta); }
        public void OnScroll(PointerEventData eventData) { Move(eventData.scrollDelta * scrollSensitivity); }

        private void Move(Vector2 delta)
        {
            if (content != null && IsActive())
                content.anchoredPosition += new Vector2(horizontal ? delta.x : 0f, vertical ? delta.y : 0f);
        }
    }
}
