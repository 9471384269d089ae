/*
 * Inspector data for a pose button: pose index and animation action type.
 */
using UnityEngine;

public class PoseButton : MonoBehaviour
{
	public int poseIndex;

	public AnimationAction.ACTION_TYPE animatedActionType = AnimationAction.ACTION_TYPE.UNSET;
}
