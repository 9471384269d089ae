/*
 * Pins this transform to a reference target's position every frame. On an animated board, a tap or
 * click release toggles frame playback on AnimatedBoard3DManager. SetReferenceTarget supplies the
 * target. Update tolerates a null target, but ResetToTargetPosition reads it directly, so it needs
 * the target set first.
 */
using UnityEngine;

public class CardboardCamera3D : MonoBehaviour {

    Transform target;

    public Camera vrCardboardCamera;

    public GameObject previousCamera3D;
    public Transform playerTarget;

    public void SetReferenceTarget(Transform aTarget, Transform aPlayerTarget)
    {
        target = aTarget;
        playerTarget = aPlayerTarget;
    }

    public void ResetToTargetPosition(bool applyAngle = true)
    {
        transform.position = target.transform.position;
        if (applyAngle)
        {
            // Copies the target's world rotation, then keeps only the local yaw, so pitch and roll
            // relative to the parent become zero.
            transform.eulerAngles = new Vector3(target.eulerAngles.x, target.eulerAngles.y, target.eulerAngles.z);
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }

    public void Update()
    {
        if (target != null)
        {
            transform.position = target.transform.position;
        }

        ProcessInput();
    }

    void ProcessInput()
    {
		if (BoardManager.IsCurrentBoardAnimated ()) {
			if ((Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp (0)) {
				// A release while idle plays every frame from 0 to numberOfFrames - 1; a release
				// during playback stops and rewinds to frame 0.
				if (!AnimatedBoard3DManager.instance.isPlaying) {
					StartCoroutine (AnimatedBoard3DManager.instance.PlayFrameInterval (0, AnimatedBoard3DManager.numberOfFrames - 1));

				} else {
					AnimatedBoard3DManager.instance.StopAnimation ();
					AnimatedBoard3DManager.instance.SetFrame (0);
				}
			}
		}
    }
}
