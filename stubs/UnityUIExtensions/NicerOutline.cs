// Stands in for NicerOutline of Unity UI Extensions (the rest of it that 006 uses is in its own
// source): an outline effect that is switched on and off and draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : UIBehaviour
    {
    }
}
