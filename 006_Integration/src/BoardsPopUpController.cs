/*
 * Manages the two board lists of the boards popup, one for static boards and one for animated
 * boards. Initialize gives each BoardsScrollController the shared item prefab, its kind flag and a
 * back reference, then builds it. OpenPopUp refreshes thumbnails and then enables and positions
 * both scrolls. ImportBoards closes the popup and opens a file dialog whose close callback handles
 * the import.
 */
using UnityEngine;


public class BoardsPopUpController : MonoBehaviour {

	public BoardScrollItem boardItemPrefab;
	public BoardsScrollController animatedScroll;
	public BoardsScrollController staticScroll;

	RectTransform background;

	public void OpenPopUp() {
		// The current board's thumbnail is rendered first, so its list item picks up a fresh image
		// in the calls that follow.
		BoardManager.m_CurrentBoardView.UpdateThumbnail();
		staticScroll.UpdateThumbnails();
		animatedScroll.UpdateThumbnails();

		staticScroll.StartScroll();
		animatedScroll.StartScroll();
	}

	public void ClosePopUp() {
		PopUpController.Instance.ClosePopUp();
	}

	public void Initialize() {
		staticScroll.boardItemPrefab = boardItemPrefab;
		staticScroll.isStatic = true;
        staticScroll.boardsController = this;
		staticScroll.Initialize();

		animatedScroll.boardItemPrefab = boardItemPrefab;
		animatedScroll.isStatic = false;
        animatedScroll.boardsController = this;
        animatedScroll.Initialize();
	}

	public void Reinitialize() {
		staticScroll.Reinitialize();
		animatedScroll.Reinitialize();
	}

	/// <summary>
	/// A scroll calls this with the opposite of its own kind, so the other list loses its highlight
	/// after a board of this kind becomes current.
	/// </summary>
	public void DeactivateAllItemsInScroll(bool isStatic) {
        if (isStatic) {
            staticScroll.DeactivateAllItems();
        }
        else {
            animatedScroll.DeactivateAllItems();
        }
	}

	public void Clear() {
		staticScroll.Clear();
        animatedScroll.Clear();
	}


    //************************ IMPORT METHODS ************************
    public void ImportBoards()
    {
        ClosePopUp();

        // Drops the first character of the save extension before handing it to the dialog.
        string ext = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
        FileManagerSettings.WindowsCallbackDelegate windowsCloseCallback = new FileManagerSettings.WindowsCallbackDelegate(FileDialogListener.ImportProjectDelegateStatic);
        // Forward slashes in the projects path become backslashes for the dialog, and
        // ImportProjectDelegateStatic runs when the dialog closes.
        FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"),
            ext,
            FileManagerSettings.SAVE_FILE_FILTER,
            false, windowsCloseCallback);
    }
}
