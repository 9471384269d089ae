/*
 * Shows the 3D controls tutorial with mouse instructions and labels that match the board type, and
 * turns 3D navigation off while it is open. OK restores navigation and closes; cancel does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial3D : DefaultDialogController
{
    public GameObject mouseTutorial;
    public GameObject touchTutorial;
    public GameObject[] followLabels;
    public GameObject[] poseLabels;

    public void StartDialog()
    {
        // Navigation is switched off at the end of the current frame rather than immediately.
        StartCoroutine(DisableNavigationCorroutine());

        mouseTutorial.SetActive(true);
        touchTutorial.SetActive(false);

        bool isAnimated = BoardManager.m_CurrentBoardView is AnimatedBoardView;
        // The follow and pose labels are paired by index, so poseLabels needs at least as many
        // entries as followLabels.
        for(int i =0; i<followLabels.Length; i++)
        {
            followLabels[i].SetActive(isAnimated);
            poseLabels[i].SetActive(!isAnimated);
        }
    }

    private IEnumerator DisableNavigationCorroutine()
    {
        yield return new WaitForEndOfFrame();
        Board3DManager.Set3dNavigationEnabled(false);
    }

    private void EndDialog()
    {
        Board3DManager.Set3dNavigationEnabled(true);
        DialogController.Instance.CloseTutorial3DDialog();
    }
    public override void OkButtonClicked()
    {
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
    }


}
