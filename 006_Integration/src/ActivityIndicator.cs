/*
 * Shows or hides a screen-blocking busy overlay with a spinning icon and a label. The spinner
 * turns only while the overlay is shown. In the 3D view, showing the overlay turns 3D navigation
 * off and hiding it turns navigation back on, unless ignore3DGestures is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityIndicator : MonoBehaviour {

    public GameObject uiBlocker;
    public GameObject background;
    public Transform spinner;
    public Text text;
    private bool isShowing = false;

    private void Update() {
        if (isShowing) {
            this.spinner.RotateAround(Vector3.forward, 2f * Time.deltaTime);
        }
    }

    public void UpdateText(string label) {
       this.text.text = label;
    }

    public void Show(bool show, string label = "", bool ignore3DGestures = false) {

        // Asking for the state it is already in does nothing, so the label is not replaced and
        // navigation is not toggled.
        if (this.isShowing != show) {
            this.isShowing = show;
            this.uiBlocker.SetActive(show);
            this.background.SetActive(show);
            spinner.gameObject.SetActive(show);
            text.gameObject.SetActive(show);

            if (!MainButtons.is2DView && !ignore3DGestures) {
                Board3DManager.Set3dNavigationEnabled(!show);
            }

            if (show) {
                this.text.text = label;
            }
        }
    }
}
