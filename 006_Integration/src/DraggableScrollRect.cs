/*
 * A horizontal ScrollRect whose items can be long-pressed, dragged out of the content and dropped
 * at a new place. While an item is dragged, arrow controls found under the parent are shown and
 * scroll the view. Items report the one under the pointer through PointerEnteredItem, and on
 * release the dragged item is reinserted beside it. A changed position is reported through
 * OnBoardOrderChanged as 1-based old and new positions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class DraggableScrollRect : ScrollRect
{
    /// <summary>
    /// The arrows may overscroll 15% past either end.
    /// </summary>
    private const float MIN_HOR = -0.15f;
    private const float MAX_HOR = 1.15f;

    private int itemIndex;
    private DraggableScrollItem draggingItem;
    private DraggableScrollItem hoveredItem;
    private DraggableScrollArrow[] arrows;
    public event Action<int, int> OnBoardOrderChanged;

    private void Awake()
    {
        // Includes inactive arrows; each is reparented to the scroll's parent so it stays put
        // while the content scrolls, and its image stays hidden until a drag starts.
        arrows = this.transform.parent.GetComponentsInChildren<DraggableScrollArrow>(true);
        if (arrows != null)
        {
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].gameObject.SetActive(true);
                arrows[i].parentScrollRect = this;
                arrows[i].SetImageActive(false);
                arrows[i].transform.SetParent(this.transform.parent, true);
            }
        }
    }

    public void Scroll(float amount, DraggableScrollArrow.Direction direction)
    {
        // Arrows only scroll while an item is being dragged.
        if (this.draggingItem != null)
        {
            if(enabled)
            {
                switch (direction)
                {
                    default:
                        return;
                    case DraggableScrollArrow.Direction.left:
                        horizontalNormalizedPosition = Mathf.Max(horizontalNormalizedPosition - amount, MIN_HOR);
                        return;
                    case DraggableScrollArrow.Direction.right:
                        horizontalNormalizedPosition = Mathf.Min(horizontalNormalizedPosition + amount, MAX_HOR);
                        return;
                    case DraggableScrollArrow.Direction.up:
                        // Up and down also move the horizontal position, but without clamping.
                        horizontalNormalizedPosition = horizontalNormalizedPosition + amount;
                        return;
                    case DraggableScrollArrow.Direction.down:
                        horizontalNormalizedPosition = horizontalNormalizedPosition - amount;
                        return;
                }
            }
        }
    }

    private void SetArrowsActive(bool active)
    {
        if (arrows == null)
            return;

        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i].SetImageActive(active);
        }
    }

    public void PointerEnteredItem(DraggableScrollItem item)
    {
        hoveredItem = item;
    }

    public void OnItemLongPressed(DraggableScrollItem item)
    {
        itemIndex = item.transform.GetSiblingIndex();
        draggingItem = item;
        SetArrowsActive(true);
        DetachItem();
    }

    public void OnItemReleased()
    {
        SetArrowsActive(false);
        ReattachItem();
        draggingItem = null;
    }

    private void DetachItem()
    {
        draggingItem.transform.SetParent(this.transform.parent, true);
        draggingItem.state = DraggableScrollItem.ItemState.outOfScroll;
        // Shrunk by 0.8 and restored by 1.25 on release; raycasts are off so the pointer reaches
        // the items beneath and keeps hoveredItem current.
        draggingItem.transform.localScale *= .8f;
        draggingItem.SetImageRaycastTarget(false);
    }

    private void ReattachItem()
    {
        draggingItem.transform.SetParent(this.content.transform, false);
        int newIndex = itemIndex;
        // hoveredItem must be set here. Indices are read after reattaching, when the dragged item
        // sits last: with A B C D E and B dragged (index 1), the content is A C D E B, so dropping
        // right of D (index 2) gives 3 and A C D B E, reported as 2 to 4.
        if (hoveredItem != draggingItem)
        {
            int hoveredIndex = hoveredItem.transform.GetSiblingIndex();
            if (UIUtils.uiCamera.ScreenToWorldPoint(Input.mousePosition).x > hoveredItem.transform.position.x)
                newIndex = hoveredIndex + 1;
            else
                newIndex = hoveredIndex;
        }

        draggingItem.transform.SetSiblingIndex(newIndex);
        draggingItem.state = DraggableScrollItem.ItemState.inScroll;
        draggingItem.transform.localScale *= 1.25f;
        draggingItem.SetImageRaycastTarget(true);

        if(newIndex != itemIndex)
        {
            if (OnBoardOrderChanged != null)
                OnBoardOrderChanged(itemIndex + 1, newIndex + 1);
        }
    }
}
