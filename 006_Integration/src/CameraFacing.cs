/*
 * Each frame this turns the object to face or align with a camera, using the assigned one or
 * Camera.main when none is set. It can also shift another object vertically so this object's
 * collider rests on a ground collider. Activate switches the behaviour, and on deactivation it
 * restores either zero local rotation or the rotation captured at the last activation.
 */
using UnityEngine;

public class CameraFacing : MonoBehaviour 
{
    public enum Axis { up, down, left, right, forward, back, align };

    public Axis axis = Axis.forward;
	public bool reverseFace = false;
    public bool active = true;
    public bool originalRotationIs0 = false;
    public Collider groundTarget;
    public GameObject applyGroundToGameObject;
    public bool ground = false;

    bool justEnabled = false;

    public Camera lookAtCamera;

	Quaternion originalRotation;

	/// <summary>
	/// Returns the opposite unit vector for down, forward, back, left and right, while up and align
	/// get the default, Vector3.up.
	/// </summary>
	Vector3 GetOppAxies (Axis refAxis)
	{
		switch (refAxis) 
		{
		case Axis.down: 		return Vector3.up;
		case Axis.forward: 		return Vector3.back;
		case Axis.back: 		return Vector3.forward;
		case Axis.left: 		return Vector3.right;
		case Axis.right: 		return Vector3.left;
		}
		return Vector3.up;
	}

	/// <summary>
	/// Counterpart of GetOppAxies that returns the axis's own direction, with align falling to
	/// Vector3.up.
	/// </summary>
	public Vector3 GetAxis (Axis refAxis)
	{
		switch (refAxis) 
		{
		case Axis.down: 		return Vector3.down;
        case Axis.forward: return Vector3.forward;
        case Axis.back: return Vector3.back;
        case Axis.left: return Vector3.left;
        case Axis.right: return Vector3.right;
        }
		return Vector3.up;
	}

    public bool isActive()
    {
        return active;
    }

    /// <summary>
    /// The stored rotation is captured only on a false-to-true transition, and calls matching the
    /// current state return early, so they neither recapture nor restore it.
    /// </summary>
    public void Activate(bool activate)
    {
        if (activate == active)
        {
            return;
        }
        active = activate;
        if (activate)
        {
            originalRotation = transform.localRotation;
        }
        else if (originalRotationIs0)
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            transform.localRotation = originalRotation;
        }
    }

    public void Update()
	{
        if (!active)
        {
            return;
        }
        if (this.axis == Axis.align)
        {
            this.transform.rotation = (lookAtCamera == null) ? Camera.main.transform.rotation : lookAtCamera.transform.rotation;
        }
        else
        {
            // The target is one unit from this object along the camera-rotated axis. With the
            // default forward axis and reverseFace off, camera rotation times Vector3.back runs
            // against the camera's view direction, so LookAt turns this object's forward toward
            // the camera's side.
            Vector3 targetPos = transform.position + ((lookAtCamera == null) ? Camera.main.transform.rotation : lookAtCamera.transform.rotation) * ((this.reverseFace == true) ? GetAxis(this.axis) : this.GetOppAxies(this.axis));
            this.transform.LookAt(targetPos);
        }
        if (ground && groundTarget != null && applyGroundToGameObject)
        {
            Collider collider = gameObject.GetComponent<Collider>();
            if (collider != null)
            {
                // Gap between the ground's top and this collider's bottom. For example, ground top
                // 0 and collider bottom -0.3 give 0.3, which raises the other object by 0.3 so the
                // bottoms meet, while negative values lower it.
                float difference = groundTarget.bounds.max.y - collider.bounds.min.y;
                if (applyGroundToGameObject != null)
                {
                    applyGroundToGameObject.transform.position = new Vector3(applyGroundToGameObject.transform.position.x, applyGroundToGameObject.transform.position.y + difference, applyGroundToGameObject.transform.position.z);
                }
            }
        }
    }
}
