/*
 * Moves the 3D camera and a shared selection disk onto whatever the user taps, and opens the
 * editing dialogs that match the tapped object. OnTap raycasts the tap and passes a Followable
 * hit, or null for the field collider, to SetTarget. SetTarget first calls SetDiskCameraTarget,
 * which restores the previous target's mesh, animator and name label and then points the disk and
 * camera at the new target, in eye view or in normal follow. SetTarget then closes all three
 * dialogs and reopens the ones that fit the target, depending on whether the current board view is
 * animated.
 */
using UnityEngine;

public class FollowTap : MonoBehaviour
{
    /// <summary>
    /// Unused by the methods shown.
    /// </summary>
    public static float DOUBLE_TAP_DELAY = 0.4f;

    public static float IGNORE_TAP_DELAY = 0.2f;

    private Camera3D associatedCamera;

    public LayerMask layerMask;

    public Transform defaultTarget;

    public Transform fieldCollider;

    /// <summary>
    /// Static, so every instance of this component shares one disk; it is created on first use in
    /// SetDiskCameraTarget.
    /// </summary>
    private static SelectionDisk selectionDisk;

    public Transform selectionDiskPrefab;

    /// <summary>
    /// Set only for IGNORE_TAP_DELAY seconds by the IgnoreTap coroutine; while it is true, OnTap
    /// drops taps.
    /// </summary>
    private bool ignoreTap;

    private void Update() { }

    private void Awake()
    {
        associatedCamera = (Camera3D)GetComponent("Camera3D");
    }

    private void OnDisable()
    {
        // Puts the camera back on the default target immediately, without smoothing, when this
        // component is turned off.
        associatedCamera.SetNewTarget(defaultTarget, eye: false, null, smooth: false);
    }

    public void OnTap(TapGesture gesture)
    {
        if (DialogController.Instance.IsDialogOpenAndBlocking())
        {
            return;
        }

        if (ignoreTap)
        {
            return;
        }

        // The ray runs with no length limit and hits only layers in layerMask, so colliders on
        // other layers never select anything.
        RaycastHit hitInfo;
        if (
            Physics.Raycast(
                Camera.main.ScreenPointToRay(
                    gesture.Position),
                out hitInfo,
                float.PositiveInfinity,
                layerMask.value)
            && (bool)hitInfo.transform)
        {
            // A Followable object becomes the target; a hit on the field collider clears the
            // target; a hit on anything else leaves the current selection as it is.
            if (hitInfo.transform.CompareTag("Followable"))
            {
                SetTarget(hitInfo.transform);
            }
            else if (hitInfo.transform == fieldCollider)
            {
                SetTarget(null);
            }
        }
    }

