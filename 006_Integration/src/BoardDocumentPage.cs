/*
 * Stacks elements from the top of one page with a running Y offset, puts a gap before each element
 * that depends on the kind of the element before it, and reports whether another element still
 * fits.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardDocumentPage : MonoBehaviour
{
	private const float MAX_Y = 1850.0f;
	private const float STARTING_Y = 145.0f;
	private const float PROJECT_NAME_SPACING = 20.0f;
	private const float TEAM_NAME_SPACING = 35.0f;
	private const float BOARDS_SPACING = 30.0f;

	public BoardDocumentExport.PageElements lastElement = BoardDocumentExport.PageElements.none;

	private float currentY = 0.0f;

	/// <summary>
	/// The element plus its gap must end strictly above MAX_Y.
	/// </summary>
	public bool CanFitElement (float elementHeight)
	{
		return currentY + elementHeight < MAX_Y;
	}

	public void PositionElement (RectTransform element, BoardDocumentExport.PageElements elementType)
	{
		element.SetParent (transform, false);

		// On an empty page the first element sits 145 down; a 100-high project header then leaves
		// currentY at 245, and a team header follows at -265.
		float spacingToApply = GetSpacing (lastElement);

		currentY += spacingToApply;
		element.anchoredPosition = new Vector2 (0.0f, - currentY);
		currentY += element.sizeDelta.y;

		lastElement = elementType;
	}

	public void SetPageNumber (int index, int total)
	{
		string text = index.ToString() + "/" + total.ToString ();
		transform.Find ("Page Number").GetComponent<Text> ().text = text;
	}

	/// <summary>
	/// The gap after a board, and after any kind not listed, is BOARDS_SPACING.
	/// </summary>
	public static float GetSpacing (BoardDocumentExport.PageElements previous)
	{
		if (previous == BoardDocumentExport.PageElements.none)
		{
			return STARTING_Y;
		} else if (previous == BoardDocumentExport.PageElements.project)
		{
			return PROJECT_NAME_SPACING;
		} else if (previous == BoardDocumentExport.PageElements.team)
		{
			return TEAM_NAME_SPACING;
		}

		return BOARDS_SPACING;
	} 
}
