/*
 * Tracks the used height of one record document page and places elements on it from the top down.
 * PositionElement adds the gap that GetSpacing picks from the previous element type, anchors the
 * element at that depth and then adds its height. CanFitElement tests a height against MAX_HEIGHT.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordDocumentPage : MonoBehaviour
{
    private const float MAX_HEIGHT = 1900f;
    private const float STARTING_HEIGHT = 144f;
    public const float HEADER_POSITION_SPACING = 80f;
    public const float POSITION_PLAYER_SPACING = 40f;
    public const float PLAYER_PLAYER_SPACING = 20f;
    public const float PLAYER_POSITION_SPACING = 60f;
    public RecordDocumentExport.PageElements lastElement = RecordDocumentExport.PageElements.none;
    private float currentHeight = 0f;

    public bool CanFitElement(float elementHeight)
    {
        // The comparison is strict, so a block that would end exactly at 1900 goes to a new page.
        return currentHeight + elementHeight < MAX_HEIGHT;
    }

    public void PositionElement(RectTransform element, RecordDocumentExport.PageElements elementType)
    {

        element.SetParent(transform, false);

        float spacingHeight = GetSpacing(lastElement, elementType);
        currentHeight += spacingHeight;
        element.anchoredPosition = new Vector2(0, -currentHeight);
        currentHeight += element.sizeDelta.y;
        
        lastElement = elementType;
    }

    public static float GetSpacing(RecordDocumentExport.PageElements prev, RecordDocumentExport.PageElements next)
    {
        // Gaps depend only on the previous element, except after a player: 144 before the first
        // element, 80 after the header, 40 after a position, 20 between players and 60 from a
        // player to the next position.
        if (prev == RecordDocumentExport.PageElements.none)
        {
            return STARTING_HEIGHT;
        }
        else if (prev == RecordDocumentExport.PageElements.header)
        {
            return HEADER_POSITION_SPACING;
        }
        else if (prev == RecordDocumentExport.PageElements.position)
        {
            return POSITION_PLAYER_SPACING;
        }
        else
        {
            if (next == RecordDocumentExport.PageElements.player)
            {
                return PLAYER_PLAYER_SPACING;
            }

            return PLAYER_POSITION_SPACING;
        }
    }

    public void SetPageNumber(int index, int total)
    {
        Text pageNumberText = transform.Find("Page Number").GetComponent<Text>();
        pageNumberText.text = index.ToString() + "/" + total.ToString();
    }
}
