/*
 * Manages the overview camera panel of the 3D UI and reshapes it temporarily for export.
 * PrepareForExport hides the close button and the two toggles, remembers which toggles were
 * active, saves the container's size and position, and disables RectToScreen. PrepareForVideo also
 * scales the container to the video resolution. ResetOverview, called directly or one frame later,
 * restores the controls and the container and re-enables RectToScreen. It depends on values saved
 * by a Prepare call, so a Prepare call must come first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

using Random = UnityEngine.Random;

public class ThreeDUI : MonoBehaviour {

    public bool isOverviewEnabled = false;

    public GameObject openOverViewButton;
    Camera _overviewCamera;
    public Camera overviewCamera {
        get {
            if (_overviewCamera == null)
            {
                // Looked up by name on first use and cached.
                _overviewCamera = GameObject.Find("Overview Camera").GetComponent<Camera>();
            }
            return _overviewCamera;
        }
    }
    public RectTransform overviewCameraRect;

    public Camera uiCamera { get; private set; }

    public GameObject cameraOverview;
    public GameObject closeOverviewButton;

	public DualToggle eyeCamera;
	public DualToggle cardboardToggle;
    
    RectTransform overviewCameraContainer;

    Vector2 overviewCameraContainerSize;
    Vector3 overviewCameraContainerPosition;
    bool eyeCameraWasActive;
    bool cardboardToggleWasActive;

    void Awake()
    {
        // The container is the rect's parent, and the UI camera copies the orthographic size of
        // the GUI camera.
        uiCamera = this.GetComponent<Canvas>().worldCamera;
        overviewCameraContainer = (RectTransform)overviewCameraRect.parent;
        uiCamera.orthographicSize = GameObject.Find("Gui Camera").GetComponent<Camera>().orthographicSize;
    }

    public void PrepareForExport()
    {
        closeOverviewButton.SetActive(false);
		eyeCameraWasActive = eyeCamera.gameObject.activeSelf;
		cardboardToggleWasActive = cardboardToggle.gameObject.activeSelf;
		eyeCamera.gameObject.SetActive(false);
		cardboardToggle.gameObject.SetActive(false);

        // Saved so that ResetOverview can restore them.
        overviewCameraContainerSize = overviewCameraContainer.sizeDelta;
        overviewCameraContainerPosition = overviewCameraContainer.position;

        overviewCamera.gameObject.GetComponent<RectToScreen>().enabled = false;
    }

    public void PrepareForVideo(int width, int height)
    {
        PrepareForExport();

        // Scales by the ratio of video size to screen size; a 1920x1080 video on a 960x540 screen
        // gives (2,2), turning a 200x100 container at (10,-20) into 400x200 at (20,-40).
        Vector2 containerOffsetFactor = new Vector2((float)width / Screen.width, (float)height / Screen.height);

        Vector2 newOffset = overviewCameraContainer.anchoredPosition * containerOffsetFactor;
        Vector2 newSize = overviewCameraContainer.sizeDelta;
        newSize.x *= containerOffsetFactor.x;
        newSize.y *= containerOffsetFactor.y;

        overviewCameraContainer.sizeDelta = newSize;
        overviewCameraContainer.anchoredPosition = newOffset;

        overviewCamera.gameObject.GetComponent<RectToScreen>().enabled = false;
    }

    public void ResetOverviewDelayed()
    {
        // ResetOverview runs only after the current frame has finished rendering.
        StartCoroutine(ResetOverviewDelayedCoroutine());
    }

    IEnumerator ResetOverviewDelayedCoroutine()
    {
        yield return new WaitForEndOfFrame();
        ResetOverview();
    }

    public void ResetOverview()
    {
        closeOverviewButton.SetActive(true);
		if (eyeCameraWasActive)
			eyeCamera.gameObject.SetActive(true);
		if (cardboardToggleWasActive)
			cardboardToggle.gameObject.SetActive(true);
		// The flags are cleared so that a later reset without a Prepare call does not show the
		// toggles again.
		eyeCameraWasActive = cardboardToggleWasActive = false;

        // The container is restored only if it was changed.
        if (overviewCameraContainer.sizeDelta != overviewCameraContainerSize || overviewCameraContainer.position != overviewCameraContainerPosition)
        {
            StartCoroutine(ResetOverviewStateCoroutine());
        }
        
        overviewCamera.gameObject.GetComponent<RectToScreen>().enabled = true;
    }

    IEnumerator ResetOverviewStateCoroutine()
    {
        // Size is restored first and position only after the end of the frame.
        overviewCameraContainer.sizeDelta = overviewCameraContainerSize;

        yield return new WaitForEndOfFrame();

        overviewCameraContainer.position = overviewCameraContainerPosition;
    }

    public void OpenCameraOverview()
    {
        // isOverviewEnabled tracks the panel's visibility and is set on open and close.
        isOverviewEnabled = true;
        cameraOverview.SetActive(true);
        overviewCamera.gameObject.GetComponent<RectToScreen>().enabled = true;
    }

    public void CloseCameraOverview()
    {
        isOverviewEnabled = false;
        cameraOverview.SetActive(false);
    }
}
