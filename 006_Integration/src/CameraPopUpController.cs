/*
 * Runs a popup of nine camera buttons laid out by CameraPosition. Initialize gives each button its
 * position from its array index. OpenPopUp refills the cameras from Board3DManager.camerasParent
 * and lights only the button for the stored position. A click either hands the position to
 * Board3DManager's eight-bit mode or maps it to a camera index and swaps the active camera. The
 * chosen position is kept for the next opening, and the popup then closes through PopUpController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraPopUpController : MonoBehaviour
{
    [Tooltip("Buttons ordered by the enum, from upper-left button to bottom-right (downRight to upLeft)")]
    public CameraPopUpItem[] cameraButtons;
    [Tooltip("Cameras ordered by their own number, from 0 to 8")]
    public Camera[] cameras;

    public enum CameraPosition
    {
        downRight,
        down,
        downLeft,
        right,
        center,
        left,
        upRight,
        up,
        upLeft
    }

    private CameraPosition currentCameraPosition;

    public void Initialize()
    {
        CameraPosition posCounter = CameraPosition.downRight;
        for (int i=0; i<cameraButtons.Length; i++)
        {
            // The postfix increment gives button i the enum value i, which OpenPopUp relies on
            // when it compares the index with currentCameraPosition; a tenth button would get the
            // unnamed value 9.
            cameraButtons[i].SetUpItem(this, posCounter++);
        }

        // up falls to the default branch of GetCameraFromCameraPosition, so the starting position
        // maps to camera 0.
        currentCameraPosition = CameraPosition.up;
    }

    public void OpenPopUp()
    {
        for (int i=0; i<cameras.Length; i++)
        {
            // The array keeps its inspector length, and slot i is refilled from child i on every
            // opening, so the children's order defines the camera numbers used below.
            cameras[i] = Board3DManager.camerasParent.GetChild(i).GetComponent<Camera>();
        }
        for (int i=0; i<cameraButtons.Length; i++)
        {
            if(i!= (int)currentCameraPosition)
                cameraButtons[i].DeactivateButton(false);
            else
                cameraButtons[i].ActivateButton();
        }
    }

    public void ClosePopUp()
    {
        PopUpController.Instance.ClosePopUp();
    }

    public void CameraItemClicked(CameraPosition itemCameraPosition)
    {
        if (Board3DManager.instance.inEightBitMode)
        {
            Board3DManager.instance.SetEightBitCamera(itemCameraPosition);
        }
        else
        {
            int camera = GetCameraFromCameraPosition(itemCameraPosition);
            // For example, left maps to 7 and selects cameras[7].
            SetCurrentCamera(cameras[camera]);
        }
        currentCameraPosition = itemCameraPosition;
        this.ClosePopUp();
    }

    private void SetCurrentCamera(Camera cameraToSet)
    {
        Transform oldCameraTarget = Board3DManager.CurrentCameraGameObject.GetComponent<TBOrbit>().target;
        // A following camera drops its target on the old camera; otherwise the old target is
        // carried over to the new camera's orbit.
        if (oldCameraTarget != null && Board3DManager.GetCurrentTBOrbit.followCamera)
        {
            Board3DManager.CurrentCameraGameObject.GetComponent<FollowTap>().SetDiskCameraTarget(null, false);
        }
        else
        {
            cameraToSet.GetComponent<TBOrbit>().target = oldCameraTarget;
        }

        Board3DManager.CurrentCameraGameObject.SetActive(false);
        cameraToSet.gameObject.SetActive(true);

        cameraToSet.GetComponent<TBOrbit>().ResetCameraParameters();
    }

    private int GetCameraFromCameraPosition(CameraPosition cameraPosition)
    {
        int camera = -1;
        switch (cameraPosition)
        {
            case CameraPosition.downRight:
                camera = 3;
                break;
            case CameraPosition.down:
                camera = 1;
                break;
            case CameraPosition.downLeft:
                camera = 4;
                break;
            case CameraPosition.right:
                camera = 6;
                break;
            case CameraPosition.center:
                camera = 8;
                break;
            case CameraPosition.left:
                camera = 7;
                break;
            case CameraPosition.upRight:
                camera = 2;
                break;
            case CameraPosition.upLeft:
                camera = 5;
                break;
            default:
                camera = 0;
                break;
        }
        return camera;
    }
}