    public void SetTarget(Transform target, bool eye = false)
    {
        // The camera and disk move before any dialog changes, so the dialogs below open against
        // the new target.
        SetDiskCameraTarget(target, eye);

        // Close dialogs if open
        DialogController.Instance.CloseBodyOrientationDialog();
        DialogController.Instance.CloseBallManipulationDialog();
        DialogController.Instance.ClosePosesDialog();

        // Animated boards decide the dialog by the manipulator's flags and by whether playback is
        // running; other boards open the poses dialog or the ball dialog directly.
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            Object3DManipulator manipulator = null;
            if (target)
            {
                // GetComponentInParent checks the target itself and then its ancestors; if that
                // finds nothing, the search is repeated from the target's parent.
                manipulator = target.GetComponentInParent<Object3DManipulator>();

                if (manipulator == null)
                {
                    manipulator = target.parent.GetComponentInParent<Object3DManipulator>();
                }

                if (manipulator != null)
                {
                    Animated3DObject animatedObject = target.GetComponent<Animated3DObject>();

                    // Manipulation is offered only while the animation is paused; during playback
                    // neither dialog opens.
                    if (manipulator.allowManipulationAnimation && !AnimatedBoard3DManager.instance.isPlaying)
                    {
                        if (manipulator != null && manipulator.objectView != null)
                        {
                            AnimatedObjectView animatedObjectView = manipulator.objectView as AnimatedObjectView;
                            if (animatedObjectView != null)
                            {
                                // The manipulator can be moved only if its animated view is not
                                // marked m_NotMovable.
                                manipulator.isObjectMovable = !animatedObjectView.m_NotMovable;
                            }
                        }

                        Object3DManipulator.SetCurrentTarget(target);
                        DialogController.Instance.OpenBallManipulationDialog(manipulator);
                    }
                    else if (manipulator.openBodyOrientationOnAnimation && !AnimatedBoard3DManager.instance.isPlaying)
                    {
                        if (animatedObject != null && animatedObject.objectView != null)
                        {
                            // A path length of zero or less at the current frame means the object
                            // does not move there, so only rotation is offered through the ball
                            // dialog; otherwise the body orientation dialog opens for that frame.
                            if (animatedObject.GetPathLength(AnimatedBoard3DManager.currentFrame) <= 0)
                            {
                                // No movement, allow rotation only
                                manipulator.allowTranslation = false;
                                Object3DManipulator.SetCurrentTarget(target
                                );
                                DialogController.Instance.OpenBallManipulationDialog(manipulator);
                            }
                            else
                            {
                                // Has movement, open body orientation dialog.
                                if (animatedObject is Animated3DPlayer)
                                {
                                    // Players pass RefreshLookAt as the callback; other animated
                                    // objects pass null.
                                    DialogController.Instance.OpenBodyOrientationDialog(animatedObject.objectView,
                                        AnimatedBoard3DManager.currentFrame,
                                        ((Animated3DPlayer)animatedObject).RefreshLookAt);
                                }
                                else
                                {
                                    DialogController.Instance.OpenBodyOrientationDialog(animatedObject.objectView,
                                        AnimatedBoard3DManager.currentFrame, null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Clearing the manipulator here means the block below closes the dialogs
                        // again, including a poses dialog opened just after.
                        manipulator = null;
                    }

                    // Show defensive pose selector if goalkeeper
                    if (animatedObject is Animated3DPlayer)
                    {
                        Animated3DPlayer player = (Animated3DPlayer)animatedObject;
                        PoseController poseController = target.GetComponent<PoseController>();
                        if (poseController)
                        {
                            // Non-goalkeepers need general animation actions, while goalkeepers
                            // need goalkeeper block actions. For example, a goalkeeper that has
                            // only general actions gets no poses dialog.
                            if ((poseController.HasPossibleAnimationActions() && !player.isGoalkeeper)
                                || (player.isGoalkeeper && poseController.HasPossibleGKBlockAnimationActions()))
                            {
                                DialogController.Instance.OpenPosesDialog(poseController);
                            }
                        }
                    }
                }
            }

            // Hide any open dialog if it wasn't opened.
            if (manipulator == null)
            {
                DialogController.Instance.CloseBodyOrientationDialog();
                DialogController.Instance.CloseBallManipulationDialog();
                DialogController.Instance.ClosePosesDialog();
            }
        }
        else
        {
            // Outside animated boards the manipulator's current target follows every selection,
            // including null.
            Object3DManipulator.SetCurrentTarget(target);

            PoseController poseController = null;
            Object3DManipulator manipulator = null;

            if (target)
            {
                poseController = target.GetComponent<PoseController>();
                // A PoseController takes priority: when one exists, the ball dialog is never
                // opened for this target.
                if (poseController)
                {
                    DialogController.Instance.OpenPosesDialog(poseController);
                }
                else
                {
                    manipulator = target.GetComponentInParent<Object3DManipulator>();
                    if (manipulator == null)
                    {
                        manipulator = target.parent.GetComponentInParent<Object3DManipulator>();
                    }

                    if (manipulator)
                    {
                        DialogController.Instance.OpenBallManipulationDialog(manipulator);
                    }
                }
            }

            // Hide any dialog that wasn't opened.
            if (target == null || poseController == null)
            {
                DialogController.Instance.ClosePosesDialog();
            }

            if (manipulator == null)
            {
                DialogController.Instance.CloseBallManipulationDialog();
            }
        }
    }
    /// <summary>
    /// Shows or hides the skinned mesh of the player above the target; inactive children are
    /// included in the search, so a mesh that is currently hidden is still found.
    /// </summary>
    public void SetRealisticMode(Transform target, bool enabled)
    {
        if (target != null)
        {
            Animated3DPlayer player = target.GetComponentInParent<Animated3DPlayer>();
            if (player != null)
            {
                Renderer skinnedMeshRenderer = player.GetComponentInChildren<SkinnedMeshRenderer>(true);
                if (skinnedMeshRenderer != null)
                {
                    // Set renderer active if we are not in realistic mode
                    skinnedMeshRenderer.enabled = enabled;
                }
            }
        }
    }
    /// <summary>
    /// Undoes eye-view changes on the previous target, then points the disk and camera at the new
    /// target and updates the eye camera button.
    /// </summary>
    public void SetDiskCameraTarget(Transform target, bool eye = false)
    {
        // Reset mesh and names if any eye has ever been set.

        if (associatedCamera.target != null)
        {
            Renderer skinnedMeshRenderer = associatedCamera.target.GetComponentInChildren<SkinnedMeshRenderer>(true);

            // quando atualmente o eye vai sair, coloca de novo o animator normal
            if (associatedCamera.target.GetComponentInParent<Animator>() != null)
            {
                // Returns the Animator to CullUpdateTransforms, the mode it loses when
                // AlwaysAnimate is set for eye view below.
                associatedCamera.target.GetComponentInParent<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }

            if (skinnedMeshRenderer != null)
            {
                skinnedMeshRenderer.enabled = true;
            }

            // enable last player name
            if (Board3DManager.instance.playerNames != null
                && associatedCamera.target != null
                && Board3DManager.instance.playerNames.ContainsKey(associatedCamera.target.gameObject))
            {
                GameObject teamNameObject = Board3DManager.instance.playerNames[associatedCamera.target.gameObject];
                if (teamNameObject != null)
                {
                    Renderer[] renderers = teamNameObject.GetComponentsInChildren<Renderer>();
                    foreach (Renderer r in renderers)
                    {
                        r.enabled = true;
                    }
                }
            }
        }

        if (selectionDisk == null)
        {
            // The disk is created once from the prefab and also handed to AnimatedBoard3DManager.
            selectionDisk = Instantiate(selectionDiskPrefab).GetComponent<SelectionDisk>();
            AnimatedBoard3DManager.instance.selectionDisk = selectionDisk;
        }

        // A real, non-default target is passed as the camera's smooth: argument, while the eye
        // argument stays false.
        bool smooth = target != null
                      && target != defaultTarget;
        // The disk receives the raw target, including null; the default target is used only as the
        // camera's fallback.
        selectionDisk.SetTarget(target);

        if (eye && target != null)
        {
            // Eye view draws shadows out to 50 units, and normal follow draws them out to 150.
            QualitySettings.shadowDistance = 50f;

            Animated3DPlayer player = target.GetComponentInParent<Animated3DPlayer>();

            // Animator always animates while in eye camera
            if (associatedCamera.target.GetComponentInParent<Animator>() != null)
            {
                associatedCamera.target.GetComponentInParent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }

            if (player != null)
            {
                // When the player has no reference camera, the camera call below is skipped and
                // the camera keeps its current target.
                if (player.referenceCamera != null)
                {
                    // Eye view follows the player's reference camera transform and always jumps
                    // there without smoothing.
                    associatedCamera.SetNewTarget(target, eye: true, player.referenceCamera.transform, smooth: false);

                    // Outside realistic mode the player's own mesh is hidden; SetRealisticMode and
                    // the reset at the top turn it back on.
                    if (!UserSettings.Realistic3D)
                    {
                        Renderer skinnedMeshRenderer = player.GetComponentInChildren<SkinnedMeshRenderer>(true);
                        if (skinnedMeshRenderer != null)
                        {
                            // Hide renderer, since we are using it just as a reference.
                            skinnedMeshRenderer.enabled = false;
                        }
                    }

                    if (Board3DManager.instance.playerNames != null
                        && Board3DManager.instance.playerNames.ContainsKey(player.gameObject))
                    {
                        GameObject teamNameObject = Board3DManager.instance.playerNames[player.gameObject];
                        if (teamNameObject != null)
                        {
                            Renderer[] renderers = teamNameObject.GetComponentsInChildren<Renderer>();
                            foreach (Renderer r in renderers)
                            {
                                r.enabled = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Eye view was asked for, but the target has no Animated3DPlayer, so the camera
                // falls back to a normal follow.
                associatedCamera.SetNewTarget(target ?? defaultTarget, eye: false, null, smooth: smooth);
            }
        }
        else
        {
            QualitySettings.shadowDistance = 150f;
            associatedCamera.SetNewTarget(target ?? defaultTarget, eye: false, null, smooth: smooth);
        }

        // The eye camera button is available only when the new target sits under an
        // Animated3DPlayer.
        Board3DManager.instance.UpdateEyeCameraButton(target != null && target.GetComponentInParent<Animated3DPlayer>() != null);
    }

    /// <summary>
    /// Sets ignoreTap for IGNORE_TAP_DELAY seconds; it must run with StartCoroutine to have any
    /// effect.
    /// </summary>
    private System.Collections.IEnumerator IgnoreTap()
    {
        ignoreTap = true;
        yield return new WaitForSeconds(IGNORE_TAP_DELAY);
        ignoreTap = false;
    }
}
