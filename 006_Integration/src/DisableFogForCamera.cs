/*
 * Turns global fog off only while the camera it sits on renders, then restores the fog setting it
 * found.
 */
using UnityEngine;


public class DisableFogForCamera : MonoBehaviour {
    bool revertFogState;

    void OnPreRender() {
        revertFogState = RenderSettings.fog;
        RenderSettings.fog = false;
    }

    void OnPostRender() {
        RenderSettings.fog = revertFogState;
    }
}
