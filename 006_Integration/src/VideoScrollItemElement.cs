/*
 * Gives one part of a video row three looks (idle, pressed and active) by swapping override
 * sprites and text colour on whichever graphics are assigned. Pointer events go to the parent
 * VideoScrollItem, which decides which sibling elements change look and what action a click
 * triggers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VideoScrollItemElement : VerticalScrollItem
{

    public VideoScrollItem.ElementTypes elementType;
    public VideoScrollItem parentItem;
    [Header("Background Object and Sprites")]
    public Image background;
    public Sprite backgroundPressed;
    public Sprite backgroundActive;
    [Header("Foreground Image and Sprites")]
    public Image foreground;
    public Sprite foregroundPressed;
    public Sprite foregroundActive;
    [Header("Foreground Text and Colors")]
    public Text text;
    public Color textIdle;
    public Color textPressed;
    public Color textActive;
    

    public void SetEnabled(bool enabled)
    {
        if(background != null)
            background.enabled = enabled;
        if (foreground != null)
            foreground.enabled = enabled;
        if (text != null)
            text.enabled = enabled;
    }

    public void OnItemPressed()
    {
        // Each graphic is null-checked because an element may have any subset of background,
        // foreground and text.
        if (background != null)
            background.overrideSprite = backgroundPressed;
        if (foreground != null)
            foreground.overrideSprite = foregroundPressed;
        if (text != null)
            text.color = textPressed;
    }

    public void OnItemClicked()
    {
        if (background != null)
            background.overrideSprite = backgroundActive;
        if (foreground != null)
            foreground.overrideSprite = foregroundActive;
        if (text != null)
            text.color = textActive;
    }

    public void OnItemIdle()
    {
        // Clearing the overrides returns each Image to its own sprite.
        if (background != null)
            background.overrideSprite = null;
        if (foreground != null)
            foreground.overrideSprite = null;
        if (text != null)
            text.color = textIdle;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // A press only highlights the row. The action waits for pointer up.
        parentItem.OnElementPressed(elementType);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // base.OnPointerUp is not called, so the pointer flag is reset here instead.
        isPointerDown = false;
        // If canDrag is set, the gesture counts as a scroll: the scroll view gets an end-drag
        // event, the row returns to idle and no click action runs. Otherwise pointer up is treated
        // as the click.
        if (canDrag)
        {
            canDrag = false;
            ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
            parentItem.DeactivateItem();
        }
        else
        {
            parentItem.OnElementClicked(elementType);
        }
    }
}
