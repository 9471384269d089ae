/*
 * A timeline frame button. When clicked while interactable, it reports its frameNumber to the
 * assigned controller, with the 2D animation tab controller taking precedence over the 3D one. It
 * then runs DualButton's own click handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FrameButton : DualButton
{
    public AnimationTabController animationTabController;
    public Animation3DTabController animation3DTabController;
    public int frameNumber;

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!isInteractable)
        {
            return;
        }

        if (animationTabController != null)
        {
            //tell the controller this button was clicked
            animationTabController.FrameButtonClicked(frameNumber);
        }
        else if (animation3DTabController != null)
        {
            animation3DTabController.FrameButtonClicked(frameNumber);
        }

        base.OnPointerClick(eventData);
    }
}
