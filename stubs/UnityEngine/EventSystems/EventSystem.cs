// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's one event system, which keeps the selected
// object. No input arrives here, so it sends nothing of its own.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;

        // The app's scenes hold one; as scenes are not loaded here, it is made the first time it is asked for.
        public static EventSystem current
        {
            get
            {
                if (currentSystem == null)
                    currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
                return currentSystem;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        // Tells the controls of the object left, then those of the object selected, as the engine does.
        public void SetSelectedGameObject(GameObject selected)
        {
            GameObject left = currentSelectedGameObject;
            if (left == selected)
                return;
            currentSelectedGameObject = selected;
            Notify(left, false);
            Notify(selected, true);
        }

        private static void Notify(GameObject target, bool selected)
        {
            if (target != null)
                foreach (Selectable s in target.GetComponents<Selectable>())
                    s.SelectionChanged(selected);
        }

        // Nothing is drawn, so nothing is found under the pointer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }
}
