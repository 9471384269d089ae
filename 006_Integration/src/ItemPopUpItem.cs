/*
 * Turns a popup menu entry into a source of new board items. A left press creates an item of
 * objectType and starts moving it through ObjectController. The release then discards that item if
 * the pointer moved 15 or more pixels on either axis. Drag events are passed on to scrollRect so
 * the list still scrolls, and Start hides the entry for any sport listed in removeSports.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemPopUpItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public OBJECT_TYPE objectType;
    public BoardManager.SPORTID[] removeSports;
    public GameObject scrollRect;

    private Vector3 startPosition;
    private Vector3 endPosition;

    /// <summary>
    /// This runs once, so the entry is shown or hidden for the sport current at start. A null
    /// removeSports leaves it shown for every sport.
    /// </summary>
    public void Start()
    {
        if (removeSports == null)
        {
            return;
        }
        foreach (BoardManager.SPORTID sportToNotAdd in removeSports)
        {
            if (BoardManager.m_CurrentSport == sportToNotAdd)
            {
                gameObject.SetActive(false);
                return;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        // Presses are ignored while the board is dragging or in either ink mode.
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.DRAGGING ||
            BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK ||
            BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK_ERASE)
        {
            return;
        }

        // A custom item places nothing. The press closes the popup and opens the image step of the
        // create-item dialog instead.
        if (objectType == OBJECT_TYPE.CUSTOM_ITEM)
        {
            PopUpController.Instance.ClosePopUp();
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
            UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();
            DialogController.Instance.createItemDialog.AddImageButtonClicked();
            return;
        }
        BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
        UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();
        PopUpController.Instance.instantiatedItem = true;
        ObjectView objectView = BoardManager.m_CurrentBoardView.m_TrainningItems.AddNewItem(new ObjectModel(objectType), null);
        // The cast assumes items that rotate with the camera are ItemView instances. Their angles
        // are then taken from the board camera.
        if (objectView.m_ObjectModel.RotatesWithCamera == true)
        {
            ((ItemView)objectView).SetRotationFromCameraIndex();
            objectView.m_AssociatedGameObject.transform.localEulerAngles = BoardManager.m_CurrentBoardView.m_Camera.GetObjectRotation();
        }

        Vector3 inputPosition = InputController.GetCurrentInputPosition();
        float itemZDepth = -27f;

        // The press position is kept so OnPointerUp can measure how far the pointer travelled.
        startPosition = eventData.position;
        InputController.CancelDoubleClick();
        ObjectController.MouseDown(objectView.m_AssociatedGameObject, inputPosition.x, inputPosition.y, itemZDepth);
        ToolbarController.Instance.CloseToolbars();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        endPosition = eventData.position;

        // This check only acts when a dragged object exists, such as the item created by the
        // press.
        if (BoardManager.m_DraggingObject != null)
        {
            if (!IsMovementThresholdValid(startPosition.x, endPosition.x) || !IsMovementThresholdValid(startPosition.y, endPosition.y))
            {
                // The dragged view is removed from the board's item list before its GameObject is
                // destroyed, and then move mode is restored.
                BoardManager.m_CurrentBoardView.m_TrainningItems.m_ObjectList.Remove((AnimatedObjectView)BoardManager.m_DraggingObjectView);
                Destroy(BoardManager.m_DraggingObject);
                BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
            }
        }
    }

    /// <summary>
    /// These forward to scrollRect, so dragging across an entry scrolls the list.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        ExecuteEvents.Execute(scrollRect, eventData, ExecuteEvents.dragHandler);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        ExecuteEvents.Execute(scrollRect, eventData, ExecuteEvents.beginDragHandler);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        ExecuteEvents.Execute(scrollRect, eventData, ExecuteEvents.endDragHandler);
    }
    public void OnScroll(PointerEventData eventData)
    {
        ExecuteEvents.Execute(scrollRect, eventData, ExecuteEvents.scrollHandler);
    }

    /// <summary>
    /// Returns true only when the two values differ by less than 15. For example, 100 and 114 give
    /// true, but 100 and 115 give false because 100 &lt;= 115 - 15.
    /// </summary>
    private bool IsMovementThresholdValid(float x, float y)
    {
        if (x >= y + 15f || x <= y - 15f)
        {
            return false;
        }
        return true;
    }
}
