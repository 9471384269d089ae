/*
 * Handles one file row in the file dialog's scrolling list, telling a tap, a list scroll and a
 * long press apart. Pointer down starts a timer; if it runs out, the row detaches into the dialog
 * and follows the pointer, and releasing it reports the drop to FileDialog. Vertical movement past
 * pointerDragThreshold cancels the timer and forwards drag and scroll events to parentScroll. A
 * release with neither selects the file. dragDropState, canDragDrop and canDragList carry this
 * state between the event handlers and the CountToDrag coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ListFile : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IScrollHandler
{
    public ScrollRect parentScroll;
    [HeaderAttribute("List Properties")]
    public int index = -1;
    public CanvasGroup canvasGroup;

    [HeaderAttribute("Visual Properties")]
    public Image fileImage;
    public Text fileText;
    public Color backgroundNormalColor;
    public Color backgroundActiveColor;
    public Color textNormalColor;
    public Color textActiveColor;

    public FileInfo file;

    /// <summary>
    /// Pixels of vertical movement from the pointer-down point before the gesture counts as
    /// scrolling the list; only Y is compared.
    /// </summary>
    private float pointerDragThreshold = 10f;
    /// <summary>
    /// Seconds the pointer must be held without movement cancelling the count before the row
    /// becomes draggable.
    /// </summary>
    private float dragTimeThreshold = 1f;
    /// <summary>
    /// World-space offset from the row to the pointer at drag start, so the row keeps its grab
    /// point instead of jumping onto the pointer.
    /// </summary>
    private Vector3 filePointerOffset = Vector3.zero;
    public FileDialog fileDialog;
    /// <summary>
    /// True once the gesture has been handed to parentScroll; cleared on pointer up.
    /// </summary>
    private bool canDragList;
    private Vector2 pointerDownPosition;

    /// <summary>
    /// Only counting matters to the timer: CountToDrag starts drag-drop only if the state is still
    /// counting when it wakes, so setting countingCancelled or normal ends the count.
    /// </summary>
    public enum DragDropStates { dragging, counting, dropped, countingCancelled, normal }
    private DragDropStates dragDropState = DragDropStates.normal;
    /// <summary>
    /// Set when the long press completes; while true, drag events move the row instead of the list.
    /// </summary>
    private bool canDragDrop = false;


    public void SelectFile()
    {
        fileImage.color = backgroundActiveColor;
        fileText.color = textActiveColor;

        fileDialog.FileSelected(index, false);
    }

    public void UnselectFile()
    {
        fileImage.color = backgroundNormalColor;
        fileText.color = textNormalColor;
    }

    /// <summary>
    /// Strips the extension: for "report.txt" the Extension is ".txt", so the first 10 - 4 = 6
    /// characters, "report", remain.
    /// </summary>
    public void SetText()
    {
        fileText.text = file.Name.Substring(0, file.Name.Length - file.Extension.Length);
    }

    /// <summary>
    /// In drag-drop mode this records the grab offset with Z zeroed, so OnDrag, which keeps the
    /// row's own Z, does not shift it in depth. Otherwise, movement past the threshold cancels the
    /// pending long press and starts the list scroll.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canDragDrop)
        {
            Vector3 originalPosition = transform.position;
            Vector3 screenMousePosition = new Vector3(eventData.position.x, eventData.position.y, UIUtils.uiCamera.transform.position.z);
            screenMousePosition = UIUtils.uiCamera.ScreenToWorldPoint(screenMousePosition);
            filePointerOffset = screenMousePosition - originalPosition;

            filePointerOffset = new Vector3(filePointerOffset.x, filePointerOffset.y, 0);
        }
        else
        {
            if (Mathf.Abs(eventData.position.y - pointerDownPosition.y) > pointerDragThreshold)
            {
                if (dragDropState == DragDropStates.counting)
                {
                    ChangeDragDropState(DragDropStates.countingCancelled);
                }
                else
                {
                    ChangeDragDropState(DragDropStates.normal);
                }

                canDragList = true;
                ExecuteEvents.Execute<IBeginDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.beginDragHandler);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canDragDrop)
        {
            Vector3 originalPosition = transform.position;
            Vector3 screenMousePosition = new Vector3(eventData.position.x, eventData.position.y, UIUtils.uiCamera.transform.position.z);
            screenMousePosition = UIUtils.uiCamera.ScreenToWorldPoint(screenMousePosition);
            transform.position = new Vector3(screenMousePosition.x, screenMousePosition.y, originalPosition.z) - filePointerOffset;
        }
        else
        {
            // Before the list takes over, any drag event cancels the pending long press, even one
            // under the threshold; past the threshold the list scroll begins.
            if (!canDragList)
            {
                if (dragDropState == DragDropStates.counting)
                {
                    ChangeDragDropState(DragDropStates.countingCancelled);
                }
                else
                {
                    ChangeDragDropState(DragDropStates.normal);
                }

                if (Mathf.Abs(eventData.position.y - pointerDownPosition.y) > pointerDragThreshold)
                {
                    canDragList = true;
                    ExecuteEvents.Execute<IBeginDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.beginDragHandler);
                }
            }
            else
            {
                // Once scrolling, every drag event goes to the list.
                ChangeDragDropState(DragDropStates.normal);
                ExecuteEvents.Execute<IDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.dragHandler);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Only a list scroll is ended here; a row drag ends in OnPointerUp.
        if (!canDragDrop)
        {
            if (canDragList)
            {
                ExecuteEvents.Execute<IEndDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
            }
        }
    }

    /// <summary>
    /// Records the start point for the threshold checks. The timer starts only from normal, so a
    /// press while counting or dragging starts no second one.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownPosition = eventData.position;

        if (dragDropState == DragDropStates.normal)
        {
            StartCoroutine(CountToDrag());
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A dragged row goes back under the file grid, its index is reported to
        // FileDialog.DroppedFile, and the row is hidden.
        if (canDragDrop)
        {
            canDragDrop = false;
            ChangeDragDropState(DragDropStates.normal);

            transform.SetParent(fileDialog.fileGrid.transform);
            fileDialog.DroppedFile(index);
            gameObject.SetActive(false);
        }
        else
        {
            // Stops a pending CountToDrag, then ends a list scroll if one began, or else treats
            // the release as a tap that selects the file.
            StopAllCoroutines();
            ChangeDragDropState(DragDropStates.normal);

            if (canDragList)
            {
                canDragList = false;
                ExecuteEvents.Execute<IEndDragHandler>(parentScroll.gameObject, eventData, ExecuteEvents.endDragHandler);
            }
            else
            {
                SelectFile();
            }
        }
    }

    public void OnScroll(PointerEventData eventData)
    {
        ExecuteEvents.Execute<IScrollHandler>(parentScroll.gameObject, eventData, ExecuteEvents.scrollHandler);
    }


    /// <summary>
    /// Waits dragTimeThreshold seconds, 1 by default. OnPointerUp stops this coroutine early if the
    /// pointer is released first.
    /// </summary>
    private IEnumerator CountToDrag()
    {
        ChangeDragDropState(DragDropStates.counting);

        yield return new WaitForSeconds(dragTimeThreshold);

        if (dragDropState == DragDropStates.counting)
        {
            StartDragDrop();
        }
        else
        {
            ChangeDragDropState(DragDropStates.normal);
        }
    }

    /// <summary>
    /// Reparents the row to the dialog so it leaves the grid. It halves the row's X scale and
    /// doubles the text's X scale, so the text keeps its on-screen width (0.5 × 2 = 1), then
    /// selects the file.
    /// </summary>
    private void StartDragDrop()
    {
        canDragDrop = true;
        ChangeDragDropState(DragDropStates.dragging);

        transform.SetParent(fileDialog.transform);

        Vector3 rowScale = transform.localScale;
        Vector3 textScale = fileText.transform.localScale;
        transform.localScale = new Vector3(rowScale.x * 0.5f, rowScale.y, rowScale.z);
        fileText.transform.localScale = new Vector3(textScale.x * 2f, textScale.y, textScale.z);

        SelectFile();
    }


    private void ChangeDragDropState(DragDropStates newState)
    {
        dragDropState = newState;
    }
}
