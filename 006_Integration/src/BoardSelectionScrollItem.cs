/*
 * One tickable row of the board selection list, showing a board's thumbnail and name, or only a
 * name for imported boards. Initialize must run before any other method, because it finds the
 * toggle, thumbnail, separator and label by child path. Presses are also passed to the toggle. On
 * release, the row ends the parent scroll drag if one started; otherwise it flips the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BoardSelectionScrollItem : VerticalScrollItem {

	private Toggle toggle;
	private Image boardThumbnail;
	private Image separator;

	private Text boardName;

	public void Initialize() {
		toggle = GetComponentInChildren<Toggle> ();
		boardThumbnail = transform.Find ("Thumbnail Background/Thumbnail Mask/Board Thumbnail").GetComponent<Image> ();
		separator = transform.Find ("Separator").GetComponent<Image>();

		boardName = GetComponentInChildren<Text> (true);
	}

	public void SetBoardView(BoardView boardView) {
		// The sprite covers the whole thumbnail texture, with its pivot at the bottom-left corner.
		boardThumbnail.sprite = Sprite.Create (boardView.m_ThumbnailImage, new Rect(0, 0, boardView.m_ThumbnailImage.width, boardView.m_ThumbnailImage.height), Vector2.zero);
		boardName.text = boardView.m_BoardName;
		toggle.isOn = false;
		separator.enabled = true;
	}

	public void SetImportedBoard(string name) {
		Transform thumbBackground = transform.Find ("Thumbnail Background");
		if (thumbBackground != null) {
			thumbBackground.gameObject.SetActive(false);
		}

		// Imported boards have no thumbnail, so the background is hidden and the label is widened
		// to 590.
		boardName.rectTransform.SetSizeDeltaX (590);
		boardName.text = name;

		toggle.isOn = false;

		separator.enabled = true;
	}

	public void SetSeparator(bool setOn) {
		separator.enabled = setOn;
	}

	public bool IsItemSelected() {
		return toggle.isOn;
	}

	public void SelectItem(bool value) {
		toggle.isOn = value;
	}

	private void OnItemClicked() {
		toggle.isOn = !toggle.isOn;
	}


	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown (eventData);
		toggle.OnPointerDown (eventData);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		isPointerDown = false;

		if (canDrag) {
			canDrag = false;
			ExecuteEvents.Execute (parentScrollRect.gameObject, eventData, ExecuteEvents.endDragHandler);
		} else {
			OnItemClicked ();
		}
	}
}
