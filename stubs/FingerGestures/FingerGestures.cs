// Stands in for FingerGestures (touch gestures, W. Ravaine) and its toolbox orbit camera TBOrbit:
// no touch or pointer input arrives, so no gesture is recognised; the recognisers are switched on
// and off, the gestures carry what they are given, and the orbit keeps its camera values.
using UnityEngine;

public static class FingerGesturesExtensions
{
    // The stand-in has no screen to ask for its density: a desktop's 96 dots an inch.
    private const float DPI = 96f;

    public static float Centimeters(this float pixels)
    {
        return pixels / DPI * 2.54f;
    }
}

public class DragGesture
{
    public Vector2 DeltaMove { get; set; }
}

public class TapGesture
{
    public Vector2 Position { get; set; }
}

public class GestureRecognizer : MonoBehaviour
{
}

public class DragRecognizer : GestureRecognizer
{
}

public class TapRecognizer : GestureRecognizer
{
}

public class PinchRecognizer : GestureRecognizer
{
}

// The ideal values are where the camera is headed, the others where it is; with no input they are
// only what callers set.
public class TBOrbit : MonoBehaviour
{
    public Transform target;
    public bool followCamera;
    public bool allowPinchZoom = true;
    public bool externallySet;
    public Vector3 panOffset;

    private float startYaw, startPitch, startDistance;
    private Vector3 startPanOffset;

    public float yaw { get; set; }
    public float pitch { get; set; }
    public float distance { get; set; }
    public float IdealYaw { get; set; }
    public float IdealPitch { get; set; }
    public float IdealDistance { get; set; }
    public Vector3 IdealPanOffset { get; set; }

    public Vector3 PanOffset
    {
        get { return panOffset; }
    }

    public static bool IsPointerOverUIObject()
    {
        return false;
    }

    void Start()
    {
        startYaw = IdealYaw = yaw;
        startPitch = IdealPitch = pitch;
        startDistance = IdealDistance = distance;
        startPanOffset = IdealPanOffset = panOffset;
    }

    // Back to the values the camera started with.
    public void ResetCameraParameters()
    {
        yaw = IdealYaw = startYaw;
        pitch = IdealPitch = startPitch;
        distance = IdealDistance = startDistance;
        panOffset = IdealPanOffset = startPanOffset;
    }

    // A move on the screen as a move over the ground, turned by the camera's yaw.
    public Vector3 panningPlaneProjection(Vector2 move)
    {
        return Quaternion.Euler(0f, yaw, 0f) * new Vector3(move.x, 0f, move.y);
    }
}
