/*
 * Applies the pose a user picks to a player and reports the player's current pose or action. On a
 * non-animated board, a pose is an Animator integer copied into objectView. On an animated board,
 * it is an AnimationAction stored on the current frame, and on the previous frame as its next
 * action, after which the affected frames are refreshed. Awake caches the Animator and
 * Animated3DPlayer from the same GameObject, which the other methods rely on. The query methods
 * read the current frame and return UNSET, false or null when it is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoseController : MonoBehaviour
{
	/// <summary>
	/// Hashed once so that Animator calls skip a string lookup each time.
	/// </summary>
	private static int POSE_ID = Animator.StringToHash("pose");
	private Animator animator;
	private Animated3DPlayer animated3dPlayer;
	private void Awake()
	{
		animator = GetComponent<Animator>();
		animated3dPlayer = GetComponent<Animated3DPlayer>();
	}

	public void SetPose(int poseIndex)
	{
		// This overload does nothing on animated boards.
		if (!BoardManager.IsCurrentBoardAnimated())
		{
			animator.SetInteger(POSE_ID, poseIndex);
			animated3dPlayer.objectView.poseIndex = poseIndex;
			// The Animator stays enabled only for pose 0, and every other pose index disables it.
			animator.enabled = (poseIndex == 0);
		}
	}

	public void SetPose(PoseButton selectedPose)
	{
		if (BoardManager.IsCurrentBoardAnimated())
		{
			Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
			Frame previousPlayerFrame = animated3dPlayer.GetPreviousPlayerFrame();
			AnimationAction actionForId = AnimatedBoard3DManager.instance.actionDataReference.GetActionForId(selectedPose.animatedActionType);
			// A null action (UNSET, NO_ACTION or an unknown type) also takes this path and is
			// passed on to the frames as null. Only GK_BLOCK actions use the separate block slot.
			if (actionForId == null || actionForId.triggeType != AnimationAction.TRIGGER_TYPE.GK_BLOCK)
			{
				if (currentPlayerFrame != null)
				{
					currentPlayerFrame.SetCurrentAction(actionForId);
					// The chosen type is also written into objectView's entry for the current
					// frame.
					animated3dPlayer.objectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_3DAnimationAction = selectedPose.animatedActionType;
				}
				if (previousPlayerFrame != null)
				{
					previousPlayerFrame.SetNextFrameAction(actionForId);
				}
				animated3dPlayer.RefreshActionThumb();
			}
			else if (currentPlayerFrame != null)
			{
				currentPlayerFrame.SetCurrentGKBlockAction(actionForId);
				animated3dPlayer.objectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_3DGKBlockAction = selectedPose.animatedActionType;
			}
			// The previous frame is refreshed as well, because the regular path changed its
			// next-frame action. Frame 0 has no previous frame.
			AnimatedBoard3DManager.instance.RefreshFrame(AnimatedBoard3DManager.currentFrame);
			if (AnimatedBoard3DManager.currentFrame > 0)
			{
				AnimatedBoard3DManager.instance.RefreshFrame(AnimatedBoard3DManager.currentFrame - 1);
			}
		}
		else
		{
			animator.SetInteger(POSE_ID, selectedPose.poseIndex);
			animated3dPlayer.objectView.poseIndex = selectedPose.poseIndex;
			animator.enabled = (selectedPose.poseIndex == 0);
		}
	}

	public int GetCurrentStaticPose()
	{
		return animator.GetInteger(POSE_ID);
	}

	public AnimationAction.ACTION_TYPE GetCurrentActionType()
	{
		Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
		if (currentPlayerFrame != null && currentPlayerFrame.currentFrameAnimationAction != null)
		{
			return currentPlayerFrame.currentFrameAnimationAction.type;
		}
		return AnimationAction.ACTION_TYPE.UNSET;
	}

	public AnimationAction.ACTION_TYPE GetCurrentGKBlockType()
	{
		Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
		if (currentPlayerFrame != null && currentPlayerFrame.currentGKBlockAction != null)
		{
			return currentPlayerFrame.currentGKBlockAction.type;
		}
		return AnimationAction.ACTION_TYPE.UNSET;
	}

	public void SetMirrored(bool isMirrored)
	{
		// The mirror flag reaches the Animator in both modes. Animated boards also store it on the
		// current frame and on the previous frame's next action.
		animator.SetBool(Animated3DPlayer.MIRROR_ID, isMirrored);
		if (BoardManager.IsCurrentBoardAnimated())
		{
			Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
			Frame previousPlayerFrame = animated3dPlayer.GetPreviousPlayerFrame();
			if (currentPlayerFrame != null)
			{
				currentPlayerFrame.SetCurrentActionMirrored(isMirrored);
				animated3dPlayer.objectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_IsActionMirrored = isMirrored;
			}
			if (previousPlayerFrame != null)
			{
				previousPlayerFrame.SetNextFrameActionMirrored(isMirrored);
			}
		}
		else
		{
			animated3dPlayer.objectView.isPoseMirrored = isMirrored;
		}
	}

	public PosesDialog.POSE_DIALOG_MODE GetDialogMode()
	{
		if (!BoardManager.IsCurrentBoardAnimated())
		{
			return PosesDialog.POSE_DIALOG_MODE.STATIC;
		}
		return PosesDialog.POSE_DIALOG_MODE.ANIM;
	}

	public bool GetMirroredState()
	{
		return animator.GetBool(Animated3DPlayer.MIRROR_ID);
	}

	/// <summary>
	/// Returns false when there is no current frame or when its list is null or empty.
	/// </summary>
	public bool HasPossibleAnimationActions()
	{
		Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
		if (currentPlayerFrame != null && currentPlayerFrame.possibleActions != null && currentPlayerFrame.possibleActions.Count > 0)
		{
			return true;
		}
		return false;
	}

	public bool HasPossibleGKBlockAnimationActions()
	{
		Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
		if (currentPlayerFrame != null && currentPlayerFrame.possibleGKBlockActions != null && currentPlayerFrame.possibleGKBlockActions.Count > 0)
		{
			return true;
		}
		return false;
	}

	public List<AnimationAction> GetPossibleAnimationActions()
	{
		Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
		if (currentPlayerFrame != null)
		{
			return currentPlayerFrame.possibleActions;
		}
		return null;
	}

	public List<AnimationAction> GetPossibleGKBlockAnimationActions()
	{
		Frame currentPlayerFrame = animated3dPlayer.GetCurrentPlayerFrame();
		if (currentPlayerFrame != null)
		{
			return currentPlayerFrame.possibleGKBlockActions;
		}
		return null;
	}
}
