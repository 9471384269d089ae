/*
 * Shows a toggle popup beside an animated object so the user can mark the current or previous
 * animation frame as flying. OpenPopUp stores the view, places the popup at the object's screen
 * position, sets the toggle from that frame's m_IsFlying, and subscribes to toggle changes. Each
 * change is passed on to SetAerialCallback. OnDisable unsubscribes and drops the view, so
 * OpenPopUp must run again before the toggle acts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AerialPopUp : MonoBehaviour {
	public Image background;
	public ImageToggle imageToggle;
	AnimatedObjectView animatedObjectView;
	bool isEditingPreviousFrame;

	public void OpenPopUp(AnimatedObjectView objectView, bool editPreviousFrame) {
		animatedObjectView = objectView;
		SetPopUpPosition();

		isEditingPreviousFrame = editPreviousFrame;
		int currentFrame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        // When editing the previous frame, step back one frame but never below 0, so frame 0 edits
        // itself.
        currentFrame = editPreviousFrame ? Mathf.Max(currentFrame - 1, 0) : currentFrame;
		// The toggle's "right" state means not flying, so the flag is inverted here and again in
		// ToggleChangedCallback.
		imageToggle.SetState (!animatedObjectView.m_FrameList[currentFrame].m_IsFlying);
		imageToggle.OnStateChanged += ToggleChangedCallback;
	}

	void ToggleChangedCallback(bool isRight) {
		animatedObjectView.SetAerialCallback (!isRight, isEditingPreviousFrame);
	}

	void OnDisable() {
		imageToggle.OnStateChanged -= ToggleChangedCallback;
		animatedObjectView = null;
	}

	void SetPopUpPosition() {
		Vector3 viewportPosition = Camera.main.WorldToViewportPoint(animatedObjectView.m_AssociatedGameObject.transform.position);

		// The popup is mirrored to open toward the screen interior when the object sits near the
		// left edge (x below 0.275) or near the top (y above 0.85).
		bool isRight = viewportPosition.x < 0.275f;
		bool isDown = viewportPosition.y > 0.85f;

		Vector3 popUpScale = background.transform.localScale;
		popUpScale.x = isRight ? -1 : 1;
		popUpScale.y = isDown ? -1 : 1;
		background.transform.localScale = popUpScale;

		Vector3 imageToggleScale = imageToggle.transform.localScale;
		imageToggleScale.x = isRight ? -1 : 1;
		imageToggleScale.y = isDown ? -1 : 1;
		imageToggle.transform.localScale = imageToggleScale;

		// Both anchors take the viewport point, pinning the background to that fraction of its
		// parent rect.
		background.rectTransform.anchorMin = viewportPosition;
		background.rectTransform.anchorMax = viewportPosition;
	}
}
