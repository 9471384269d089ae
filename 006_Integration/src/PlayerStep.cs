/*
 * Records where each foot landed, together with an estimate of where that foot should land half a
 * step cycle ahead, and draws both sets as gizmo spheres. Update reads the player's speed and the
 * animator's current clips on layer 0 to compute estimatedStepCycleDistance, which Step uses when
 * a foot event arrives. While the static signalToClear stays set, every instance wipes its lists
 * in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStep : MonoBehaviour
{
	public Animated3DPlayer associatedPlayer;

	public Vector3 lastRightStepPosition;
	public Vector3 lastLeftStepPosition;

	public Animator animator;

	public AnimationInfo[] ac;

	[System.Serializable]
	public struct AnimationInfo
	{
		public string name;
		public float weight;
		public float timeDuration;
		public float speed;
		public Vector3 speed2;
	}
	
	public List<Vector3> estimatedLeftStepPosition = new List<Vector3>();
	public List<Vector3> estimatedRightStepPosition = new List<Vector3>();
	
	public List<Vector3> actualLeftSteps = new List<Vector3>();
	public List<Vector3> actualRightSteps = new List<Vector3>();
	

	public static bool signalToClear;

	public float gizmoSize = 0.5f;
	public float cycleEstimatedAnimationDuration;

	public Vector3 estimatedStepCycleDistance;
	public Vector2 currentSpeed;

	

	public void Start()
	{
		associatedPlayer = gameObject.GetComponent<Animated3DPlayer>();
		animator = gameObject.GetComponent<Animator>();
	}

	/// <summary>
	/// Foot 0 is left and any other value is right. The estimate adds half of the cycle distance,
	/// with x along the player's forward and z along its right. Start must have run first so that
	/// associatedPlayer is set.
	/// </summary>
	public void Step(int foot) //0 - left | 1 - right
	{
		if(foot == 0)
		{
			actualLeftSteps.Add(associatedPlayer.leftFootBone.transform.position);
			estimatedLeftStepPosition.Add(associatedPlayer.leftFootBone.transform.position + associatedPlayer.gameObject.transform.forward * estimatedStepCycleDistance.x/2f + associatedPlayer.gameObject.transform.right * estimatedStepCycleDistance.z/2f);
		}
		else
		{
			actualRightSteps.Add(associatedPlayer.rightFootBone.transform.position);
			estimatedRightStepPosition.Add(associatedPlayer.rightFootBone.transform.position + associatedPlayer.gameObject.transform.forward * estimatedStepCycleDistance.x/2f + associatedPlayer.gameObject.transform.right * estimatedStepCycleDistance.z/2f);
		}
	}

	public void Update()
	{
		currentSpeed = associatedPlayer.currentSpeed;
		// Reset each frame so that the weighted sum below starts from zero.
		cycleEstimatedAnimationDuration = 0;

		// While the flag is set, Update clears every frame and skips the estimate, so ac and
		// estimatedStepCycleDistance keep their last values.
		if(signalToClear)
		{
			Clear();
			return;
		}

		var clipInfo = animator.GetCurrentAnimatorClipInfo (0);
		if (clipInfo != null && clipInfo.Length > 0 && currentSpeed.magnitude > 0)
		{
			ac = new AnimationInfo[clipInfo.Length];
			for(int clipIndex = 0; clipIndex < clipInfo.Length; clipIndex++)
			{
				var clip = clipInfo [clipIndex];
				ac[clipIndex] = new AnimationInfo();
				ac[clipIndex].name = clip.clip.name;
				ac[clipIndex].weight = clip.weight;
				ac[clipIndex].timeDuration = clip.clip.length;
				ac[clipIndex].speed = clip.clip.apparentSpeed;
				ac[clipIndex].speed2 = clip.clip.averageSpeed;
				
				// A clip that repeats the previous one counts its length divided by 1.5, and every
				// term is weighted. Example: clip A (1.2 s, weight 0.5) followed by A again
				// (weight 0.5) gives 0.6 + 0.4 = 1.0 s.
				if(clipIndex > 0 && clipInfo[clipIndex-1].clip.name.Equals(clip.clip.name))
				{
					cycleEstimatedAnimationDuration += ac[clipIndex].timeDuration/1.5f*clip.weight;
				}
				else
				{
					cycleEstimatedAnimationDuration += ac[clipIndex].timeDuration*clip.weight;
				}
			}

			// Speed times the weighted duration, with speed.y mapped to z; for example, speed (0,
			// 2) and 1.0 s give (0, 0, 2).
			estimatedStepCycleDistance = new Vector3(currentSpeed.x*cycleEstimatedAnimationDuration, 0, currentSpeed.y*cycleEstimatedAnimationDuration);
		}
		else
		{
			// With no clips or zero speed there is no estimate, so Step places estimates at the
			// foot itself.
			ac = null;
			estimatedStepCycleDistance = Vector3.zero;
		}
	}

	/// <summary>
	/// Estimated left steps are yellow, estimated right steps blue, and actual steps of both feet
	/// green.
	/// </summary>
	void OnDrawGizmos()
	{
		if(estimatedLeftStepPosition.Count > 0)
		{
			Gizmos.color = Color.yellow;
			foreach(var estimatedLeftStep in estimatedLeftStepPosition)
			{
				Gizmos.DrawSphere(estimatedLeftStep, gizmoSize);
			}

		}

		if(actualLeftSteps.Count > 0)
		{
			foreach(var actualLeftStep in actualLeftSteps)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawSphere(actualLeftStep, gizmoSize);
			}
		}

		if(estimatedRightStepPosition.Count > 0)
		{
			Gizmos.color = Color.blue;
			foreach(var estimatedRightStep in estimatedRightStepPosition)
			{
				Gizmos.DrawSphere(estimatedRightStep, gizmoSize);
			}
		}

		if(actualRightSteps.Count > 0)
		{
			foreach(var actualRightStep in actualRightSteps)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawSphere(actualRightStep, gizmoSize);
			}
		}
	}

	public void Clear()
	{
		estimatedLeftStepPosition.Clear();
		actualLeftSteps.Clear();

		estimatedRightStepPosition.Clear();
		actualRightSteps.Clear();
	}
	
}
