/*
 * Lists what an input module's controller provides to pointer logic: the event system, a raycast
 * cache, activation, and root and raycast lookup. It also declares a handler for pointer-hover
 * events.
 */
using Gvr.Internal;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public interface IGvrInputModuleController {
    EventSystem eventSystem { get; }
    List<RaycastResult> RaycastResultCache { get; }
    bool ShouldActivate();
    void Deactivate();
    GameObject FindCommonRoot(GameObject g1, GameObject g2);
    BaseEventData GetBaseEventData();
    RaycastResult FindFirstRaycast(List<RaycastResult> candidates);
}

public interface IGvrPointerHoverHandler : IEventSystemHandler {
    void OnGvrPointerHover(PointerEventData eventData);
}
