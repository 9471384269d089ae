/*
 * On each physics step, records the right and left foot bone positions relative to the root bone,
 * plus the root's world position, keeping the previous sample of each. isRightStepMovingForward
 * compares the right foot's change with the root's change between the last two samples, and
 * OnDrawGizmos draws both directions. Sampling happens only while all three bones are assigned.
 */
using UnityEngine;

public class PlayerFeetTrackSimple : MonoBehaviour
{

	public GameObject rightStepBone;
	public GameObject leftStepBone;
	public GameObject rootBone;

	public Vector3 currentRightStepPosition;
	public Vector3 currentLeftStepPosition;
	public Vector3 currentRootBonePosition;

	public Vector3 lastRightStepPosition = Vector3.zero;
	public Vector3 lastLeftStepPosition = Vector3.zero;
	public Vector3 lastRootBonePosition = Vector3.zero;

	[SerializeField] bool debugIsRightMovingForward;

	void FixedUpdate()
	{
		if(rightStepBone != null && leftStepBone != null && rootBone != null)
		{
			lastRightStepPosition = currentRightStepPosition;
			currentRightStepPosition = rightStepBone.transform.position - rootBone.transform.position;

			lastLeftStepPosition = currentLeftStepPosition;
			currentLeftStepPosition = leftStepBone.transform.position - rootBone.transform.position;

			lastRootBonePosition = currentRootBonePosition;
			currentRootBonePosition = rootBone.transform.position;
		}
	}

	public bool isRightStepMovingForward()
	{
		var stepMovement = (currentRightStepPosition - lastRightStepPosition);
		var rootMovement = (currentRootBonePosition - lastRootBonePosition);

		// A non-negative dot product means the foot moved along or across the root's motion; a
		// root that did not move gives 0, which also returns true.
		return Vector3.Dot(stepMovement, rootMovement) >= 0;
	}

	void OnDrawGizmos()
	{
		var stepMovement = (currentRightStepPosition - lastRightStepPosition);
		var rootMovement = (currentRootBonePosition - lastRootBonePosition);

		Gizmos.color = Color.red;
		Gizmos.DrawLine(rightStepBone.transform.position, rightStepBone.transform.position + stepMovement.normalized);

		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(rootBone.transform.position, rootBone.transform.position + rootMovement.normalized);

	}
}
