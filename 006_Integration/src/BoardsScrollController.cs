/*
 * Builds and runs one horizontal list of board items, static or animated depending on isStatic,
 * and turns item actions into BoardManager calls. Initialize gets the DraggableScrollRect, links
 * reorder events to BoardManager.MoveBoardView, stores the dialog callbacks, and fills the list
 * from BoardManager while skipping entry 0 of the source list. Select, copy and add change the
 * board through BoardManager, reinitialize the UI and close the popup. Delete and rename first
 * open a dialog and finish in its callback, using boardToDelete or boardToRename, which are stored
 * when the dialog opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardsScrollController : MonoBehaviour {

    public bool isStatic;

    private List<BoardScrollItem> boardItemList = new List<BoardScrollItem>();
	[HideInInspector]
	public DraggableScrollRect scroll;

    private BoardView boardToDelete;
    private ConfirmationDialog.ConfirmationDialogCallback removeBoardConfirmationCallback;

    private BoardView boardToRename;
    private TextInputDialog.TextInputDialogCallback renameBoardCallback;
    private TextInputDialog.StringValidation boardNameValidate;

    private int indexToRename = -1;
    private int selectedItemIndex = -1;

    /// <summary>
    /// These have public setters only; BoardsPopUpController sets both before it calls Initialize.
    /// </summary>
    public BoardScrollItem boardItemPrefab { private get; set; }
    public BoardsPopUpController boardsController { private get; set; }

    public void StartScroll() {
        EnableScroll();
        SnapToSelectedItem();
    }

    private void EnableScroll() {
        // Entry 0 is left out to match the items built by InitializeScroll, so the scrollbar
        // appears only from 5 visible items up.
        int elementsCount = isStatic ? BoardManager.m_BoardViewList.Count - 1 : BoardManager.m_AnimationBoardViewList.Count - 1;
        //if the list contains more than 4 elements, there are more elements to scroll
        if (elementsCount > 4) {
            scroll.enabled = true;
            scroll.horizontalScrollbar.gameObject.SetActive(true);
        }
        else {
            scroll.enabled = false;
            scroll.horizontalScrollbar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pages are 4 items wide. With 10 items and selectedItemIndex 5, the first-page and last-page
    /// checks fail (5 is not above 6). That gives maxPages 9/4 = 2 and page 5/4 = 1, so the
    /// position is 1 × 1/3 ≈ 0.33. With no selection, the position is left where it was.
    /// </summary>
    private void SnapToSelectedItem() {
        //easy case, there are less elements
        if (boardItemList.Count < 4) {
            scroll.horizontalNormalizedPosition = 0f;
            return;
        }
        //there is no selected item
        if (selectedItemIndex == -1) {
            return;
        }
        //selection in the first page
        if (selectedItemIndex < 4) {
            scroll.horizontalNormalizedPosition = 0f;
            return;
        }

        //selection in the last page
        if (selectedItemIndex > boardItemList.Count - 4) {
            scroll.horizontalNormalizedPosition = 1f;
            return;
        }

        //current page = N (from 1 to max pages)
        //normalized pos = n (from 0 to 1) -> pos = 1 / (maxPages + 1) * n
        int maxPages = (boardItemList.Count - 1) / 4;
        int currentPages = selectedItemIndex / 4;
        float difPercent = 1f / ((float)maxPages + 1f);
        scroll.horizontalNormalizedPosition = currentPages * difPercent;
    }

    /// <summary>
    /// This must run before StartScroll or Reinitialize, because scroll is fetched here.
    /// </summary>
    public void Initialize() {
		scroll = GetComponent<DraggableScrollRect>();
		scroll.OnBoardOrderChanged += ItemsChangedPlace;

        // The delegates are created once and reused for each dialog that opens.
        removeBoardConfirmationCallback = RemoveBoardConfirmationCallback;
        renameBoardCallback = RenameBoardCallback;
        boardNameValidate = ValidateBoardName;
        InitializeScroll();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount does not shrink while this loop
    /// runs.
    /// </summary>
    public void Clear() {
        boardItemList.Clear();
        for (int i = scroll.content.childCount - 1; i >= 0; i--) {
            Object.Destroy(scroll.content.GetChild(i).gameObject);
        }
        boardToDelete = null;
		scroll.horizontalNormalizedPosition = 0f;
    }

    public void Reinitialize()
    {
        Clear();
        InitializeScroll();
    }

    private void InitializeScroll()
    {
        // Scrolling is switched on while the list is built; EnableScroll later decides whether it
        // stays on.
        scroll.enabled = true;
        List<BoardView> boardViewList = isStatic ? BoardManager.m_BoardViewList : BoardManager.m_AnimationBoardViewList;
        selectedItemIndex = -1;
        // Source entry i becomes item i-1, so item indices start at 0. The last item has no
        // separator.
        for (int i = 1; i < boardViewList.Count; i++)
        {
            BoardView itemBoardView = boardViewList[i];
            BoardScrollItem scrollItem = InstantiateBoardItem();

			bool hasSeparator = i < boardViewList.Count - 1;
			scrollItem.SetUpItem(scroll, itemBoardView, this, hasSeparator, i-1);

            // Only the item for the current board is highlighted, and its position in the source
            // list is kept for SnapToSelectedItem.
            if (itemBoardView == BoardManager.m_CurrentBoardView) {
                scrollItem.ActivateItem();
                selectedItemIndex = i;
            }
            else {
                scrollItem.DeactivateItem();
            }
        }
    }

    private BoardScrollItem InstantiateBoardItem()
    {
        BoardScrollItem item = Instantiate(boardItemPrefab);
        // Passing false keeps the prefab's local layout under the content instead of its world
        // position.
        item.transform.SetParent(scroll.content.transform, false);
        boardItemList.Add(item);
        return item;
    }

    /// <summary>
    /// This walks the content's children rather than boardItemList, so every child needs a
    /// BoardScrollItem component.
    /// </summary>
    public void UpdateThumbnails() {
        for (int i = 0; i < scroll.content.childCount; i++)
        {
			scroll.content.GetChild(i).GetComponent<BoardScrollItem>().UpdateThumbnail();
        }
    }

    public void DeactivateAllItems() {
        for (int i = 0; i < boardItemList.Count; i++)
        {
            boardItemList[i].DeactivateItem();
        }
    }
	
	public void AddBoardButtonClicked()
	{
		LicenseManager.FEATURE_LOCKED_RESULT featureLockedResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.ADD_COPY_BOARD);
		// When adding is locked, the message is shown and the popup is closed through the shared
		// popup controller.
		if (featureLockedResult != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED) {
			Demo.ShowFeatureLockedMessage(featureLockedResult, null);
			PopUpController.Instance.boardsPopUpController.ClosePopUp();
		}
		else {
			ToolbarController.Instance.CloseToolbars();

			if (isStatic) {
				// This selects entry 0 of the source list, the one entry this list never shows,
				// and logs the matching analytics event.
				BoardManager.SelectBoard(0);
				GoogleAnalyticsHelper.LogEvent("NewBoard");
			}
			else {
				BoardManager.SelectAnimationBoard(0);
				GoogleAnalyticsHelper.LogEvent("NewAnimationBoard");
			}
			UIMaster.Instance.Reinitialize();
			boardsController.DeactivateAllItemsInScroll(!isStatic);

			ClosePopUp();
		}
	}

	/// <summary>
	/// Which manager list is used depends on the animation argument, not on isStatic.
	/// </summary>
	public void ItemSelected(int index, bool animation = false) {
		ToolbarController.Instance.CloseToolbars();
		if (animation) {
            BoardManager.SelectAnimationBoard(index);
		}
		else {
            BoardManager.SelectBoard(index);
		}
		UIMaster.Instance.teamRosterMenu.SetUpdateSpriteFlags(false, false);
		UIMaster.Instance.Reinitialize();
        boardsController.DeactivateAllItemsInScroll(!isStatic);
		ClosePopUp();
	}

	public void ItemSelected(BoardView itemBoardView, int index = -1) {
		ToolbarController.Instance.CloseToolbars();
		if (!isStatic) {
			BoardManager.SelectAnimationBoard(itemBoardView);
		}
		else {
            BoardManager.SelectBoard(itemBoardView);
		}
		UIMaster.Instance.teamRosterMenu.SetUpdateSpriteFlags(false, false);
		UIMaster.Instance.Reinitialize();
        boardsController.DeactivateAllItemsInScroll(!isStatic);
		ClosePopUp();
	}

	public void ItemCopyBoardClicked(BoardView itemBoardView)
	{
		LicenseManager.FEATURE_LOCKED_RESULT featureLockedResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.ADD_COPY_BOARD);
		if (featureLockedResult != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED) {
			Demo.ShowFeatureLockedMessage(featureLockedResult, null);
		}
		else {

			ToolbarController.Instance.CloseToolbars();
			if (!isStatic) {
				// Animated boards are cloned and the clone is selected; static boards use
				// DuplicateBoardAndSelect.
				BoardManager.SelectAnimationBoard(AnimatedBoardManager.CloneAnimatedBoard((AnimatedBoardView)itemBoardView,true));
			}
			else {
                BoardManager.DuplicateBoardAndSelect(itemBoardView);
			}
			UIMaster.Instance.Reinitialize();
            boardsController.DeactivateAllItemsInScroll(!isStatic);

			ClosePopUp();
		}
	}

	public void ItemDeleteBoardClicked(BoardView itemBoardView)
	{
        // The board is kept in a field because the confirmation callback runs later and receives
        // only the result.
        boardToDelete = itemBoardView;
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.DELETE_BOARD_TEXT, removeBoardConfirmationCallback);
	}

    /// <summary>
    /// The popup closes whatever the answer is; the board is deleted only on yes.
    /// </summary>
    public void RemoveBoardConfirmationCallback(ConfirmationDialog.DialogResult result) {
        if (result == ConfirmationDialog.DialogResult.yes)
        {
            ToolbarController.Instance.CloseToolbars();
			if (!isStatic) {
				BoardManager.DeleteAnimationBoard(boardToDelete);
			}
			else {
                BoardManager.DeleteBoard(boardToDelete);
			}
			UIMaster.Instance.Reinitialize();
        }

        ClosePopUp();
    }

	public void ItemRenameBoardClicked(BoardView itemBoardView, int index) {
        boardToRename = itemBoardView;
        indexToRename = index;
        DialogController.Instance.OpenTextInputDialog(DravatiaText.RENAME_BOARD_LABEL, boardToRename.m_BoardName, false, renameBoardCallback, boardNameValidate);
    }

    /// <summary>
    /// The new name is stored in upper case, so typing "home" saves "HOME". indexToRename is the
    /// item index (source index minus 1), which matches the order of boardItemList.
    /// </summary>
    public void RenameBoardCallback(TextInputDialog.DialogResult result, string inputString) {
        if (result == TextInputDialog.DialogResult.ok) {
            boardToRename.m_BoardName = inputString.ToUpperInvariant();
            boardItemList[indexToRename].UpdateName(boardToRename.m_BoardName);
        }
    }

    public void ItemsChangedPlace(int fromIndex, int toIndex)
    {
        // Indices come from the scroll's reorder event; the last argument tells BoardManager which
        // list to change.
        BoardManager.MoveBoardView(fromIndex, toIndex, !isStatic);
    }

    private void ClosePopUp() {
        // The close request is skipped when this component is inactive or disabled.
        if (isActiveAndEnabled) {
            boardsController.ClosePopUp();
        }
    }

    public bool ValidateBoardName(string boardName) {
        // Any name with at least one character passes, including one made only of spaces.
        return boardName.Length >= 1;
    }
}
