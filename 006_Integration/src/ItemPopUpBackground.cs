/*
 * Closes the item popup when its background is clicked, or when the pointer enters it during a
 * board drag. Pointer down is handled but does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemPopUpBackground : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerClickHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.DRAGGING)
        {
            PopUpController.Instance.ClosePopUp();
            return;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        return;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        PopUpController.Instance.ClosePopUp();
    }
}
