/*
 * Describes the animations a board player can perform and decides which of them fit a given
 * moment. FrameTime holds per-action timing and ball tuning, and AnimationAction holds an action's
 * type, trigger kind, clips and matching rules. HasConditions matches possession and movement
 * actions, while HasGKConditions and CanGKActionBeSetAutomatically match goalkeeper blocks by shot
 * distance. Both kinds of check apply the same first-frame and last-frame gate.
 */
using System;
using UnityEngine;

[Serializable]
public class SetValueTrigger
{
	public enum SetValueTriggerTypes
	{
		AERIAL_BALL,
		INITIAL_BALL_HEIGHT,
		FINAL_BALL_HEIGHT
	}

	public float? floatValue;

	public bool? boolValue = false;
}

[Serializable]
public class FrameTime
{
	public float antecipationTime;

	public float antecipationTime8bit = -1;

	public float delayTime;

	public float inPlayerSpeed;

	public float actionSpeed;

	public float outPlayerSpeed;

	public bool hasInSpeed = true;

	public bool hasActionSpeed = true;

	public bool hasOutSpeed = true;

	public bool holdsBallInTheBeginning;

	public bool holdsBallInTheEnd;

	public bool isGoalkeeperRebound;

	public Vector2 positionOffeset;

	public Vector2 positionOffeset8bit = new Vector2(-1, -1);

	public AnimationAction.BALL_OFFSET_DIRECTION ballOffsetDirection;

	public float ballAntecipationTime;

	public float ballAntecipationTime8bit = -1;

	public float GetAntecipationTime
	{
		get
		{
			// The eight-bit value replaces antecipationTime only in eight-bit mode and only when
			// it was set, since the default of -1 means no override.
			if (Board3DManager.instance.inEightBitMode && antecipationTime8bit != -1)
			{
				return antecipationTime8bit;
			}
			return antecipationTime;
		}
	}
}

[Serializable]
public class AnimationAction
{
	/// <summary>
	/// The values are explicit, so reordering members does not change a stored type.
	/// AnimationActionData.GetActionForId maps both NO_ACTION and UNSET to null.
	/// </summary>
	public enum ACTION_TYPE
	{
		HEADER_JUMP = 0,
		TACKLE = 1,
		PASS = 2,
		BLOCK_DEFENDING = 3,
		CELEBRATION = 4,
		PEDALADA = 5,
		GK_BLOCK_FEET = 6,
		GK_BLOCK_SCOOP = 7,
		GK_BLOCK_DIVE = 8,
		GK_BLOCK_DIVE_MISS = 9,
		GK_PASS_GROUND_ACTION = 10,
		GK_BLOCK_SCOOP_HOLD = 11,
		GK_BLOCK_CATCH_BELLY_HOLD = 12,
		GK_BLOCK_CATCH_HIGH_HOLD = 13,
		GK_BLOCK_CROSS_HOLD = 14,
		GK_REBOUND_HIGUITA = 15,
		GK_BLOCK_CROSS_REBOUND = 16,
		GK_BLOCK_DIVE_REBOUND = 17,
		GK_BLOCK_X_REBOUND = 18,
		GK_BLOCK_MISS_HIGH = 19,
		GK_BLOCK_DIVE_MEDIUM_HOLD = 20,
		GK_BLOCK_DIVE_HIGH_HOLD = 21,
		NO_ACTION = 998,
		UNSET = 999
	}

	public enum BALL_OFFSET_DIRECTION
	{
		PLAYER_FORWARD,
		PLAYER_PATH
	}

	public enum TRIGGER_TYPE
	{
		ACTION,
		PASS,
		GK_BLOCK,
		NONE = 999
	}

	public ACTION_TYPE type = ACTION_TYPE.UNSET;

	public ACTION_TYPE eightBitFallback = ACTION_TYPE.UNSET;

	public AnimationAction eightBitFallbackCache;

	/// <summary>
	/// GK_BLOCK actions are matched only by the goalkeeper checks, because HasConditions returns
	/// false for them and AnimationActionData filters each list by this field.
	/// </summary>
	public TRIGGER_TYPE triggeType = TRIGGER_TYPE.NONE;

	public string animationStateName;

	public float ballHeight = -1f;

	public BallHeightForModelAction[] actionHeight;

	public FrameTime ActionFrameSetup;

	public AnimationClip animationClip;

	public AnimationClip staticClip;

	public AnimationConditions[] actionConditions;

	public GKBlockingConditions[] gkBlockingConditions;

	public bool isAerialAction;

	public bool canBeSetAutomatically;

	public int priority;

	/// <summary>
	/// By default an action may be chosen on the first frame but not on the last. Both flags feed
	/// the gate at the start of HasConditions and HasGKConditions.
	/// </summary>
	public bool appliableToFirstFrame = true;

	public bool appliableToLastFrame;

