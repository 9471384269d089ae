/*
 * Shows the pose picker for one player, in a static mode for fixed poses or an animation mode for
 * animation actions. OpenDialog makes the player the shared manipulation target and lays out the
 * panel with SetView. It then shows or filters the default, goalkeeper and goalkeeper-block grids
 * by mode and by whether the player is a goalkeeper. Button presses log an analytics event, apply
 * the pose, mark the board file edited and switch on only the matching toggle. CloseDialog
 * releases the target and restores camera and input state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PosesDialog : DefaultDialogController
{
	public enum POSE_DIALOG_MODE
	{
		STATIC,
		ANIM
	}

	public GameObject defaultPosesGrid;

	public GameObject goalkeeperPosesGrid;

	public GameObject goalkeeperBlockActionsGrid;

	public RectTransform background;

	public GameObject mirrorParentGameObject;

	private PoseController currentPlayer;

	private Object3DManipulator currentPlayerManipulator;

	/// <summary>
	/// Default pose buttons followed by goalkeeper pose buttons, built in Initialize. Inactive
	/// children are included, so hidden grids still contribute.
	/// </summary>
	private PoseButton[] poseButtons;

	private PoseButton[] gkBlockButtons;

	private CustomToggle mirrorToggle;

	private ImageToggle movementTypeToggle;

	private const int TOP_BG_ANIMATION = 192;

	private const int LEFT_BG_ANIMATION = 8;

	private const int BOTTOM_SCROLL_ANIMATION = 75;

	private const int BOTTOM_SCROLL_STATIC = 130;

	private void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		PoseButton[] defaultPoseButtons = defaultPosesGrid.GetComponentsInChildren<PoseButton>(true);
		PoseButton[] goalkeeperPoseButtons = goalkeeperPosesGrid.GetComponentsInChildren<PoseButton>(true);
		poseButtons = new PoseButton[defaultPoseButtons.Length + goalkeeperPoseButtons.Length];
		defaultPoseButtons.CopyTo(poseButtons, 0);
		goalkeeperPoseButtons.CopyTo(poseButtons, defaultPoseButtons.Length);
		gkBlockButtons = goalkeeperBlockActionsGrid.GetComponentsInChildren<PoseButton>(true);
		mirrorToggle = GetComponentInChildren<CustomToggle>(true);
		mirrorToggle.SetClickCallback(OnMirrorToggled);
		movementTypeToggle = GetComponentInChildren<ImageToggle>(true);
		movementTypeToggle.OnStateChanged += OnMovementTypeToggleChanged;
	}

	public override void OkButtonClicked()
	{
		DialogController.Instance.ClosePosesDialog();
	}

	public void OpenDialog(PoseController playerPoseController)
	{
		base.gameObject.SetActive(true);
		POSE_DIALOG_MODE dialogMode = playerPoseController.GetDialogMode();
		// The bottom bar is blocked only in static mode.
		UIMaster.Instance.SetBottomBarBlockerActive(dialogMode == POSE_DIALOG_MODE.STATIC);
		currentPlayer = playerPoseController;
		currentPlayerManipulator = currentPlayer.GetComponent<Object3DManipulator>();
		Object3DManipulator.SetCurrentTarget(playerPoseController.transform);
		SetView(dialogMode);
		bool isGoalkeeper = currentPlayer.GetComponent<Animated3DPlayer>().isGoalkeeper;
		// In animation mode a goalkeeper sees only the block-action grid, which stays hidden if
		// none of its buttons matches a possible action. Other players see the filtered default
		// grid with the mirror toggle.
		if (dialogMode == POSE_DIALOG_MODE.ANIM)
		{
			SetMirrorToggleState(currentPlayer.GetMirroredState());
			if (isGoalkeeper)
			{
				mirrorToggle.gameObject.transform.parent.gameObject.SetActive(false);
				defaultPosesGrid.SetActive(false);
				goalkeeperBlockActionsGrid.SetActive(FilterGKBlockAnimationPoses(playerPoseController.GetPossibleGKBlockAnimationActions(), playerPoseController.GetCurrentGKBlockType()));
			}
			else
			{
				mirrorToggle.gameObject.transform.parent.gameObject.SetActive(true);
				defaultPosesGrid.SetActive(true);
				goalkeeperBlockActionsGrid.SetActive(false);
				FilterAnimationPoses(playerPoseController.GetPossibleAnimationActions(), playerPoseController.GetCurrentActionType());
			}
			goalkeeperPosesGrid.SetActive(false);
		}
		else
		{
			// Static mode shows every pose button and the grid for the player's role. Selecting
			// the current pose goes through SetPressedPoseIndex, which also re-applies it to the
			// player and sets the board's edited flag.
			RemoveFilterPoses();
			defaultPosesGrid.SetActive(!isGoalkeeper);
			goalkeeperPosesGrid.SetActive(isGoalkeeper);
			goalkeeperBlockActionsGrid.SetActive(false);
			SetPressedPoseIndex(currentPlayer.GetCurrentStaticPose());
			SetMirrorToggleState(currentPlayer.GetMirroredState());
			// Right on the toggle gives Rotation, left gives Translation.
			currentPlayerManipulator.SetMovementType(movementTypeToggle.IsRight() ? MovementType.Rotation : MovementType.Translation);
		}
	}

	public void CloseDialog()
	{
		if (Object3DManipulator.currentTarget == currentPlayerManipulator)
		{
			Object3DManipulator.SetCurrentTarget(null);
		}
		// Pinch zoom is re-enabled only when the current camera carries a TBOrbit component.
		if (Board3DManager.CurrentCameraGameObject.GetComponent<TBOrbit>() != null)
		{
			Board3DManager.CurrentCameraGameObject.GetComponent<TBOrbit>().allowPinchZoom = true;
		}
		TBInputLocker.pointerInsideCount = 0;
		TBInputLocker.ForceUnlock();
		base.gameObject.SetActive(false);
		UIMaster.Instance.SetBottomBarBlockerActive(false);
	}

	private void SetView(POSE_DIALOG_MODE mode)
	{
		// Both modes put the grid's bottom at BOTTOM_SCROLL_STATIC. Animation mode offsets the
		// background by TOP_BG_ANIMATION and LEFT_BG_ANIMATION and hides the movement toggle;
		// static mode resets the offsets to zero.
		if (mode == POSE_DIALOG_MODE.ANIM)
		{
			defaultPosesGrid.GetComponent<RectTransform>().SetBottom(BOTTOM_SCROLL_STATIC);
			background.SetTop(TOP_BG_ANIMATION);
			background.SetLeft(LEFT_BG_ANIMATION);
			mirrorParentGameObject.SetActive(true);
			movementTypeToggle.gameObject.SetActive(false);
		}
		else
		{
			defaultPosesGrid.GetComponent<RectTransform>().SetBottom(BOTTOM_SCROLL_STATIC);
			background.SetTop(0f);
			background.SetLeft(0f);
			mirrorParentGameObject.SetActive(true);
			movementTypeToggle.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows a block button only when some possible action has its type. The button is switched on
	/// when that type is the current one and off otherwise, and the method returns whether any
	/// button was shown. Example: types X and Y possible with current Y gives both buttons shown,
	/// only Y on, result true; an empty list hides all and returns false.
	/// </summary>
	private bool FilterGKBlockAnimationPoses(List<AnimationAction> possibleActions, AnimationAction.ACTION_TYPE currentType)
	{
		bool result = false;
		foreach (PoseButton poseButton in gkBlockButtons)
		{
			bool active = false;
			for (int j = 0; j < possibleActions.Count; j++)
			{
				if (possibleActions[j].type == poseButton.animatedActionType)
				{
					active = true;
					result = true;
					if (currentType != AnimationAction.ACTION_TYPE.UNSET && currentType == poseButton.animatedActionType)
					{
						poseButton.GetComponent<DualToggle>().ActivateToggle();
						break;
					}
					poseButton.GetComponent<DualToggle>().DeactivateToggle();
					break;
				}
			}
			poseButton.gameObject.SetActive(active);
		}
		return result;
	}

	/// <summary>
	/// Works like the block filter, but also tracks whether a matching action can be set
	/// automatically and whether the current type matched. NO_ACTION buttons are collected inside
	/// the inner loop, so only when the list is non-empty, and a button may be listed once per
	/// action checked.
	/// </summary>
	private void FilterAnimationPoses(List<AnimationAction> possibleActions, AnimationAction.ACTION_TYPE currentType)
	{
		bool hasAutomaticAction = false;
		bool hasCurrentAction = false;
		List<PoseButton> noActionButtons = new List<PoseButton>();
		foreach (PoseButton poseButton in poseButtons)
		{
			bool active = false;
			for (int j = 0; j < possibleActions.Count; j++)
			{
				if (poseButton.animatedActionType == AnimationAction.ACTION_TYPE.NO_ACTION)
				{
					noActionButtons.Add(poseButton);
				}
				if (possibleActions[j].type == poseButton.animatedActionType)
				{
					active = true;
					if (possibleActions[j].canBeSetAutomatically)
					{
						hasAutomaticAction = true;
					}
					if (currentType != AnimationAction.ACTION_TYPE.UNSET && currentType == poseButton.animatedActionType)
					{
						poseButton.GetComponent<DualToggle>().ActivateToggle();
						hasCurrentAction = true;
						break;
					}
					poseButton.GetComponent<DualToggle>().DeactivateToggle();
					break;
				}
			}
			poseButton.gameObject.SetActive(active);
		}
		// A NO_ACTION button is shown only for a non-empty list with no automatically settable
		// match, and is switched on when no button matched the current type. Example: a single
		// action A that cannot be set automatically, with current UNSET, shows A's button off and
		// the NO_ACTION button on.
		foreach (PoseButton noActionButton in noActionButtons)
		{
			noActionButton.gameObject.SetActive(!hasAutomaticAction && possibleActions.Count > 0);
			if (noActionButton.gameObject.activeSelf)
			{
				if (!hasCurrentAction)
				{
					noActionButton.GetComponent<DualToggle>().ActivateToggle();
				}
				else
				{
					noActionButton.GetComponent<DualToggle>().DeactivateToggle();
				}
			}
		}
	}

	private void RemoveFilterPoses()
	{
		foreach (PoseButton poseButton in poseButtons)
		{
			poseButton.gameObject.SetActive(true);
		}
	}

	public void OnMirrorToggled(bool activeState)
	{
		BoardManager.m_CurrentFileEdited = true;
		currentPlayer.SetMirrored(activeState);
	}

	public void SetGKBlockPressedButton(PoseButton pressedButton)
	{
		// The event name is the prefix plus the index: pose index 4 gives 3DPoseSetGK:4 while the
		// goalkeeper grid is visible, otherwise 3DPoseSet4.
		GoogleAnalyticsHelper.LogEvent((goalkeeperPosesGrid.activeInHierarchy ? "3DPoseSetGK:" : "3DPoseSet") + pressedButton.poseIndex);
		// Unity's object test is false for a null or destroyed player; the pose then only shows in
		// the toggles.
		if (currentPlayer)
		{
			currentPlayer.SetPose(pressedButton);
		}
		SetGKPressedPoseIndex(pressedButton.poseIndex);
	}

	public void SetPressedButton(PoseButton pressedButton)
	{
		GoogleAnalyticsHelper.LogEvent((goalkeeperPosesGrid.activeInHierarchy ? "3DPoseSetGK:" : "3DPoseSet") + pressedButton.poseIndex);
		if (currentPlayer)
		{
			currentPlayer.SetPose(pressedButton);
		}
		SetPressedPoseIndex(pressedButton.poseIndex);
	}

	private void OnMovementTypeToggleChanged(bool isRotation)
	{
		currentPlayerManipulator.SetMovementType(isRotation ? MovementType.Rotation : MovementType.Translation);
	}

	private void SetMirrorToggleState(bool activeState)
	{
		mirrorToggle.SetToggleActive(activeState);
	}

	private void SetGKPressedPoseIndex(int poseIndex)
	{
		if (currentPlayer)
		{
			currentPlayer.SetPose(poseIndex);
		}
		BoardManager.m_CurrentFileEdited = true;
		// Exactly the buttons whose index equals poseIndex are switched on; with no match all are
		// off.
		for (int i = 0; i < gkBlockButtons.Length; i++)
		{
			if (gkBlockButtons[i].poseIndex == poseIndex)
			{
				gkBlockButtons[i].GetComponent<DualToggle>().ActivateToggle();
			}
			else
			{
				gkBlockButtons[i].GetComponent<DualToggle>().DeactivateToggle();
			}
		}
	}

	private void SetPressedPoseIndex(int poseIndex)
	{
		if (currentPlayer)
		{
			currentPlayer.SetPose(poseIndex);
		}
		BoardManager.m_CurrentFileEdited = true;
		for (int i = 0; i < poseButtons.Length; i++)
		{
			if (poseButtons[i].poseIndex == poseIndex)
			{
				poseButtons[i].GetComponent<DualToggle>().ActivateToggle();
			}
			else
			{
				poseButtons[i].GetComponent<DualToggle>().DeactivateToggle();
			}
		}
	}

	public override bool NeedsSmokescreen()
	{
		return false;
	}
}
