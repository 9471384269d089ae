// Stands in for the parts of the Google VR SDK for Unity that 006's own Gvr files name and don't
// hold: there is no headset or controller here, so these carry nothing.
using UnityEngine;

namespace Gvr.Internal
{
    public struct HeadsetState
    {
    }
}

public abstract class GvrBaseArmModel : MonoBehaviour
{
}

public class GvrControllerInputDevice
{
}
