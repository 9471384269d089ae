/*
 * Shows one board's name and thumbnail in a board list and sends actions on it to the owning
 * BoardsScrollController. Child BoardScrollItemElement components report pointer down and up
 * together with their element type. These types are recorded and then passed to the draggable base
 * class. When the base class reports a click, the action runs only if the press and the release
 * landed on the same element. SetUpItem must run first, because it stores the board, controller
 * and index and wires the child elements.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoardScrollItem : DraggableScrollItem {

	BoardsScrollController boardsScrollController;
	BoardView itemBoardView;
    public GameObject separator;

	public Image thumbnail;
	public Image nameBackground;
	public Text boardName;
	public Sprite nameBackgroundActiveSprite;

	public int index { get; private set; }

	BoardScrollItemElement[] elements;

	BoardScrollItemElement.ElementType pointerDownType = BoardScrollItemElement.ElementType.Other;
	BoardScrollItemElement.ElementType pointerUpType = BoardScrollItemElement.ElementType.Other;

	/// <summary>
	/// The index is the item's position in the controller's boardItemList, and rename uses it to
	/// find this item again.
	/// </summary>
	public void SetUpItem(DraggableScrollRect scroll, BoardView boardView, BoardsScrollController controller, bool hasSeparator, int listIndex) {
		parentScrollRect = scroll;
		itemBoardView = boardView;
		boardsScrollController = controller;
		index = listIndex;
		if (itemBoardView.m_ThumbnailImage == null) {
			itemBoardView.UpdateThumbnail();
		}
		boardName.text = boardView.m_BoardName;
        separator.SetActive(hasSeparator);

		// Passing true includes inactive children, so elements that are hidden at setup are still
		// given their parent.
		elements = GetComponentsInChildren<BoardScrollItemElement>(true);
		for (int i = 0; i < elements.Length; i++) {
			elements[i].parentItem = this;
		}
	}

	public void UpdateName(string newName) {
		boardName.text = newName;
	}

	public void UpdateThumbnail() {
		// Without a texture, this call only asks the board to render one and returns, so the
		// sprite shows on a later call.
		if (itemBoardView.m_ThumbnailImage == null) {
			Debug.LogError("UpdateThumbnail " + itemBoardView.m_BoardName);
			itemBoardView.UpdateThumbnail();
			return;
		}
		// Builds a new sprite that covers the whole texture, with its pivot at the centre.
		thumbnail.sprite = Sprite.Create(itemBoardView.m_ThumbnailImage, new Rect(0f, 0f, itemBoardView.m_ThumbnailImage.width, itemBoardView.m_ThumbnailImage.height), new Vector2(0.5f, 0.5f));
	}

	public void ActivateItem() {
		nameBackground.overrideSprite = nameBackgroundActiveSprite;
	}

	public void DeactivateItem() {
		nameBackground.overrideSprite = null;
	}

	void CopyBoardButtonClicked() {
		boardsScrollController.ItemCopyBoardClicked(itemBoardView);
	}

	void DeleteBoardButtonClicked() {
		boardsScrollController.ItemDeleteBoardClicked(itemBoardView);
	}

	void RenameBoardButtonClicked() {
		boardsScrollController.ItemRenameBoardClicked(itemBoardView, index);
	}

	void ItemSelected() {
		boardsScrollController.ItemSelected(itemBoardView, index);
	}

	/// <summary>
	/// The Other type and any unlisted type do nothing.
	/// </summary>
	public void ElementClicked(BoardScrollItemElement.ElementType elementType) {
		switch (elementType) {
			case BoardScrollItemElement.ElementType.Thumb:
				ItemSelected ();
				break;
			case BoardScrollItemElement.ElementType.Copy:
				CopyBoardButtonClicked ();
				break;
			case BoardScrollItemElement.ElementType.Delete:
				DeleteBoardButtonClicked ();
				break;
			case BoardScrollItemElement.ElementType.Name:
				RenameBoardButtonClicked ();
				break;
			default:
				break;
		}
	}

	public void OnElementPointerDown(PointerEventData eventData, BoardScrollItemElement.ElementType type) {
		pointerDownType = type;
		OnPointerDown(eventData);
	}

	public void OnElementPointerUp(PointerEventData eventData, BoardScrollItemElement.ElementType type) {
		pointerUpType = type;
		OnPointerUp(eventData);
	}

	/// <summary>
	/// Pressing on Copy and releasing on Delete gives two different types, so no action runs.
	/// </summary>
	protected override void OnPointerUpClick () {
		if (pointerUpType == pointerDownType) {
			ElementClicked(pointerUpType);
		}
	}

	/// <summary>
	/// The base class toggles only this item's own image, so each child element is switched as well
	/// to keep it from catching raycasts.
	/// </summary>
	public override void SetImageRaycastTarget(bool active) {
		base.SetImageRaycastTarget(active);
		for (int i = 0; i < elements.Length; i++) {
			elements[i].SetRaycastTarget(active);
		}
	}
}
