/*
 * A camera button that takes its controller and CameraPosition from SetUpItem and starts
 * deactivated. On an interactable click it resets its visual state, then reports its position to
 * the controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

public class CameraPopUpItem : DualButton
{
    private CameraPopUpController cameraController;
    private CameraPopUpController.CameraPosition itemCameraPosition;

    public void SetUpItem(CameraPopUpController controller, CameraPopUpController.CameraPosition cameraPosition)
    {
        this.cameraController = controller;
        this.itemCameraPosition = cameraPosition;
        DeactivateButton(false);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!isInteractable)
            return;

        // remainActive decides whether the button stays shown as active after the click.
        if (remainActive)
            ChangeButtonState(ButtonState.active);
        else
            ChangeButtonState(ButtonState.normal);

        cameraController.CameraItemClicked(itemCameraPosition);
    }
}
