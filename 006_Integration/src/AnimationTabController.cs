/*
 * Runs the 2D animation tab: paged frame buttons, a frame label, add, delete and step controls, a
 * speed pop-up, and play and stop. Most actions go through static AnimatedBoardManager members and
 * its current animated board view. After each change, UpdateFrames repaints the current page of
 * frame buttons and the label, and the view can also trigger it through the callback registered in
 * StartTab. The isAnimating flag is set by Play and cleared by AnimationStoppedCallback. It
 * decides whether StartTab does its setup and whether frame buttons other than the current one are
 * disabled or only deactivated. Play locks this tab's editing buttons and the tools and main menus
 * until the stop callback restores them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AnimationTabController : MonoBehaviour
{
    public GameObject animationClickBlocker;

    /// <summary>
    /// Shown during playback and moved to z = -2; hidden again by StartTab and
    /// AnimationStoppedCallback.
    /// </summary>
    public GameObject animationCollider;

    [Header("Frame Elements")]
    public GridLayoutGroup frameGrid;
    public FrameButton[] frameButtons;
    public Text frameLabel;

    [Header("Buttons")]
    public DualButton deleteButton;
    public DualButton previousFrameButton;
    public DualButton stopButton;
    public DualButton playButton;
    public DualButton nextFrameButton;
    public DualButton addFrameButton;
    public TextDualButton speedButton;

    /// <summary>
    /// True from PlayButtonClicked until AnimationStoppedCallback runs.
    /// </summary>
    private bool isAnimating;

    public void Update()
    {
    }

    public void Initialize()
    {
        deleteFrameCallback = new ConfirmationDialog.ConfirmationDialogCallback(DeleteFrameCallback);
    }

    public void StartTab()
    {
        // If playback is running, reopening the tab leaves the board mode, blockers and buttons as
        // they are.
        if (!isAnimating)
        {
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
            animationClickBlocker.SetActive(false);
            animationCollider.SetActive(false);

            // Lets the board view repaint the frame buttons and label whenever its frame changes.
            AnimatedBoardManager.m_CurrentAnimatedBoardView.SetFrameChangedCallback(UpdateFrames);
            stopButton.DisableButton();
            UpdateFrames();

            UpdateSpeedButton();
        }
    }

    /*************************************************************************/

    private void UpdateFrames()
    {
        UpdateFrameButtons();
        UpdateFrameLabel();
    }

    private void UpdateFrameButtons()
    {
        // Rounds the current frame down to the start of its page: with 6 buttons and CurrentFrame
        // 8, initialFrame is 6.
        int initialFrame = (AnimatedBoardManager.m_CurrentAnimatedBoardView.CurrentFrame / frameButtons.Length) * frameButtons.Length;
        // Number of buttons used on this page: with 10 frames, initialFrame 6 and 6 buttons, it is
        // min(6, 4) = 4, so buttons 4 and 5 are disabled.
        int numPages = Mathf.Min(frameButtons.Length, AnimatedBoardManager.m_CurrentAnimatedBoardView.m_NumberOfFrames - initialFrame);
        for (int i = 0; i < frameButtons.Length; ++i)
        {
            if (i >= numPages)
            {
                frameButtons[i].startActive = false;
                frameButtons[i].DisableButton();
                continue;
            }

            if (i + initialFrame == AnimatedBoardManager.GetCurrentAnimatedBoardFrame())
            {
                frameButtons[i].startActive = true;
                frameButtons[i].ActivateButton();
            }
            else
            {
                // During playback, frames other than the current one are disabled rather than only
                // shown inactive.
                if (isAnimating)
                {
                    frameButtons[i].startActive = false;
                    frameButtons[i].DisableButton();
                }
                else
                {
                    frameButtons[i].startActive = false;
                    frameButtons[i].DeactivateButton(true);
                }

            }

            // Each used button gets a back-reference and its absolute frame number, for example 7
            // for button 1 on the page starting at 6.
            frameButtons[i].animationTabController = this;
            frameButtons[i].frameNumber = initialFrame + i;
        }
    }

    private void UpdateFrameLabel()
    {
        frameLabel.text = DravatiaText.FRAME_LABEL.DravatiaAppend(": ") + (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() + 1) + "/" + AnimatedBoardManager.GetCurrentAnimatedBoardNumberOfFrames();
    }

    /*************************************************************************/

    public void OnAddFrameButtonClicked()
    {
        int currentFrame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        // On the last frame, NextFrame(true) appends a new frame; otherwise AddFrame is given the
        // current frame index.
        if (currentFrame == AnimatedBoardManager.GetCurrentAnimatedBoardNumberOfFrames() - 1)
        {
            AnimatedBoardManager.NextFrame(true);
        }
        else
        {
            AnimatedBoardManager.AddFrame(currentFrame);
        }

        UpdateFrames();
    }

    /// <summary>
    /// Built once in Initialize and reused for every delete confirmation.
    /// </summary>
    ConfirmationDialog.ConfirmationDialogCallback deleteFrameCallback;

    public void DeleteButtonClicked()
    {
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.ERASE_FRAME_TEXT, deleteFrameCallback);
    }

    public void DeleteFrameCallback(ConfirmationDialog.DialogResult confirmation)
    {
        // Any answer other than yes leaves the frames untouched.
        if (confirmation == ConfirmationDialog.DialogResult.yes)
        {
            AnimatedBoardManager.DeleteCurrentFrame();
            UpdateFrames();
        }
    }


    public void SpeedButtonClicked()
    {
        SpeedPopUpController.CallbackSpeedChanged cbSpeed = new SpeedPopUpController.CallbackSpeedChanged(SpeedChanged);
        PopUpController.PopUpCallback cb = new PopUpController.PopUpCallback(SpeedPopupClosed);
        PopUpController.Instance.OpenSpeedPopUp(cb, cbSpeed);
    }

    public void SpeedPopupClosed(){}

    private void UpdateSpeedButton()
    {
        speedButton.buttonMainText.text = Math.Round(AnimatedBoardManager.m_CurrentAnimatedBoardView.GetSpeedFactor(), 2).ToString("R") + "x";
    }

    private void SpeedChanged(float newSpeed)
    {
        AnimatedBoardView boardView = BoardManager.m_CurrentBoardView as AnimatedBoardView;
        if (boardView != null)
        {
            boardView.SetPlaySpeed(newSpeed);
        }
        UpdateSpeedButton();
    }

    /*************************************************************************/

    public void PlayButtonClicked()
    {
        animationCollider.SetActive(true);
        // Keeps the collider's x and y but places it at z = -2.
        animationCollider.transform.position = new Vector3(animationCollider.transform.position.x, animationCollider.transform.position.y, -2);
        SetButtonsForPlay();
        isAnimating = true;
        // PlayPause receives AnimationStoppedCallback, so the tab is restored once playback ends.
        AnimatedBoardManager.PlayPause(AnimationStoppedCallback);
    }

    public void AnimationStoppedCallback()
    {
        Debug.Log("Animation finished");
        // The board is switched back to move mode only while this tab is active and enabled; the
        // buttons are restored either way.
        if (isActiveAndEnabled == true)
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
        isAnimating = false;
        animationClickBlocker.SetActive(false);
        animationCollider.SetActive(false);
        playButton.DeactivateButton();
        SetButtonsOnStop();
    }

    private void SetButtonsForPlay()
    {
        deleteButton.DisableButton();
        previousFrameButton.DisableButton();
        nextFrameButton.DisableButton();
        speedButton.DisableButton();
        addFrameButton.DisableButton();
        stopButton.EnableButton();

        UIMaster.Instance.toolsMenu.DisableButtonsForPlay();
        UIMaster.Instance.mainButtons.DisableButtonsForPlay();

        // Repaints while isAnimating is already true, so frame buttons other than the current one
        // are disabled.
        UpdateFrames();
    }

    private void SetButtonsOnStop()
    {
        deleteButton.EnableButton();
        previousFrameButton.EnableButton();
        nextFrameButton.EnableButton();
        speedButton.EnableButton();
        addFrameButton.EnableButton();
        stopButton.DisableButton();

        UIMaster.Instance.toolsMenu.EnableButtonsAfterPlay();
        UIMaster.Instance.mainButtons.EnableButtonsAfterPlay();

        UpdateFrames();
    }

    public void StopButtonClicked()
    {
        // Only asks the manager to stop; the buttons are restored in AnimationStoppedCallback, not
        // here.
        AnimatedBoardManager.Stop();
    }

    public void NextFrameButtonClicked()
    {
        AnimatedBoardManager.NextFrame(true);
        UpdateFrames();
    }

    public void PreviousFrameButtonClicked()
    {
        AnimatedBoardManager.PreviousFrame();
        UpdateFrames();

    }

    public void FrameButtonClicked(int frameNumber)
    {
        // Selection goes through the view, and the frame changes only take effect in this tab's
        // buttons after UpdateFrames.
        AnimatedBoardManager.m_CurrentAnimatedBoardView.SelectFrame(frameNumber);
        UpdateFrames();
    }

}
