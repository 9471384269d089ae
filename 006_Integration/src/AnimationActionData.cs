/*
 * Holds every animation action and serves them by type or by the conditions of a frame. Initialize
 * must run before GetActionForId, because the lookup dictionary starts empty and is filled only
 * there.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationActionData", menuName = "Animation Action Data")]
public class AnimationActionData : ScriptableObject
{
	private Dictionary<AnimationAction.ACTION_TYPE, AnimationAction> hash = new Dictionary<AnimationAction.ACTION_TYPE, AnimationAction>();

	public AnimationAction[] actions;

	public void Initialize()
	{
		foreach (AnimationAction animationAction in actions)
		{
			// Add throws on a repeated key, so each type may appear only once in actions and
			// Initialize may run only once.
			hash.Add(animationAction.type, animationAction);
		}
	}

	/// <summary>
	/// Returns null for UNSET and NO_ACTION and for any type that is not in the dictionary.
	/// </summary>
	public AnimationAction GetActionForId(AnimationAction.ACTION_TYPE id)
	{
		if (id == AnimationAction.ACTION_TYPE.UNSET || id == AnimationAction.ACTION_TYPE.NO_ACTION)
		{
			return null;
		}
		AnimationAction value = null;
		hash.TryGetValue(id, out value);
		return value;
	}

	/// <summary>
	/// Collects the GK_BLOCK actions that pass HasGKConditions, in the order of the actions array.
	/// The list is empty when none fit.
	/// </summary>
	public List<AnimationAction> GetPossibleGKBlock(float distance, bool ballIsMissed, bool movesBackward, bool firstFrame, bool lastFrame, bool mayBeRebound)
	{
		List<AnimationAction> list = new List<AnimationAction>();
		foreach (AnimationAction animationAction in actions)
		{
			if (animationAction.triggeType == AnimationAction.TRIGGER_TYPE.GK_BLOCK && animationAction.HasGKConditions(distance, ballIsMissed, movesBackward, firstFrame, lastFrame, mayBeRebound))
			{
				list.Add(animationAction);
			}
		}
		return list;
	}

	/// <summary>
	/// Applies the same filter to every non-GK_BLOCK action, using HasConditions.
	/// </summary>
	public List<AnimationAction> GetPossibleAnimationActions(bool hasPossessionOnPreviousFrame, bool hasPossessionOnCurrentFrame, bool hasPosssessionOnNextFrame, bool movingOnPreviousFrame, bool movingOnCurrentFrame, bool firstFrame, bool lastFrame, bool isGKBlock)
	{
		List<AnimationAction> list = new List<AnimationAction>();
		foreach (AnimationAction animationAction in actions)
		{
			if (animationAction.triggeType != AnimationAction.TRIGGER_TYPE.GK_BLOCK && animationAction.HasConditions(hasPossessionOnPreviousFrame, hasPossessionOnCurrentFrame, hasPosssessionOnNextFrame, movingOnPreviousFrame, movingOnCurrentFrame, firstFrame, lastFrame, isGKBlock))
			{
				list.Add(animationAction);
			}
		}
		return list;
	}
}
