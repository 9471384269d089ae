/*
 * Represents one touchable part of a load-team row that has three looks: pressed, active and idle.
 * Each look swaps the background and foreground sprites and the text colour, and skips any of the
 * three that is unassigned. Pointer events go to the parent row, which switches all its elements
 * at once. On release, the drag state inherited from VerticalScrollItem decides whether the touch
 * ends a scroll or counts as a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoadTeamScrollItemElement : VerticalScrollItem
{
    public LoadTeamScrollItem.ElementTypes elementType;

    public LoadTeamScrollItem parentItem;

    // Background Image and Sprites
    [Header("Background Object and Sprites")]
    public Image background;
    public Sprite backgroundPressed;
    public Sprite backgroundActive;

    // Foreground Image and Sprites
    [Header("Foreground Image and Sprites")]
    public Image foreground;
    public Sprite foregroundPressed;
    public Sprite foregroundActive;

    // Foreground Text and Colors
    [Header("Foreground Text and Colors")]
    public Text text;
    public Color textIdle;
    public Color textPressed;
    public Color textActive;

    public void OnItemPressed()
    {

        if (background != null)
        {
            background.overrideSprite = backgroundPressed;
        }
        if (foreground != null)
        {
            foreground.overrideSprite = foregroundPressed;
        }
        if (text != null)
        {
            text.color = textPressed;
        }
    }

    public void OnItemClicked()
    {
        if (background != null)
        {
            background.overrideSprite = backgroundActive;
        }
        if (foreground != null)
        {
            foreground.overrideSprite = foregroundActive;
        }
        if (text != null)
        {
            text.color = textActive;
        }
    }

    /// <summary>
    /// Idle removes the sprite overrides so each Image falls back to its own sprite.
    /// </summary>
    public void OnItemIdle()
    {
        if (background != null)
        {
            background.overrideSprite = null;
        }
        if (foreground != null)
        {
            foreground.overrideSprite = null;
        }
        if (text != null)
        {
            text.color = textIdle;
        }
    }

    /// <summary>
    /// Lets the base class record the press first, then puts the whole row in its pressed look.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        parentItem.OnElementPressed(elementType);
    }

    /// <summary>
    /// If a drag began during this touch, the drag is ended on the parent scroll view and the row
    /// returns to idle; only a touch that never became a drag selects the row and runs its action.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if(canDrag)
        {

            canDrag = false;
            ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect,eventData,ExecuteEvents.endDragHandler);
            parentItem.DeactivateItem();

        }
        else
        {
            parentItem.OnElementClicked(elementType);
        }
    }
}
