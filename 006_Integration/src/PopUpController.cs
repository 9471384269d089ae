/*
 * Keeps a stack of open board pop-ups so that they close in the reverse order they opened. The
 * Open methods go through PopUpWasEnabled, which saves the current board mode, switches the board
 * to MOVE_MODE, shows the click blocker, pushes an entry and activates the pop-up. Only after that
 * does each Open method let the pop-up fill itself. Closing pops the newest entry, runs its
 * callback and hides the pop-up. It keeps the blocker on while entries remain and restores the
 * saved mode unless an object is being dragged or an item was just instantiated. Initialize must
 * run before the player details or aerial pop-ups are opened, since it is where they are found
 * among the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls all PopUps Scenes of Tactic Board
/// </summary>
public class PopUpController : MonoBehaviour
{
    /// <summary>
    /// Stored with each opened pop-up and run by PopUpWasDisabled just before that pop-up is
    /// hidden; a null one is swapped for EmptyCallback when the pop-up opens.
    /// </summary>
    public delegate void PopUpCallback();

    /// <summary>
    /// PopUpWasEnabled turns it on, and PopUpWasDisabled leaves it on only while entries remain on
    /// the stack, so it tracks IsPopUpEnabled after each open and close.
    /// </summary>
    public GameObject clickBlocker;

    [Header("2D Pop-up References")]
    public QuickFormationController quickFormationPopUp;

    public GameObject homeTeamQuickFormation;
    public GameObject awayTeamQuickFormation;
    public GameObject itemsPopUp;
    public GameObject itemsRawImage;
    public BoardsPopUpController boardsPopUpController;
    public ColorPickerPopUp colorPicker;

    [Header("3D Pop-up References")]
    public CameraPopUpController cameraController;

    public ScalePopUpController scaleController;
    public SpeedPopUpController speedController;

    /// <summary>
    /// When true, the next close leaves the board in its current mode instead of restoring the
    /// saved one, and PopUpWasDisabled then clears the flag, so it affects a single close.
    /// </summary>
    public bool instantiatedItem;

    public PlayerDetailsPopUp playerDetails { get; private set; }

    public AerialPopUp aerialPopUp { get; private set; }

    /// <summary>
    /// Set in OnEnable by the first instance to be enabled; later instances leave it unchanged, and
    /// nothing here resets it.
    /// </summary>
    public static PopUpController Instance { get; private set; }

    /// <summary>
    /// Newest entry on top; ClosePopUp acts on the most recently opened pop-up, whichever pop-up's
    /// button made the call.
    /// </summary>
    private Stack<StackStruct> popUpStack = new Stack<StackStruct>();

    private void OnEnable()
    {
        if (Instance == null)
            Instance = this;
    }

    public void Initialize()
    {
        clickBlocker.SetActive(false);

        quickFormationPopUp.Initialize();
        homeTeamQuickFormation.SetActive(false);
        awayTeamQuickFormation.SetActive(false);

        itemsPopUp.gameObject.SetActive(false);
        itemsRawImage.gameObject.SetActive(false);

        boardsPopUpController.Initialize();
        boardsPopUpController.gameObject.SetActive(false);

        // Do this so that the colorPicker Awake() and OnEnable() run
        colorPicker.gameObject.SetActive(true);
        colorPicker.Initialize();
        colorPicker.gameObject.SetActive(false);

        clickBlocker.SetActive(false);

        cameraController.Initialize();
        cameraController.gameObject.SetActive(false);

        scaleController.Initialize();
        scaleController.gameObject.SetActive(false);

        speedController.Initialize();
        speedController.gameObject.SetActive(false);

        // The true argument includes inactive children, so the pop-up is found even while hidden;
        // it is initialized before being deactivated.
        playerDetails = transform.GetComponentInChildren<PlayerDetailsPopUp>(true);
        playerDetails.Initialize();
        playerDetails.gameObject.SetActive(false);

        aerialPopUp = transform.GetComponentInChildren<AerialPopUp>(true);
        aerialPopUp.gameObject.SetActive(false);
    }

    public void Reinitialize()
    {
        boardsPopUpController.Reinitialize();
    }

    public void Clear()
    {
        boardsPopUpController.Clear();
    }

    private void PopUpWasEnabled(GameObject popUp, PopUpCallback callback)
    {
        // Read before ChangeMode, so the entry keeps the mode that was in force when this pop-up
        // opened, not MOVE_MODE.
        var currentBoardState = BoardManager.m_BoardManagerState;
        BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);

        clickBlocker.SetActive(true);

        // Replacing null here lets PopUpWasDisabled invoke the callback without a null check.
        if (callback == null)
            callback = EmptyCallback;

        StackStruct newEntry;
        newEntry.popUp = popUp;
        newEntry.callback = callback;
        newEntry.previousState = currentBoardState;

        // Pushed before SetActive(true), so code run by the pop-up's activation already sees
        // IsPopUpEnabled as true; the Open methods then call the pop-up's own OpenPopUp on an
        // active object.
        popUpStack.Push(newEntry);

        newEntry.popUp.SetActive(true);
    }

    /// <summary>
    /// Stack.Pop throws InvalidOperationException on an empty stack, so a close must follow an
    /// open. Nested example: opening A in TEXT_MODE stores TEXT_MODE with A, and opening B stores
    /// whatever mode was current then. Closing B restores B's mode, and closing A then restores
    /// TEXT_MODE.
    /// </summary>
    private void PopUpWasDisabled()
    {
        var popUpStruct = popUpStack.Pop();
        // The callback runs after the entry has left the stack but while the pop-up is still
        // active, so IsPopUpEnabled inside the callback counts only the remaining pop-ups.
        popUpStruct.callback();
        popUpStruct.popUp.SetActive(false);

        clickBlocker.SetActive(popUpStack.Count > 0);

        // Skipped while DRAGGING so that a drag leaving a pop-up (see PointerOutOfPopUp) keeps its
        // mode, and skipped once after an item was instantiated.
        if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.DRAGGING && !instantiatedItem)
            BoardManager.ChangeMode(popUpStruct.previousState);

        if (instantiatedItem)
            instantiatedItem = false;
    }

    /// <summary>
    /// The release coroutine is started before the close, and its first yield lets the close and
    /// the selection update finish before it checks anything.
    /// </summary>
    public void InputDown()
    {
        if (playerDetails.IsOpened())
        {
            Main.Instance.StartCoroutine(ReleasePlayerReferenceAfterOneFrame());
        }
        ClosePopUp(); //click blocker
    }

    public void InputUp()
    {
    }

    public bool WasJustEditingPlayer()
    {
        //when the playerDetails gets closed the playerView passed is set in InputUp
        //this has to be freed some frames after when selection script can reset selected player
        return !playerDetails.IsOpened() && playerDetails.GetCurrentPlayerView() != null;
    }

    /// <summary>
    /// Waits at least two frames before FinishPlayerSelection. It waits one frame so selection can
    /// process the close, then as long as InputController still has a pointer-down pending, then
    /// one more frame. If the details pop-up was reopened during the first frame, the player
    /// reference is kept.
    /// </summary>
    public IEnumerator ReleasePlayerReferenceAfterOneFrame()
    {
        Debug.Log("Release player reference");
        yield return 0;//delay one frame to allow motionSelection to deselect from close pop up
        if (!playerDetails.IsOpened())//in case player detail window be already reopened because of mouse up
        {
            while (InputController.IsWaitingToProcessDown())
            {
                yield return 0;
            }//wait InputController to process mouseDown
            yield return 0;
            playerDetails.FinishPlayerSelection();
        }
    }

    public void ClosePopUp()
    {
        PopUpWasDisabled();
    }

    public void EmptyCallback()
    {
    }

    /// <summary>
    /// The three color picker openers share the single colorPicker object and differ only in which
    /// OpenPopUp overload they call; each pushes and activates it first.
    /// </summary>
    public void OpenColorPickerPopUp(PopUpCallback callback, ColorPickerPopUp.ColorSelectCallback colorCallback,
        Color initialColor, ColorPickerPopUp.ArrowPosition backPos, Vector3 position)
    {
        PopUpWasEnabled(colorPicker.gameObject, callback);
        colorPicker.OpenPopUp(colorCallback, initialColor, backPos, position);
    }

    public void OpenTeamColorPickerPopUp(PopUpCallback callback, ColorPickerPopUp.ColorSelectCallback colorCallback,
        Color initialColor, ColorPickerPopUp.ArrowPosition backPos, Vector3 position, Color[] teamColors, int colorIndex, TeamModel.JERSEY_STYLE jersey, TeamModel.APPEARANCE appearance)
    {
        PopUpWasEnabled(colorPicker.gameObject, callback);
        colorPicker.OpenPopUp(colorCallback, initialColor, backPos, position, teamColors, colorIndex, jersey, appearance);
    }

    public void OpenBibColorPickerPopUp(PopUpCallback callback, ColorPickerPopUp.NullColorSelectedCallback colorCallback,
        Color? initialColor, ColorPickerPopUp.ArrowPosition backPos, Vector3 position, Color[] teamColors, TeamModel.JERSEY_STYLE jersey, TeamModel.APPEARANCE appearance, ColorPickerPopUp.CloseCallback closeCallback = null)
    {
        PopUpWasEnabled(colorPicker.gameObject, callback);
        colorPicker.OpenPopUp(colorCallback, initialColor, backPos, position, teamColors, jersey, appearance, closeCallback);
    }

    public void OpenQuickFormationPopUp(bool isHomeTeam, PopUpCallback callback)
    {
        PopUpWasEnabled(quickFormationPopUp.gameObject, callback);
        quickFormationPopUp.OpenPopUp(isHomeTeam);
    }

    /// <summary>
    /// Also shows itemsRawImage, which closing the pop-up does not hide; DisableRawImage hides it
    /// separately.
    /// </summary>
    public void OpenItemsPopUp(PopUpCallback callback)
    {
        PopUpWasEnabled(itemsPopUp, callback);
        itemsRawImage.SetActive(true);
    }

    public void DisableRawImage()
    {
        itemsRawImage.SetActive(false);
    }

    public void OpenBoardsPopUp(PopUpCallback callback)
    {
        PopUpWasEnabled(boardsPopUpController.gameObject, callback);
        boardsPopUpController.OpenPopUp();
    }

    public void OpenCameraPopUp(PopUpCallback callback)
    {
        PopUpWasEnabled(cameraController.gameObject, callback);
        cameraController.OpenPopUp();
    }

    public void OpenScalePopUp(PopUpCallback callback)
    {
        PopUpWasEnabled(scaleController.gameObject, callback);
        scaleController.OpenPopUp();
    }

    public void OpenSpeedPopUp(PopUpCallback callback, SpeedPopUpController.CallbackSpeedChanged callbackSpeedChanged)
    {
        PopUpWasEnabled(speedController.gameObject, callback);
        speedController.OpenPopUp(callbackSpeedChanged);
    }

    /// <summary>
    /// When forceAppend is set and ignoreMultiple is clear, the player joins the item toolbar
    /// selection instead of opening the pop-up. With the item toolbar open it goes alone. With the
    /// text toolbar open it goes with the text being edited, if any. Otherwise it goes with the
    /// player already held by the details pop-up. The pop-up opens only when no branch returns.
    /// </summary>
    public void OpenPlayerDetailsPopUp(PlayerView playerView, PopUpCallback callback, bool ignoreMultiple = false, bool forceAppend = false)
    {
        // Returns before anything is pushed, so the callback is neither stored nor run.
        if (playerView.m_AssociatedGameObject == null)
            return;

        // Only forceAppend turns on the toolbar branch; with ignoreMultiple set it is always
        // skipped.
        // A non-short-circuit "&", but both operands are plain bools, so the result is the same as
        // "&&".
        if (!ignoreMultiple & forceAppend)
        {
            var componentToToolbar = playerView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
            // Without this component the method returns and opens neither the toolbar nor the
            // pop-up.
            if (componentToToolbar == null)
                return;

            if (ToolbarController.Instance.IsToolbarOpen(ToolbarController.ToolbarTypes.item))
            {
                if (playerView.m_AssociatedGameObject != null)
                {
                    ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { componentToToolbar }, true);
                    return;
                }
            }
            else if (ToolbarController.Instance.IsToolbarOpen(ToolbarController.ToolbarTypes.text))
            {
                var textComponent = ToolbarController.Instance.GetCurrentEditingTextAsSelectableObject();
                if (textComponent != null)
                {
                    ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { componentToToolbar, textComponent }, true);
                    return;
                }
                else
                {
                    ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { componentToToolbar }, true);
                    return;
                }
            }
            else
            //Will append a player
            {
                // Falls through to opening the pop-up when the details pop-up holds no player, or
                // when that player's game object lacks SelectableObjectBehaviour.
                if (playerDetails.GetCurrentPlayerView() != null)
                {
                    PlayerView currentPlayer = playerDetails.GetCurrentPlayerView();
                    if (currentPlayer != null && currentPlayer.m_AssociatedGameObject != null)
                    {
                        SelectableObjectBehaviour currentPlayerComponent = currentPlayer.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
                        if (currentPlayerComponent != null)
                        {
                            ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { componentToToolbar, currentPlayerComponent }, true);
                            return;
                        }
                    }
                    else
                    {
                        // The held player has no game object, so only the new player goes to the
                        // toolbar.
                        ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { componentToToolbar }, true);
                        return;
                    }
                }
            }
        }
        // In case it wasn't closed previously
        if (ToolbarController.Instance.HasToolbarOpened())
            ToolbarController.Instance.CloseToolbars();

        // Toolbars are closed before the push, so the pop-up never opens alongside one.
        PopUpWasEnabled(playerDetails.gameObject, callback);
        playerDetails.OpenPopUp(playerView);
    }

    /// <summary>
    /// Unlike the other overload, this one does no toolbar handling and does not check the view's
    /// game object; the null default callback is replaced in PopUpWasEnabled.
    /// </summary>
    public void OpenPlayerDetailsPopUp(PlayerView playerView, Vector3 position, PopUpCallback callback = null)
    {
        PopUpWasEnabled(playerDetails.gameObject, callback);
        playerDetails.OpenPopUp(playerView, position);
    }

    public void OpenAerialPopUp(AnimatedObjectView objectView, bool editPreviousFrame, PopUpCallback callback = null)
    {
        PopUpWasEnabled(aerialPopUp.gameObject, callback);
        aerialPopUp.OpenPopUp(objectView, editPreviousFrame);
    }

    /// <summary>
    /// Closes the top pop-up only while an object is being dragged. The state is then DRAGGING, so
    /// PopUpWasDisabled keeps the board in that mode instead of restoring the saved one.
    /// </summary>
    public void PointerOutOfPopUp()
    {
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.DRAGGING)
        {
            if (BoardManager.m_DraggingObject != null)
            {
                PopUpWasDisabled();
            }
        }
    }

    public bool IsPopUpEnabled()
    {
        return popUpStack.Count > 0;
    }

    /// <summary>
    /// One stack entry: the pop-up object, its close callback and the board mode to restore on
    /// close. PopUpWasEnabled assigns all three fields before pushing.
    /// </summary>
    private struct StackStruct
    {
        public GameObject popUp;
        public PopUpCallback callback;
        public BoardManager.BOARDMANAGER_STATE previousState;
    }
}
