/*
 * Handles one folder entry in the file dialog's list. Horizontal drags and scroll wheel input go
 * to parentScroll, and a release without a drag selects the folder. Unlike file rows it has no
 * long press: X movement past pointerDragThreshold pixels hands the gesture to the scroll. Pointer
 * enter and exit report this folder's index to FileDialog.PointerInOutFolder.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ListFolder : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IScrollHandler
{
    public ScrollRect parentScroll;

    public Image folderImage;
    public Text folderText;
    public Sprite activeSprite;
    public Color normalColor;
    public Color activeColor;

    public int index;
    public DirectoryInfo directory;

    public FileDialog fileDialog;

    private float pointerDragThreshold = 10f;
    private bool isPointerDown;
    public CanvasGroup canvasGroup;

    private bool canDrag;
    private Vector2 pointerDownPosition;


    /// <summary>
    /// Uses overrideSprite so the base sprite stays untouched and UnselectFolder can restore it by
    /// clearing the override.
    /// </summary>
    public void SelectFolder()
    {
        folderImage.overrideSprite = activeSprite;
        folderText.color = activeColor;

        fileDialog.FolderSelected(index, false);
    }

    public void UnselectFolder()
    {
        folderImage.overrideSprite = null;
        folderText.color = normalColor;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Needs a press that started on this folder and X movement above the threshold; Y movement
        // is ignored.
        if (isPointerDown && Mathf.Abs(eventData.position.x - pointerDownPosition.x) > pointerDragThreshold)
        {
            canDrag = true;
            ExecuteEvents.Execute<IBeginDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.beginDragHandler);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // If OnBeginDrag did not start the list drag, the first drag event past the threshold
        // does, and it returns so begin-drag reaches the scroll before any drag event.
        if (!canDrag && Mathf.Abs(eventData.position.x - pointerDownPosition.x) > pointerDragThreshold)
        {
            canDrag = true;
            ExecuteEvents.Execute<IBeginDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.beginDragHandler);
            return;
        }
        
        if (canDrag)
        {
            ExecuteEvents.Execute<IDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.dragHandler);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canDrag)
        {
            ExecuteEvents.Execute<IEndDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
        pointerDownPosition = eventData.position;
    }

    /// <summary>
    /// Resetting canDrag here means each new press starts undecided between tap and drag.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if (canDrag)
        {
            canDrag = false;
            ExecuteEvents.Execute<IEndDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
        }
        else
        {
            SelectFolder();
        }

    }

    /// <summary>
    /// Takes BaseEventData rather than implementing a pointer-enter interface, so it runs only
    /// where it is wired to an event.
    /// </summary>
    public void VaiPointerEnter(BaseEventData eventData)
    {
        fileDialog.PointerInOutFolder(index, true);
    }

    public void VaiPointerExit(BaseEventData eventData)
    {
        fileDialog.PointerInOutFolder(index, false);
    }

    public void OnScroll(PointerEventData eventData)
    {
        ExecuteEvents.Execute<IScrollHandler>(parentScroll.gameObject, eventData, ExecuteEvents.scrollHandler);
    }
}
