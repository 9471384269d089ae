using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollInputField : InputField
{
    private ScrollSnapInputFieldController scrollSnapController;

    protected override void Start()
    {
        base.Start();
        // See if a parent has a ScrollSnapController
        scrollSnapController = transform.parent.GetComponent<ScrollSnapInputFieldController>();
    }

    /// <summary>
    /// Clears the drag flag on every press, so a drag from an earlier gesture cannot block this
    /// click.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (scrollSnapController != null)
        {
            scrollSnapController.ResetHasDragged();
        }
    }

    /// <summary>
    /// A tap that turned into a page swipe must not focus the field.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        // If there is a parent scroll snap that has been dragged, then dont send the click signal
        if (scrollSnapController != null)
        {
            if (!scrollSnapController.HasDragged())
            {
                base.OnPointerClick(eventData);
            }
        }
        else
        {
            base.OnPointerClick(eventData);
        }
    }
}