	/// <summary>
	/// Passes the frame and rebound gate, then returns true on the first GKBlockingConditions entry
	/// whose miss flag equals missesBall and whose distance band holds distance. It returns false
	/// if no entry matches. An empty array leaves the flag true, so the action then fits any
	/// distance.
	/// </summary>
	public bool HasGKConditions(float distance, bool missesBall, bool movingBackward, bool firstFrame, bool lastFrame, bool mayBeRebound)
	{
		bool flag = true;
		flag = !firstFrame || (firstFrame && appliableToFirstFrame);
		flag = flag && (!lastFrame || (lastFrame && appliableToLastFrame));
		// Rebound actions are allowed only when the caller says a rebound may happen, and
		// non-rebound actions ignore mayBeRebound.
		flag = flag && (!ActionFrameSetup.isGoalkeeperRebound || (ActionFrameSetup.isGoalkeeperRebound && mayBeRebound));
		if (!flag)
		{
			return flag;
		}
		foreach (GKBlockingConditions gKBlockingConditions in gkBlockingConditions)
		{
			flag = true;
			flag = gKBlockingConditions.missesBall == missesBall;
			// The bounds scale by SPORT_DISTANCE_MULTIPLIER (M). The upper side passes within
			// maxDistance, when maxDistance is -1 (no cap), or within extendedDistance. Example:
			// min 1, max 3 and extended 5 accept a distance of 4M through the extended bound.
			flag = flag && distance >= gKBlockingConditions.minDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER && (distance <= gKBlockingConditions.maxDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER || gKBlockingConditions.maxDistance == -1f || distance <= gKBlockingConditions.extendedDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER);
			if (flag)
			{
				return flag;
			}
		}
		return flag;
	}

	/// <summary>
	/// Uses the same first-match rule as HasGKConditions but skips the frame gate. The first
	/// matching entry returns true only if distance is within maxDistance (or maxDistance is -1)
	/// and canBeSetAutomatically is set. In the example above, 4M matches but is not set
	/// automatically. No match, or an empty array, gives false.
	/// </summary>
	public bool CanGKActionBeSetAutomatically(float distance, bool missesBall)
	{
		foreach (GKBlockingConditions gKBlockingConditions in gkBlockingConditions)
		{
			if (gKBlockingConditions.missesBall == missesBall && distance >= gKBlockingConditions.minDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER && (distance <= gKBlockingConditions.maxDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER || gKBlockingConditions.maxDistance == -1f || distance <= gKBlockingConditions.extendedDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER))
			{
				return (distance <= gKBlockingConditions.maxDistance * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER || gKBlockingConditions.maxDistance == -1f) && canBeSetAutomatically;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the gate passes and any AnimationConditions entry matches. Within an
	/// entry, each field not set to ANY must agree with its argument: YES needs true and NO needs
	/// false. An empty array returns true, and a non-empty array with no match returns false.
	/// </summary>
	public bool HasConditions(bool hasPossessionOnPreviousFrame, bool hasPossessionOnCurrentFrame, bool hasPosssessionOnNextFrame, bool movingOnPreviousFrame, bool movingOnCurrentFrame, bool firstFrame, bool lastFrame, bool isGKBlock)
	{
		bool flag = true;
		flag = !firstFrame || (firstFrame && appliableToFirstFrame);
		flag = flag && (!lastFrame || (lastFrame && appliableToLastFrame));
		if (!flag)
		{
			return flag;
		}
		if (triggeType == TRIGGER_TYPE.GK_BLOCK)
		{
			return false;
		}
		foreach (AnimationConditions animationConditions in actionConditions)
		{
			flag = true;
			if (flag && animationConditions.movementOnPreviousFrame != AnimationConditions.CONDITION_VALUE.ANY)
			{
				flag = ((animationConditions.movementOnPreviousFrame == AnimationConditions.CONDITION_VALUE.YES && movingOnPreviousFrame) || (animationConditions.movementOnPreviousFrame == AnimationConditions.CONDITION_VALUE.NO && !movingOnPreviousFrame));
			}
			if (flag && animationConditions.movementOnCurrentFrame != AnimationConditions.CONDITION_VALUE.ANY)
			{
				flag = ((animationConditions.movementOnCurrentFrame == AnimationConditions.CONDITION_VALUE.YES && movingOnCurrentFrame) || (animationConditions.movementOnCurrentFrame == AnimationConditions.CONDITION_VALUE.NO && !movingOnCurrentFrame));
			}
			if (flag && animationConditions.possessionOnStartOfPreviousFrame != AnimationConditions.CONDITION_VALUE.ANY)
			{
				flag = ((animationConditions.possessionOnStartOfPreviousFrame == AnimationConditions.CONDITION_VALUE.YES && hasPossessionOnPreviousFrame) || (animationConditions.possessionOnStartOfPreviousFrame == AnimationConditions.CONDITION_VALUE.NO && !hasPossessionOnPreviousFrame));
			}
			if (flag && animationConditions.possessionOnCurrentFrame != AnimationConditions.CONDITION_VALUE.ANY)
			{
				flag = ((animationConditions.possessionOnCurrentFrame == AnimationConditions.CONDITION_VALUE.YES && hasPossessionOnCurrentFrame) || (animationConditions.possessionOnCurrentFrame == AnimationConditions.CONDITION_VALUE.NO && !hasPossessionOnCurrentFrame));
			}
			if (flag && animationConditions.possessionOnEndOfNextFrame != AnimationConditions.CONDITION_VALUE.ANY)
			{
				flag = ((animationConditions.possessionOnEndOfNextFrame == AnimationConditions.CONDITION_VALUE.YES && hasPosssessionOnNextFrame) || (animationConditions.possessionOnEndOfNextFrame == AnimationConditions.CONDITION_VALUE.NO && !hasPosssessionOnNextFrame));
			}
			if (flag)
			{
				return flag;
			}
		}
		return flag;
	}
}
