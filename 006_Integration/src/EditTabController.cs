/*
 * Maps the edit tab's toggles and buttons onto the board mode and the static InkCollector drawing
 * settings. Each style handler reads every ink setting with GetInkMode, changes one or more of
 * them, writes them all back with ChangeMode, and then calls UpdateToggleStates. That method
 * repaints every toggle from BoardManager and InkCollector state rather than from the control that
 * was clicked. stateToStart holds the board mode applied when the tab opens, and stateBeforeEraser
 * holds the mode restored when the eraser is turned off. Colour, items, notes, effects and
 * erase-all open pop-ups or dialogs whose callbacks update the tab afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditTabController : MonoBehaviour
{    

    [Header("Drawing Toggles")]
    public DualToggle moveToggle;
    public DualToggle lineToggle;
    public DualToggle freeDrawingToggle;
    public DualToggle rectangleToggle;

    public DualToggle circleToggle;
    public DualToggle shapeToggle;
    public DualToggle curveToggle;

    [Header("Drawing Types Toggles")]
    public DualToggle thickSmallToggle;
    public DualToggle thickMediumToggle;
    public DualToggle thickLargeToggle;
    public DualToggle dashedToggle;
    public DualToggle doubleLineToggle;
    public DualToggle shadedToggle;
    public DualToggle arrowSinToggle;
    public DualToggle arrowStraightToggle;
    public DualToggle arrowBlockToggle;
    /// <summary>
    /// Parent of the line-style toggles, shown for line, free and curve drawing and hidden for
    /// rectangle and circle.
    /// </summary>
    public GameObject inkTypeToggles;
    /// <summary>
    /// Parent of the rectangle and circle toggles, shown only while a shape mode is active.
    /// </summary>
    public GameObject shapesParent;

    [Header("Pop-up Toggles")]
    public DualButton colorToggle;
    public Image colorImage;
    /// <summary>
    /// Its world position anchors the colour picker pop-up.
    /// </summary>
    public Transform colorPickerReferencePosition;
    public DualButton itemsToggle;

    [Header("Buttons")]
    public DualButton eraserToggle;
    public DualButton eraseAllButton;
    public DualButton notesButton;
    public DualButton textButton;
    public DualButton effectsButton;

    // Keeping track of last shape drawn so we know which shape to switch to when the user clicks on the shape button.
    bool lastShapeCircle = true;
    
    private BoardManager.BOARDMANAGER_STATE stateBeforeColorPicker;
    /// <summary>
    /// Mode that was active before the eraser was switched on; a second eraser click restores it.
    /// </summary>
    private BoardManager.BOARDMANAGER_STATE stateBeforeEraser;
    /// <summary>
    /// Board mode applied by StartTab; each mode-changing handler updates it so the tab reopens in
    /// the last chosen mode.
    /// </summary>
    private BoardManager.BOARDMANAGER_STATE stateToStart;

    public void Initialize()
    {
        // The first StartTab opens the tab in ink mode.
        stateToStart = BoardManager.BOARDMANAGER_STATE.INK;
        colorImage.color = InkCollector.m_Color;
    }

    public void StartTab()
    {
        // The mode is applied before the repaint, because UpdateToggleStates reads the board state
        // to choose what to show.
        BoardManager.ChangeMode(stateToStart);

        UpdateToggleStates();

        // Resyncs the swatch, since the ink colour may have changed while the tab was closed.
        colorImage.color = InkCollector.m_Color;
    }

    /// <summary>
    /// The board mode selects one of four branches: ink, ink erase, text, and any other state
    /// treated as move. Only the ink branch reads the real style flags; the others force all six to
    /// false, so the shared tail turns every style toggle off.
    /// </summary>
    public void UpdateToggleStates()
    {
        bool isDashed;
        bool isArrow;
        bool isArrowBlock;
        bool isSine;
        bool isShaded;
        bool isDoubleLine;
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            InkCollector.CollectorModeEnum mode;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);

            // Every mode toggle is cleared first and then only the one matching the ink mode is
            // lit, so at most one tool shows active apart from the shared shape toggle.
            lineToggle.DeactivateToggle();
            curveToggle.DeactivateToggle();
            freeDrawingToggle.DeactivateToggle();
            circleToggle.DeactivateToggle();
            rectangleToggle.DeactivateToggle();
            shadedToggle.DeactivateToggle();
            shapeToggle.DeactivateToggle();
            moveToggle.DeactivateToggle();

            // Line, free and curve show the style toggles and hide the shape row and shaded
            // toggle; rectangle and circle do the reverse and also light the shared shape toggle.
            if (mode == InkCollector.CollectorModeEnum.Line)
            {
                inkTypeToggles.SetActive(true);
                shapesParent.SetActive(false);
                shadedToggle.gameObject.SetActive(false);
                lineToggle.ActivateToggle();
            }
            else if (mode == InkCollector.CollectorModeEnum.Free)
            {
                shadedToggle.gameObject.SetActive(false);
                inkTypeToggles.SetActive(true);
                shapesParent.SetActive(false);
                freeDrawingToggle.ActivateToggle();
            }
            else if (mode == InkCollector.CollectorModeEnum.CurveWithControlPoint)
            {
                shadedToggle.gameObject.SetActive(false);
                inkTypeToggles.SetActive(true);
                shapesParent.SetActive(false);
                curveToggle.ActivateToggle();
            }
            else if (mode == InkCollector.CollectorModeEnum.Rectangle)
            {
                shapeToggle.ActivateToggle();
                shadedToggle.gameObject.SetActive(true);
                inkTypeToggles.SetActive(false);
                shapesParent.SetActive(true);
                rectangleToggle.ActivateToggle();
            }
            else if (mode == InkCollector.CollectorModeEnum.Circle)
            {
                shadedToggle.gameObject.SetActive(true);
                inkTypeToggles.SetActive(false);
                shapesParent.SetActive(true);
                circleToggle.ActivateToggle();
                shapeToggle.ActivateToggle();
            }

            thickSmallToggle.DeactivateToggle();
            thickMediumToggle.DeactivateToggle();
            thickLargeToggle.DeactivateToggle();

            // Medium and any unlisted width both light the medium toggle.
            switch (InkCollector.GetWidth())
            {
                case InkCollector.StrokeWidth.Big:
                    {
                        thickLargeToggle.ActivateToggle();
                        break;
                    }
                case InkCollector.StrokeWidth.Small:
                    {
                        thickSmallToggle.ActivateToggle();
                        break;
                    }
                case InkCollector.StrokeWidth.Medium:
                default:
                    {
                        thickMediumToggle.ActivateToggle();
                        break;
                    }
            }

            eraserToggle.DeactivateButton();
            // The text button is reset only when it is not disabled, so a disabled look is kept.
            if (!textButton.isDisabled())
                textButton.DeactivateButton();
        }
        else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK_ERASE)
        {
            isArrow = false;
            isArrowBlock = false;
            isDashed = false;
            isSine = false;
            isShaded = false;
            isDoubleLine = false;

            moveToggle.DeactivateToggle();
            lineToggle.DeactivateToggle();
            curveToggle.DeactivateToggle();
            freeDrawingToggle.DeactivateToggle();
            circleToggle.DeactivateToggle();
            rectangleToggle.DeactivateToggle();
            shapesParent.SetActive(false);
            // The eraser shows the style row but hides the shape row, with no drawing tool lit.
            inkTypeToggles.SetActive(true);

            shapeToggle.DeactivateToggle();
            thickSmallToggle.DeactivateToggle();
            thickMediumToggle.DeactivateToggle();
            thickLargeToggle.DeactivateToggle();
            // Only this branch shows the eraser as active.
            eraserToggle.ActivateButton();

            if (!textButton.isDisabled())
                textButton.DeactivateButton();

        }
        else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.TEXT_MODE)
        {

            isArrow = false;
            isArrowBlock = false;
            isDashed = false;
            isSine = false;
            isShaded = false;
            isDoubleLine = false;

            thickSmallToggle.DeactivateToggle();
            thickMediumToggle.DeactivateToggle();
            thickLargeToggle.DeactivateToggle();
            eraserToggle.DeactivateButton();

            moveToggle.DeactivateToggle();
            lineToggle.DeactivateToggle();
            curveToggle.DeactivateToggle();
            freeDrawingToggle.DeactivateToggle();
            circleToggle.DeactivateButton();
            rectangleToggle.DeactivateButton();
            shapesParent.SetActive(false);
            inkTypeToggles.SetActive(true);
            shapeToggle.DeactivateToggle();
            textButton.ActivateButton();
            // Each repaint in text mode opens the text toolbar again.
            ToolbarController.Instance.OpenTextToolbar(null, true);
        }
        else
        {
            isArrow = false;
            isArrowBlock = false;
            isDashed = false;
            isSine = false;
            isShaded = false;
            isDoubleLine = false;

            // Any state other than ink, erase and text is shown as move mode.
            moveToggle.ActivateToggle();
            thickSmallToggle.DeactivateToggle();
            thickMediumToggle.DeactivateToggle();
            thickLargeToggle.DeactivateToggle();
            eraserToggle.DeactivateButton();
            
            lineToggle.DeactivateToggle();
            curveToggle.DeactivateToggle();
            freeDrawingToggle.DeactivateToggle();
            circleToggle.DeactivateButton();
            rectangleToggle.DeactivateButton();
            shapesParent.SetActive(false);
            inkTypeToggles.SetActive(true);

            shapeToggle.DeactivateToggle();
            if (!textButton.isDisabled())
                textButton.DeactivateButton();
        }

        // Shared by all branches: each style toggle mirrors its flag, which is false outside ink
        // mode.
        if (isArrow)
        {
            arrowStraightToggle.ActivateToggle();
        }
        else
        {
            arrowStraightToggle.DeactivateToggle();
        }

        if (isArrowBlock)
        {
            arrowBlockToggle.ActivateToggle();
        }
        else
        {
            arrowBlockToggle.DeactivateToggle();
        }

        if (isSine )
        {
            arrowSinToggle.ActivateToggle();
        }
        else
        {
            arrowSinToggle.DeactivateToggle();
        }

        if (isDoubleLine )
        {
            doubleLineToggle.ActivateToggle();
        }
        else
        {
            doubleLineToggle.DeactivateToggle();
        }
        
        if (isDashed)
        {
            dashedToggle.ActivateToggle();
        }
        else
        {
            dashedToggle.DeactivateToggle();
        }

        if (isShaded)
        {
            shadedToggle.ActivateToggle();
        }
        else
        {
            shadedToggle.DeactivateToggle();
        }

        // Fast-mode toggles in the main buttons are refreshed after every repaint of this tab.
        UIMaster.Instance.mainButtons.UpdateFastModeToggles();
    }

    public void LineButtonClicked()
    {
        ChangeInkCollectorMode(InkCollector.CollectorModeEnum.Line);
    }

    public void MoveButtonClicked()
    {
        BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
        // Move becomes the mode the tab reopens in.
        stateToStart = BoardManager.BOARDMANAGER_STATE.MOVE_MODE;
        UpdateToggleStates();

        // Toolbars are closed whenever a tool is picked, as in ChangeInkCollectorMode.
        ToolbarController.Instance.CloseToolbars();
    }

    public void CurveButtonClicked()
    {
        ChangeInkCollectorMode(InkCollector.CollectorModeEnum.CurveWithControlPoint);
    }

    public void FreeDrawingButtonClicked()
    {
        ChangeInkCollectorMode(InkCollector.CollectorModeEnum.Free);
    }

    public void RectangleButtonClicked()
    {
        // Remembered so the shared shape button reopens the rectangle.
        lastShapeCircle = false;
        ChangeInkCollectorMode(InkCollector.CollectorModeEnum.Rectangle);
    }

    // For handling the last shape drawn
    public void ShapeButtonClicked()
    {
        // lastShapeCircle starts true, so before any shape choice this picks the circle.
        if (lastShapeCircle)
            ChangeInkCollectorMode(InkCollector.CollectorModeEnum.Circle);
        else
            ChangeInkCollectorMode(InkCollector.CollectorModeEnum.Rectangle);
    }

    public void CircleButtonClicked()
    {
        lastShapeCircle = true;
        ChangeInkCollectorMode(InkCollector.CollectorModeEnum.Circle);
    }

    /// <summary>
    /// Clicking the tool that is already active in ink mode leaves drawing for move mode. In any
    /// other case InkCollector switches to newMode, keeping the current style flags, and the board
    /// enters ink mode.
    /// </summary>
    private void ChangeInkCollectorMode(InkCollector.CollectorModeEnum newMode)
    {
        bool isArrow;
        bool isDashed;
        bool isArrowBlock;
        bool isSine;
        bool isShaded;
        bool isDoubleLine;
        InkCollector.CollectorModeEnum oldInkCollectorMode;

        InkCollector.GetInkMode(out oldInkCollectorMode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);

        // Example: in ink mode with Line active, clicking Line goes to move mode; clicking Circle,
        // or clicking Line from move mode, enters ink with that tool.
        if (oldInkCollectorMode != newMode || BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.INK)
        {
            InkCollector.ChangeMode(newMode, isArrow, isDashed, isArrowBlock, isSine, isShaded, isDoubleLine);
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.INK);
            stateToStart = BoardManager.BOARDMANAGER_STATE.INK;
        }
        else
        {
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
            stateToStart = BoardManager.BOARDMANAGER_STATE.MOVE_MODE;
        }
        UpdateToggleStates();

        // Any toolbar that is open is closed whenever a tool is picked or dropped.
        ToolbarController.Instance.CloseToolbars();
    }


    public void DashedButtonClicked()
    {
        // Outside ink mode the setting is not changed, but the toggles are still repainted so the
        // clicked one returns to off.
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            bool isArrow;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            InkCollector.CollectorModeEnum mode;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);
            // Turning dashed on or off always clears shaded, so in ink mode dashed and shaded are
            // never both set by this handler.
            isShaded = false;
            InkCollector.ChangeMode(mode, isArrow, !isDashed, isArrowBlock, isSine, isShaded, isDoubleLine);
        }

        UpdateToggleStates();
    }

    public void ShadedButtonClicked()
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            bool isArrow;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            InkCollector.CollectorModeEnum mode;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);
            // Mirror of the dashed handler: flipping shaded always clears dashed.
            isDashed = false;
            InkCollector.ChangeMode(mode, isArrow, isDashed, isArrowBlock, isSine, !isShaded, isDoubleLine);
        }

        UpdateToggleStates();
    }

    public void EraserToggleClicked()
    {
        if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.INK_ERASE)
        {
            // Recorded only on entry, so two eraser clicks return to whatever mode was active
            // before the first.
            stateBeforeEraser = BoardManager.m_BoardManagerState;
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.INK_ERASE);
            stateToStart = BoardManager.BOARDMANAGER_STATE.INK_ERASE;

            // Toolbars are closed only when entering erase mode, not when leaving it.
            ToolbarController.Instance.CloseToolbars();
        }
        else
        {
            BoardManager.ChangeMode(stateBeforeEraser);
            stateToStart = stateBeforeEraser;
        }

        UpdateToggleStates();
    }

    public void EraseAllButtonClicked()
    {
        ConfirmationDialog.ConfirmationDialogCallback cb = new ConfirmationDialog.ConfirmationDialogCallback(EraseAllConfirmationCallback);
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.ERASE_ALL_INK_TEXT, cb);

        // Runs as soon as the dialog opens, before any answer; the callback repaints again once it
        // closes.
        UpdateToggleStates();
    }

    public void EraseAllConfirmationCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            // Strokes are deleted only on yes; any other answer only repaints.
            BoardManager.m_CurrentBoardView.DeleteAllStrokes();
        }

        UpdateToggleStates();
    }


    public void ThicknessToggleChanged(int index)
    {
        InkCollector.StrokeWidth newStroke;
        // 0 selects small and 1 medium; 2 or any other index selects big.
        switch (index)
        {
            case (0):
                {
                    newStroke = InkCollector.StrokeWidth.Small;
                    break;
                }
            case (1):
                {
                    newStroke = InkCollector.StrokeWidth.Medium;
                    break;
                }
            case (2):
            default:
                {
                    newStroke = InkCollector.StrokeWidth.Big;
                    break;
                }
        }

        // ChangeWidth is called only when the width actually differs.
        if (InkCollector.GetWidth() != newStroke)
            InkCollector.ChangeWidth(newStroke);

        UpdateToggleStates();
    }

    public void InkTypeToggleChanged(int index)
    {
        // Outside ink mode nothing changes, not even a repaint.
        if ( BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK )
        {
            InkCollector.CollectorModeEnum mode;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            bool isArrow;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);
            // Logs the index and the three flags at error level before they change.
            Debug.LogError(index + " " + isSine + " " + isArrowBlock + " " + isArrow);
            // Index 0 flips sine, 1 flips the straight arrow, and 2 or anything else flips the
            // block arrow; the other two are cleared, so at most one of the three stays set.
            // Double line is left as it was.
            switch (index)
            {
                case 0:
                    isArrow = false;
                    isArrowBlock = false;
                    isSine = !isSine;
                    break;
                case 1:
                    isArrow = !isArrow;
                    isArrowBlock = false;
                    isSine = false;
                    break;
                case 2:
                default:
                    isArrow = false;
                    isArrowBlock = !isArrowBlock;
                    isSine = false;
                    break;
            }
            InkCollector.ChangeMode(mode, isArrow, isDashed, isArrowBlock, isSine, isShaded, isDoubleLine);
            UpdateToggleStates();
        }
    }

    public void InkTypeSineToggled()
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            bool isArrow;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            InkCollector.CollectorModeEnum mode;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);

            // Sine clears arrow, block and double line, so these four styles exclude each other
            // when set through this handler.
            isArrow = false;
            isArrowBlock = false;
            isDoubleLine = false;
            InkCollector.ChangeMode(mode, isArrow, isDashed, isArrowBlock, !isSine, isShaded, isDoubleLine);
            UpdateToggleStates();
        }
        else
        {
            // Outside ink mode the clicked toggle is switched back off without touching
            // InkCollector.
            arrowSinToggle.DeactivateToggle();
        }
    }
    
    
    public void InkTypeDoubleLineToggled()
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            bool isArrow;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            InkCollector.CollectorModeEnum mode;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);

            // Turning double line on or off clears arrow, block and sine.
            isArrow = false;
            isArrowBlock = false;
            isSine = false;
            InkCollector.ChangeMode(mode, isArrow, isDashed, isArrowBlock, isSine, isShaded, !isDoubleLine);
            UpdateToggleStates();
        }
        else
        {
            doubleLineToggle.DeactivateToggle();
        }
    }

    public void InkTypeArrowToggled()
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            bool isArrow;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            InkCollector.CollectorModeEnum mode;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);

            // Turning the arrow on or off clears sine, block and double line.
            isSine = false;
            isArrowBlock = false;
            isDoubleLine = false;
            InkCollector.ChangeMode(mode, !isArrow, isDashed, isArrowBlock, isSine, isShaded, isDoubleLine);
            UpdateToggleStates();
        }
        else
        {
            arrowStraightToggle.DeactivateToggle();
        }
    }

    public void InkTypeBlockToggled()
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
        {
            bool isArrow;
            bool isDashed;
            bool isArrowBlock;
            bool isSine;
            InkCollector.CollectorModeEnum mode;
            bool isShaded;
            bool isDoubleLine;
            InkCollector.GetInkMode(out mode, out isArrow, out isDashed, out isArrowBlock, out isSine, out isShaded, out isDoubleLine);

            // Turning the block arrow on or off clears arrow, sine and double line.
            isArrow = false;
            isSine = false;
            isDoubleLine = false;
            InkCollector.ChangeMode(mode, isArrow, isDashed, !isArrowBlock, isSine, isShaded, isDoubleLine);
            UpdateToggleStates();
        }
        else
        {
            arrowBlockToggle.DeactivateToggle();
        }
    }

    public void NotesButtonClicked()
    {
        // The notes dialog calls NotesClosedCallback when it closes, which repaints the toggles.
        NotesDialog.NotesDialogCallback cb = new NotesDialog.NotesDialogCallback(NotesClosedCallback);
        DialogController.Instance.OpenNotesDialog(cb);

        UpdateToggleStates();
    }

    public void NotesClosedCallback()
    {
        UpdateToggleStates();
    }

    public void ItemButtonClicked()
    {
        // The items pop-up calls ItemsButtonCallback when it closes, which resets the items
        // button.
        PopUpController.PopUpCallback cb = new PopUpController.PopUpCallback(ItemsButtonCallback);
        PopUpController.Instance.OpenItemsPopUp(cb);
    }

    public void ItemsButtonCallback()
    {
        itemsToggle.DeactivateButton();
    }

    public void ColorButtonClicked()
    {
        PopUpController.PopUpCallback cb = new PopUpController.PopUpCallback(ColorPickerCallback);
        ColorPickerPopUp.ColorSelectCallback cs = new ColorPickerPopUp.ColorSelectCallback(ColorSelectedCallback);

        // The picker opens on the current swatch colour, with its arrow at the bottom centre,
        // placed at the reference transform.
        PopUpController.Instance.OpenColorPickerPopUp(cb, cs, colorImage.color, ColorPickerPopUp.ArrowPosition.down_center, colorPickerReferencePosition.position);
    }

    public void ColorSelectedCallback(Color color)
    {
        // The swatch and the ink colour are updated together on each selection, not only when the
        // picker closes.
        colorImage.color = color;
        InkCollector.ChangeColor(color);
    }

    public void ColorPickerCallback()
    {
        // Resets the colour button's look once the picker closes.
        colorToggle.DeactivateButton();
    }

    public void TextButtonClicked()
    {
        // The button toggles text mode on and off; both branches store move mode in stateToStart,
        // so reopening the tab never starts in text mode.
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.TEXT_MODE)
        {
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
            stateToStart = BoardManager.BOARDMANAGER_STATE.MOVE_MODE;
            // Leaving text mode closes the text toolbar; entering it opens the toolbar through the
            // repaint below.
            ToolbarController.Instance.CloseTextToolbar();
        }
        else
        {
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.TEXT_MODE);
            stateToStart = BoardManager.BOARDMANAGER_STATE.MOVE_MODE;
        }
        UpdateToggleStates();
    }

    public void EffectsButtonClicked()
    {
        // Opens the effects dialog without changing the board mode or repainting the toggles.
        DialogController.Instance.OpenEffectsDialog();
    }
}
