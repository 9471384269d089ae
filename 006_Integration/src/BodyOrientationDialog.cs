/*
 * Lets the user set the body orientation stored on one frame of an animated player. OpenDialog
 * records the player and frame index, lights the button that matches that frame's orientation, and
 * stores the callback. A button press calls OnOrientationSelected, which writes the new value into
 * the same frame, refreshes the buttons and then runs the callback.
 */
using UnityEngine;

public class BodyOrientationDialog : DefaultDialogController {
	public delegate void OnBodyOrientationSetDelegate();

    private OnBodyOrientationSetDelegate callback;

	private AnimatedObjectView m_TargetPlayer;

    private int currentFrame;

	public DualButton front;
    public DualButton back;
    public DualButton right;
    public DualButton left;

	public void Initialize() {

	}

    public void OpenDialog(AnimatedObjectView player, int targetFrame, OnBodyOrientationSetDelegate callbackFunc = null) {
		SetAnimatedPlayerReference (player, targetFrame);

		callback = callbackFunc;
    }

	public void CloseDialog(){
		gameObject.SetActive (false);
	}

	private void UpdateButtonsStates(){
        // Each button is active only when the frame's orientation matches it, so at most one is
        // lit; any orientation other than these four leaves all four off.
        if (m_TargetPlayer.m_FrameList[currentFrame].m_BodyOrientation == AnimatedObjectView.BodyOrientation.Front)
        {
            front.ActivateButton();
        }    
        else
        {
            front.DeactivateButton();
        }        

		if (m_TargetPlayer.m_FrameList [currentFrame].m_BodyOrientation == AnimatedObjectView.BodyOrientation.Back){
            back.ActivateButton();
        }       
        else
        {
            back.DeactivateButton();
        }

        if (m_TargetPlayer.m_FrameList[currentFrame].m_BodyOrientation == AnimatedObjectView.BodyOrientation.LeftFoot)
        {
            left.ActivateButton();
        }
        else
        {
            left.DeactivateButton();
        }

        if (m_TargetPlayer.m_FrameList[currentFrame].m_BodyOrientation == AnimatedObjectView.BodyOrientation.RightFoot)
        {
            right.ActivateButton();
        }
        else
        {
            right.DeactivateButton();
        }
	}

	private void SetAnimatedPlayerReference(AnimatedObjectView player, int targetFrame) {
		m_TargetPlayer = player;
		currentFrame = targetFrame;
		UpdateButtonsStates ();
	}

	public void OnOrientationSelected(int orientation) {
        // The integer from the button is cast straight to BodyOrientation, so each button's
        // argument must equal its enum value. The frame at currentFrame is changed in place on the
        // player's m_FrameList.
        AnimatedObjectView.BodyOrientation orientationVal = (AnimatedObjectView.BodyOrientation) orientation;
        m_TargetPlayer.m_FrameList[currentFrame].m_BodyOrientation = orientationVal;
        UpdateButtonsStates();

        if (callback != null)
        {
            callback();
        }
    }

	public override bool NeedsSmokescreen()
	{
		return false;
	}
}
