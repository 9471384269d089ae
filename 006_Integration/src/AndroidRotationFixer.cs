/*
 * Makes the screen orientation follow the device between the two landscape orientations; any other
 * device orientation, such as portrait or face up, leaves the current screen orientation as it is.
 */
using UnityEngine;

public class AndroidRotationFixer : MonoBehaviour {

    private void Awake()
    {
        Destroy(this);
    }

    // Update is called once per frame
    void Update () {
        
        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            // Writes only on a mismatch, so frames where the screen already matches set nothing.
            if (Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            if (Screen.orientation != ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
    }
}
