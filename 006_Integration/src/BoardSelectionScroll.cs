/*
 * Fills a scroll view with tickable board rows, built either from BoardView objects or from plain
 * names, and reports the ticked rows as indexes into the list they were built from. Initialize
 * must run first to find the ScrollRect and empty its content. BuildScroll then creates the rows,
 * GetSelectedItems and SelectAll read or set them, and ClearScroll destroys them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardSelectionScroll : MonoBehaviour {

	public BoardSelectionScrollItem boardItemPrefab;
	public Toggle selectAllToggle;

	private ScrollRect scroll;
	private RectTransform boardsContainer;

	private BoardSelectionScrollItem[] boardItems;

	/// <summary>
	/// True when the rows came from the BoardView list, whose first entry gets no row;
	/// GetSelectedItems then adds 1 to each index.
	/// </summary>
	private bool isFromCurrentBoard = false;

	public void Initialize() {
		scroll = GetComponentInChildren<ScrollRect>();
		boardsContainer = scroll.content;

		//Delete all existing children
		for (int i = boardsContainer.childCount - 1; i >= 0; i--) {
			Destroy(boardsContainer.GetChild(i).gameObject);
		}
	}

	public void BuildScroll(List<BoardView> boardList) {
		// Null or empty input returns at once and leaves any earlier rows, boardItems and
		// isFromCurrentBoard unchanged.
		if (boardList == null || boardList.Count == 0) {
			return;
		}

		isFromCurrentBoard = true;

		// Entry 0 gets no row. A list of 4 boards makes 3 rows for boards 1 to 3, and a one-board
		// list makes none.
		boardItems = new BoardSelectionScrollItem[boardList.Count - 1];

		for (int i = 1; i < boardList.Count; i++) {
			boardItems[i - 1] = InstantiateNewBoardItem(boardList[i]);
		}

		if (boardItems.Length > 0) {
			boardItems.Last().SetSeparator (false);
		}

		selectAllToggle.isOn = false;
	}

	public void BuildScroll(string[] boardList) {
		if (boardList == null || boardList.Length == 0) {
			return;
		}

		isFromCurrentBoard = false;

		boardItems = new BoardSelectionScrollItem[boardList.Length];

		for (int i = 0; i < boardList.Length; i++) {
			boardItems[i] = InstantiateNewBoardItem(boardList[i]);
		}

		if (boardItems.Length > 0) {
			boardItems.Last().SetSeparator (false);
		}

		selectAllToggle.isOn = false;
	}

	private BoardSelectionScrollItem InstantiateNewBoardItem(BoardView boardView) {
		BoardSelectionScrollItem newItem = Instantiate(boardItemPrefab);
		newItem.Initialize();
		newItem.transform.SetParent(boardsContainer, false);
		newItem.parentScrollRect = scroll.gameObject;
		newItem.SetBoardView(boardView);

		return newItem;
	}

	private BoardSelectionScrollItem InstantiateNewBoardItem(string boardName) {
		BoardSelectionScrollItem newItem = Instantiate(boardItemPrefab);
		newItem.Initialize();
		newItem.transform.SetParent(boardsContainer, false);
		newItem.parentScrollRect = scroll.gameObject;
		newItem.SetImportedBoard(boardName);

		return newItem;
	}

	public void ClearScroll() {
		//Delete all existing children
		if (boardItems != null) {
			for (int i = 0; i < boardItems.Length; i++) {
				Destroy (boardItems [i].gameObject);
			}
		}

		boardItems = null;
	}

	public int[] GetSelectedItems() {
		List<int> selected = new List<int>();

		// Returns null when no rows have been built or after ClearScroll, and an empty array when
		// no row is ticked.
		if (boardItems == null) {
			return null;
		}

		for (int i = 0; i < boardItems.Length; i++) {
			if (boardItems [i].IsItemSelected ()) {
				if (isFromCurrentBoard) {
					selected.Add (i + 1);
				} else {
					selected.Add (i);
				}
			}
		}

		int[] resultList = new int[selected.Count];
		selected.CopyTo(resultList);
		return resultList;
	}

	public void SelectAll() {
		if (boardItems != null) {
			for (int i = 0; i < boardItems.Length; i++) {
				boardItems [i].SelectItem (selectAllToggle.isOn);
			}
		}
	}
}
