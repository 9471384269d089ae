/*
 * Lets the user choose static and animated boards in a dialog. StartDialog fills two scroll lists
 * and stores a callback, and OK or Cancel reports the result through that callback. EndDialog then
 * closes the dialog and empties both lists. The callback receives both lists' selections and the
 * state of an optional extra toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoardSelectionDialog : DefaultDialogController
{
    public delegate void BoardSelectionCallback(int[] selectedStatic, int[] selectedAnimated, bool toggleActivated = false);

    public BoardSelectionCallback selectionCallback;

    public BoardSelectionScroll staticBoards;
    public BoardSelectionScroll animatedBoards;

    public Toggle additionalToggle;
   

    public void Initialize()
    {
        staticBoards.Initialize();
        animatedBoards.Initialize();
    }

    public void StartDialog(BoardSelectionCallback callback, string additionalToggleOption = null)
    {
        selectionCallback = callback;
        // Refreshes the current board's thumbnail before the lists are built, so its entry shows
        // its latest state.
        BoardManager.m_CurrentBoardView.UpdateThumbnail();
        staticBoards.BuildScroll(BoardManager.m_BoardViewList);
        animatedBoards.BuildScroll(BoardManager.m_AnimationBoardViewList);
        if (additionalToggleOption != null)
        {
            additionalToggle.gameObject.GetComponentInChildren<Text>().text = additionalToggleOption;
        }
        // The extra toggle appears only when a label is given; with a null label it stays hidden
        // and OK reports false.
        additionalToggle.gameObject.SetActive(additionalToggleOption != null);
    }

    public void StartDialog(string[] staticBoardNames, string[] animatedBoardNames, BoardSelectionCallback callback, string additionalToggleOption = null)
    {
        selectionCallback = callback;
        staticBoards.BuildScroll(staticBoardNames);
        animatedBoards.BuildScroll(animatedBoardNames);
        // In this overload the extra toggle always stays hidden, so only its label text changes.
        additionalToggle.gameObject.SetActive(false);
        if (additionalToggleOption != null)
        {
            additionalToggle.gameObject.GetComponentInChildren<Text>().text = additionalToggleOption;
        }
    }


    public void EndDialog()
    {
        DialogController.Instance.CloseBoardSelectionDialog();
        staticBoards.ClearScroll();
        animatedBoards.ClearScroll();
    }

    public override void OkButtonClicked()
    {
        if(selectionCallback != null)
            selectionCallback(staticBoards.GetSelectedItems(), animatedBoards.GetSelectedItems(), additionalToggle.gameObject.activeInHierarchy ? additionalToggle.isOn : false);
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
        if (selectionCallback != null)
            selectionCallback(null, null, false);
        EndDialog();
    }
}
