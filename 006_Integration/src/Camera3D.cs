using UnityEngine;

/// <summary>
/// Base of the 3D board cameras: what the camera follows, or, in the eye view, whose viewpoint it
/// takes.
/// </summary>
public class Camera3D : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// The eye view puts the camera where referenceCamera is, looking its way; otherwise the camera
    /// only takes the new target to follow.
    /// </summary>
    public virtual void SetNewTarget(Transform newTarget, bool eye = false, Transform referenceCamera = null, bool smooth = false)
    {
        target = newTarget;
        if (eye && referenceCamera != null)
        {
            transform.position = referenceCamera.position;
            transform.rotation = referenceCamera.rotation;
        }
    }
}
