/*
 * Drives the playback controls of a 3D animated board by turning play, pause, stop, step and
 * frame-button clicks into calls on an AnimatedBoard3DManager found in the scene and on its static
 * frame counters. Playing and forward stepping run the manager's PlayFrameInterval as a coroutine
 * on this component and disable the rest of the UI through UIMaster. Stop, and Next during
 * playback, enable that UI again. The frame buttons show pages of frameButtons.Length frames,
 * rebuilt by SetFrameIndicator. Speed is read from the current 2D animated board view and pushed
 * to the 3D manager when the tab starts and whenever the speed pop-up reports a change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Animation3DTabController : MonoBehaviour
{
    /// <summary>
    /// Cached manager, set in Initialize and looked up again in StartTab if still null; every click
    /// handler relies on one of those having run first.
    /// </summary>
    private AnimatedBoard3DManager animatedBoard3dManager;

    [Header("Frame Elements")]
    public GridLayoutGroup frameGrid;
    public FrameButton[] frameButtons;
    public Text frameLabel;

    [Header("Buttons")]
    public TextDualButton speedButton;
    public DualButton previousFrameButton;
    public DualButton stopButton;
    public DualButton playButton;
    public DualButton nextFrameButton;

    public void Initialize()
    {
        animatedBoard3dManager = FindObjectOfType<AnimatedBoard3DManager>();
    }

    public void StartTab()
    {
        // Uses only the manager's static frame fields, so it can run before the instance reference
        // is checked.
        SetFrameIndicator(AnimatedBoard3DManager.currentFrame);

        //Code for checking for missing Animation3DManager in own scene
        if (animatedBoard3dManager == null)
        {
            animatedBoard3dManager = FindObjectOfType<AnimatedBoard3DManager>();
        }

        // Copies the 2D board view's speed factor into the 3D manager so both play at the same
        // rate.
        animatedBoard3dManager.SetSpeed(AnimatedBoardManager.m_CurrentAnimatedBoardView.GetSpeedFactor());

        UpdateSpeedButton();

        // Each time the tab opens, all four transport buttons start in their deactivated look.
        DeactivateAllButtons();
    }

    private void DeactivateAllButtons()
    {
        playButton.DeactivateButton();
        stopButton.DeactivateButton();
        previousFrameButton.DeactivateButton();
        nextFrameButton.DeactivateButton();
    }


    public void PlayButtonClicked()
    {
        // While playback runs, Play acts as a pause toggle: it flips the shared static pause flag
        // and passes the new value to the manager.
        if (animatedBoard3dManager.isPlaying)
        {
            Animated3DObject.isPaused = !Animated3DObject.isPaused;
            animatedBoard3dManager.OnPaused(Animated3DObject.isPaused);
        }
        else
        {
            //Grayed out play button if there is only one frame
            if (AnimatedBoard3DManager.numberOfFrames == 1)
            {
                playButton.DeactivateButton();
                return;
            }

            int frameNumber = AnimatedBoard3DManager.currentFrame;
            // Starting from the last frame rewinds first, so with 5 frames and currentFrame 4
            // playback runs from 0 to 4 instead of covering no frames.
            if (frameNumber == AnimatedBoard3DManager.numberOfFrames - 1)
            {
                frameNumber = 0;
            }
            // The coroutine belongs to this MonoBehaviour, so Unity stops it if this object is
            // deactivated.
            StartCoroutine(animatedBoard3dManager.PlayFrameInterval(frameNumber,
                                                                        AnimatedBoard3DManager.numberOfFrames - 1));
            UIMaster.Instance.DisableFor3DAnimation();
        }

    }

    public void StopButtonClicked()
    {
        animatedBoard3dManager.StopAnimation();
        // After stopping, the board is reset to the first frame rather than left where playback
        // stopped.
        animatedBoard3dManager.SetFrame(0);
        UIMaster.Instance.EnableFor3DAnimation();
    }

    public void NextFrameButtonClicked()
    {
        if (animatedBoard3dManager.isPlaying)
        {
            animatedBoard3dManager.StopAnimation();
            // During playback Next stops and jumps straight to the frame after the current one
            // instead of animating the step.
            animatedBoard3dManager.SetFrame(AnimatedBoard3DManager.currentFrame + 1);
            UIMaster.Instance.EnableFor3DAnimation();
        }
        else
        {
            // When idle, Next does nothing on the last frame; otherwise it animates the single
            // step from currentFrame to currentFrame + 1 with the same coroutine used for full
            // playback.
            if (AnimatedBoard3DManager.currentFrame != AnimatedBoard3DManager.numberOfFrames - 1)
            {
                playButton.ActivateButton();
                StartCoroutine(animatedBoard3dManager.PlayFrameInterval(AnimatedBoard3DManager.currentFrame,
                                                                        AnimatedBoard3DManager.currentFrame + 1));
                UIMaster.Instance.DisableFor3DAnimation();
            }
        }
    }

    public void PreviousFrameButtonClicked()
    {
        animatedBoard3dManager.StopAnimation();
        playButton.DeactivateButton();
        if (animatedBoard3dManager.isPlaying)
        {
            animatedBoard3dManager.SetFrame(AnimatedBoard3DManager.currentFrame);
        }
        else
        {
            animatedBoard3dManager.SetFrame(AnimatedBoard3DManager.currentFrame - 1);
        }
    }

    public void SetPlayButton(bool on)
    {
        if (on)
        {
            playButton.DeactivateButton();
        }
        else
        {
            playButton.ActivateButton();
        }
    }

    /// <summary>
    /// With 8 buttons and frameNumber 10, index is 2 and dimension is 1, so the buttons cover
    /// frames 8 to 15; buttons whose frame is at or past numberOfFrames are disabled, button 2 is
    /// activated, and the rest are deactivated but still get their absolute frame numbers.
    /// </summary>
    public void SetFrameIndicator(int frameNumber)
    {
        int index = frameNumber % frameButtons.Length;
        int dimension = frameNumber / frameButtons.Length;

        for (int i = 0; i < frameButtons.Length; i++)
        {
            if ((dimension * frameButtons.Length + i) >= AnimatedBoard3DManager.numberOfFrames)
            {
                frameButtons[i].DisableButton();
            }
            else if (i == index)
            {
                frameButtons[i].startActive = true;
                frameButtons[i].ActivateButton();
                frameButtons[i].frameNumber = dimension * frameButtons.Length + i;
            }
            else
            {
                frameButtons[i].startActive = false;
                frameButtons[i].DeactivateButton();
                frameButtons[i].frameNumber = dimension * frameButtons.Length + i;
            }
        }

        // The label is 1-based: frame 10 of 12 shows as 11 / 12.
        frameLabel.text = DravatiaText.FRAME_LABEL.DravatiaAppend(": ") + (frameNumber + 1) + " / " + AnimatedBoard3DManager.numberOfFrames;

    }

    public void FrameButtonClicked(int frameNumber)
    {
        animatedBoard3dManager.StopAnimation();
        animatedBoard3dManager.SetFrame(frameNumber);
        SetFrameIndicator(frameNumber);
    }

    public void SpeedPopupClosed()
    {

    }

    public void SpeedButtonClicked()
    {
        SpeedPopUpController.CallbackSpeedChanged cbSpeed = new SpeedPopUpController.CallbackSpeedChanged(SpeedChanged);
        PopUpController.PopUpCallback cb = new PopUpController.PopUpCallback(SpeedPopupClosed);
        PopUpController.Instance.OpenSpeedPopUp(cb, cbSpeed);
    }

    /// <summary>
    /// The 2D view gets the new speed only when the current board view is an AnimatedBoardView; the
    /// 3D manager gets it in every case.
    /// </summary>
    private void SpeedChanged(float newSpeed)
    {
        AnimatedBoardView boardView = BoardManager.m_CurrentBoardView as AnimatedBoardView;
        if (boardView != null)
        {
            boardView.SetPlaySpeed(newSpeed);
        }
        animatedBoard3dManager.SetSpeed( newSpeed );
        UpdateSpeedButton();
    }

    private void UpdateSpeedButton()
    {
        // Rounds to two decimals before printing, so a factor of 1.3333 shows as 1.33x.
        speedButton.buttonMainText.text = Math.Round(AnimatedBoardManager.m_CurrentAnimatedBoardView.GetSpeedFactor(), 2).ToString("R") + "x";
    }
}
