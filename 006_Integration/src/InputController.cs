/*
 * Turns left and right mouse input into board actions. Each frame, Update classifies the mouse
 * state and holds a first left press back to see whether a second press makes it a double click,
 * then hands the result to ProcessInput. ProcessInput raycasts into the scene and acts by the
 * board manager's current mode: it draws or erases ink, starts, moves and ends drags, opens
 * toolbars or player popups, or runs keyboard shortcuts on idle frames. A press on text, items,
 * players or ink starts a long-press timer instead of acting at once; Update fires the long press
 * after 0.4 s, while a move of more than a few pixels ends it as a drag and a release ends it as a
 * short press. The timers and hit data are static fields, which CancelDoubleClick and
 * IsWaitingToProcessDown let other code reach.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputController : MonoBehaviour {

    public static int MEMORY_THRESHOLD = 300;
    public static bool hasDraggedObject = false;

    private SpriteText fpsCounter;

    //This part is related to long press detection
    private static float longPressTimeThreshold = 0.4f;
    /// <summary>
    /// Seconds since the long press started. Update adds Time.deltaTime while isLongPressCounting
    /// is true and fires once the count passes longPressTimeThreshold.
    /// </summary>
    private static float longPressTimeCounter = 0;
    /// <summary>
    /// True between StartLongPressTimer and StopLongPressTimer. While it is true, small moves are
    /// swallowed and a release is read as a short press on longPressRaycastHit.
    /// </summary>
    private static bool isLongPressCounting = false;
    /// <summary>
    /// Screen position of the press, in pixels. A move more than longPressMoveThreshold away on
    /// either axis turns the press into a drag.
    /// </summary>
    private static Vector3 longPressPosition;
    private static float longPressMoveThreshold = 4f;
    /// <summary>
    /// Raycast hit of the pressed object or ink stroke, kept so that the long press, the short
    /// press on release and the drag start all act on the same target.
    /// </summary>
    private static RaycastHit longPressRaycastHit;

    //This part is related to doubleclick detectin
    private static float doubleClickMaxTime = 0.2f;
    /// <summary>
    /// Set on a plain left press. While it is true, Update passes nothing to ProcessInput and only
    /// waits for the time limit, a second press or a move.
    /// </summary>
    private static bool isCountingDoubleClick = false;
    /// <summary>
    /// Screen position of the first press. The deferred DOWN is replayed at this point, not where
    /// the mouse is when the wait ends.
    /// </summary>
    private static Vector3 doubleClickPosition;
    //If doesmove beyond thels, the input controller is behaved as normal
    private static bool isOverThreshold = false;
    //if it is not up check for update, just update at the end
    private static bool isUp = false;
    /// <summary>
    /// Where the button was released during the wait, so the deferred UP can be replayed right
    /// after the deferred DOWN.
    /// </summary>
    private static Vector3 doubleClickUpPosition;
    private static float doubleClickTimeCounter = 0;
    /// <summary>
    /// Measured in pixels on either axis: moving more than half a pixel from the first press ends
    /// the wait at once.
    /// </summary>
    private static float doubleClickMoveThresh = 0.5f;

    /// <summary>
    /// Buttons tagged "ActiveButton", looked up once in Start. Every left release hides all of
    /// them.
    /// </summary>
    private UIButton[] activeStateButtons;

    private float lastMoveInputTime = 0;
    /// <summary>
    /// Minimum gap in milliseconds between two processed moves, checked at the start of the MOVE
    /// branch.
    /// </summary>
    private float moveTimeFrequency = 33;

    void Start()
    {
        // Only objects that carry the tag when Start runs are found; tagged objects created later
        // are not in the array.
        GameObject[] activeButtonTags = GameObject.FindGameObjectsWithTag("ActiveButton");
        activeStateButtons = new UIButton[activeButtonTags.Length];

        for(int i = 0; i < activeButtonTags.Length; i++)
        {
            activeStateButtons[i] = activeButtonTags[i].GetComponent<UIButton>();
        }
    }

    /// <summary>
    /// Radius in world units of the sphere swept along the ray to find ink strokes to erase, so a
    /// stroke near the cursor is hit without lying exactly under it.
    /// </summary>
    private const float ERASER_RADIUS = 0.25f;

    // Update is called once per frame
    void Update() {
        // Gets the cameras
        Camera cameraForCollisionCheck = Camera.main;

        Vector3 inputPosition = Vector3.zero;
        INPUT_STATUS thisFrameStatus = INPUT_STATUS.NONE;

        // The long-press clock runs before this frame's mouse state is read, so a long press can
        // fire on a frame in which nothing else happens.
        if (isLongPressCounting)
        {
            longPressTimeCounter += Time.deltaTime;
            if(longPressTimeCounter > longPressTimeThreshold)
            {
                TriggerLongPress();
            }
        }
        // Only one of these branches runs per frame, in this order, so a right press is seen only
        // while the left button is not pressed, released or held.
        if (Input.GetMouseButtonDown(0))
        {
            thisFrameStatus = INPUT_STATUS.DOWN;
            inputPosition = Input.mousePosition;
            // A second press inside the waiting time drops the pending DOWN, and this frame goes
            // to ProcessInput as a DOUBLE_CLICK instead.
            if (isCountingDoubleClick)
            {
                isCountingDoubleClick = false;
                thisFrameStatus = InputController.INPUT_STATUS.DOUBLE_CLICK;
            }
            else if (!SelectionKeyPressed())
            {
                // With Ctrl, Shift or multi-select active, no wait is started, so the press goes
                // straight to ProcessInput as a DOWN with no delay.
                isOverThreshold = false;
                isUp = false;
                isCountingDoubleClick = true;
                doubleClickTimeCounter = 0;
                doubleClickPosition = inputPosition;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            thisFrameStatus = INPUT_STATUS.UP;
            inputPosition = Input.mousePosition;
            // A release during the wait is only recorded here; the flush below replays it as an UP
            // after the delayed DOWN.
            isUp = true;
            doubleClickUpPosition = inputPosition;
        }
        else if (Input.GetMouseButton(0))
        {
            thisFrameStatus = InputController.INPUT_STATUS.MOVE;
            inputPosition = Input.mousePosition;

            if (isCountingDoubleClick)
            {
                // Offset in pixels from the first press. A hold that stays within 0.5 pixels keeps
                // the wait going and sends nothing.
                Vector2 inputDelta = inputPosition - doubleClickPosition;
                if (Mathf.Abs(inputDelta.x) > doubleClickMoveThresh || Mathf.Abs(inputDelta.y) > doubleClickMoveThresh)
                {
                    isOverThreshold = true;
                    isCountingDoubleClick = false;
                    // A drag has begun, so the wait ends and this frame sends the deferred DOWN at
                    // the first press point. The drag therefore starts where the press was, and
                    // later frames send MOVE.
                    thisFrameStatus = INPUT_STATUS.DOWN;
                    inputPosition = doubleClickPosition;
                }
            }
        }
        else if (Input.GetMouseButtonDown(1))
        {
            thisFrameStatus = INPUT_STATUS.RIGHT_CLICK_DOWN;
            inputPosition = Input.mousePosition;
            // A right press drops any pending left press without replaying it.
            isCountingDoubleClick = false;
        }

        // handle double click count
        if (isCountingDoubleClick)
        {
            doubleClickTimeCounter += Time.deltaTime;

            // By operator precedence this reads as (time over 0.2 s and not over the threshold) or
            // a fast mode, so in FAST_MODE1 and FAST_MODE2 the wait ends on its first frame.
            // Example with 0.05 s frames and a release at 0.1 s: the counter reaches 0.25 on the
            // fifth frame, counting the press frame, and DOWN then UP are sent together.
            if(doubleClickTimeCounter > doubleClickMaxTime && !isOverThreshold || (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE1 || BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE2))
            {
                isCountingDoubleClick = false;
                ProcessInput(INPUT_STATUS.DOWN, doubleClickPosition);
                if (isUp)
                {
                    ProcessInput(INPUT_STATUS.UP, doubleClickUpPosition);
                }
            }

        }
        else
        {
            // Every frame with no wait pending goes through here, including frames with status
            // NONE, which ProcessInput uses for hotkeys and idle camera navigation.
            ProcessInput(thisFrameStatus, inputPosition);
        }
    }

    /// <summary>
    /// Drops a pending left press. The delayed DOWN is then never sent, because only the wait
    /// branch in Update replays it.
    /// </summary>
    public static void CancelDoubleClick()
    {
        isCountingDoubleClick = false;
    }

    /// <summary>
    /// Mouse position in screen pixels, read the same way Update reads it.
    /// </summary>
    public static Vector3 GetCurrentInputPosition()
    {
        Vector3 inputPosition = Vector3.zero;
        inputPosition = Input.mousePosition;
        return inputPosition;
    }

    /// <summary>
    /// Tests the ray only against the field's own collider, up to 100 units from the main camera.
    /// On a miss, a_Hit is an empty hit and the result is false.
    /// </summary>
    private static bool RayCastToField(Vector3 a_SourcePosition, out RaycastHit a_Hit)
    {
        Ray ray = Camera.main.ScreenPointToRay(a_SourcePosition);
        RaycastHit hit = new RaycastHit();
        Collider fieldCollider = FieldController.GetFieldGameObject().GetComponent<Collider>();
        if (fieldCollider != null && fieldCollider.Raycast(ray, out hit, 100f))
        {
            a_Hit = hit;
            return true;
        }
        a_Hit = hit;
        return false;
    }

    private static bool RayCastIgnoreInk(Ray a_Ray, out RaycastHit a_Hit)
    {
		int layerMask = 1 << 11; //Hit only ink strokes
        // Inverting the mask makes every layer selectable except layer 11, so strokes on that
        // layer are passed through and the object behind them is hit.
        layerMask = ~layerMask;
        if (Physics.Raycast(a_Ray, out a_Hit, float.PositiveInfinity, layerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// There is no mask and no distance limit, so an ink stroke on layer 11 can be the first hit.
    /// </summary>
    private static bool RayCastWithInk(Ray a_Ray, out RaycastHit a_Hit)
    {
        if (Physics.Raycast(a_Ray, out a_Hit, float.PositiveInfinity))
        {
            return true;
        }
        return false;
    }

    private static RaycastHit[] RayCastAllIgnoreInk(Ray a_Ray)
    {
        int layerMask = 1 << 11; //Hit only ink strokes
        layerMask = ~layerMask;
        // Returns every hit along the ray that is not on layer 11, not only the nearest one.
        return Physics.RaycastAll(a_Ray, float.PositiveInfinity, layerMask);
    }


    /// <summary>
    /// Casts from the given camera, not the main one. x and y come from the hit point and z is set
    /// to the collider's bounds.min.z, so the result lies on that face of the collider; on a miss
    /// a_Hit is the zero vector.
    /// </summary>
    public static bool RayCastToGenericCollider(Vector3 a_SourcePosition, out Vector3 a_Hit, Collider a_Collider, Camera uiCamera)
    {
        Ray ray = uiCamera.ScreenPointToRay(a_SourcePosition);
        RaycastHit hit = new RaycastHit();
        Collider c = a_Collider;
        a_Hit = default(Vector3);
        if (c != null && c.Raycast(ray, out hit, 100f))
        {
            a_Hit.x = hit.point.x;
            a_Hit.y = hit.point.y;
            a_Hit.z = c.bounds.min.z;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Finds the hit on the "BackGround" object but takes z from the field collider's bounds.min.z,
    /// so an ink point over the background is placed at the field's depth. Fails and leaves a_Hit
    /// at zero when either collider is missing or the background is not hit within 100 units.
    /// </summary>
    public static bool RayCastToBackgroundAndConvertRelativeToField(Vector3 a_SourcePosition, out Vector3 a_Hit)
    {
        Ray ray = Camera.main.ScreenPointToRay(a_SourcePosition);
        RaycastHit hit = new RaycastHit();
        GameObject background = GameObject.Find("BackGround");
        Collider b = null;
        if (background != null)
        {
            b = background.GetComponent<Collider>();
        }
        Collider c = FieldController.GetFieldGameObject().GetComponent<Collider>();
        a_Hit = default(Vector3);
        if (b != null && c != null && b.Raycast(ray, out hit, 100f))
        {
            a_Hit.x = hit.point.x;
            a_Hit.y = hit.point.y;
            a_Hit.z = c.bounds.min.z;
            return true;
        }
        return false;
    }

    public static void SetGameObjectLayer(GameObject go, string layerName)
    {
        // The true argument includes inactive children, and the result also contains go's own
        // Transform.
        Transform[] transforms = go.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in transforms)
        {
            t.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
        go.layer = LayerMask.NameToLayer(layerName);
    }

    /// <summary>
    /// Routes one classified input. DOWN, MOVE and UP act according to
    /// BoardManager.m_BoardManagerState, and the final branch handles frames with no mouse event.
    /// </summary>
    private void ProcessInput(INPUT_STATUS inputStatus, Vector3 inputPosition)
    {
        Camera cameraForCollisionCheck = Camera.main;
        Camera uiCamera = null;
        uiCamera = UIUtils.uiCamera;

        // While act_refcount is above zero or startup has not finished, all input is ignored,
        // hotkeys included.
        if (BoardManager.act_refcount > 0 || !Main.initFinished) {
            return;
        }

        // With a dialog up, pending long presses and double clicks are cancelled so they cannot
        // fire after it closes.
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.DIALOG)
        {
            if (isLongPressCounting)
            {
                StopLongPressTimer();
            }
            isCountingDoubleClick = false;
            return;
        }

        if (inputStatus == INPUT_STATUS.DOWN)
        {

            Ray ray = cameraForCollisionCheck.ScreenPointToRay(inputPosition);
            Ray ray2D = uiCamera.ScreenPointToRay(inputPosition);
            RaycastHit hit;
            if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
            {
                RaycastHit hitNoInk;
                // A point is added only when the press is on the field, the nearest non-ink object
                // is not the main menu and the pointer is not over a UI element. The press passes
                // true here, while moves pass false.
                if (RayCastToField(inputPosition, out hit) && RayCastIgnoreInk(ray, out hitNoInk) && !hitNoInk.collider.tag.Contains("MainMenuCollider") && !UIUtils.IsPointerOverUIObject())
                {
                    BoardManager.m_CurrentBoardView.m_InkOverlay.AddPointsToCollectedStroke(new Vector3(hit.point.x, hit.point.y, hit.point.z - InkOverlay.DEFAULT_Z), true);
                }
            }
            else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK_ERASE)
            {
                // Only layer 11 is in the mask, so only ink strokes can be hit, and only the first
                // one along the sweep is deleted per event.
                if (Physics.SphereCast(ray, ERASER_RADIUS, out hit, 100, 1 << 11))
                {
                    BoardManager.m_CurrentBoardView.DeleteStroke(hit.collider.gameObject);
                }
            }
            else
            {
                // Ink is included in this raycast so that a press on a stroke can start its long
                // press.
                if (RayCastWithInk(ray, out hit))
                {
                    //Toolbar should be openned after the object or ink stroke is selected
                    if (hit.collider.tag.Contains("ObjectView"))
                    {
                        ObjectGameObject objectGameObject = hit.collider.GetComponent<ObjectGameObject>();
                        ObjectView objectView = objectGameObject.m_CurrentObjectView;
                        TextView textView = objectView as TextView;
                        // In text mode, a press on a text object opens its text toolbar and
                        // switches the board to move mode.
                        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.TEXT_MODE && textView != null){
                            ToolbarController.Instance.OpenTextToolbar(textView, true, null);
                            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
                        }
                        else if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.DRAGGING && !PopUpController.Instance.IsPopUpEnabled())
                        {
                            TextToolbarController.FieldClicked();
                            // Text, item and player objects wait on the long-press timer so that a
                            // release, a hold or a move can decide the action. Any other object
                            // starts a drag at once at z -27.
                            if (objectView is TextView || objectView is ItemView|| objectView is PlayerView)
                            {
                                StartLongPressTimer(inputPosition, hit);
                            }
                            else
                            {
                                ObjectController.MouseDown(hit.collider.gameObject, hit.point.x, hit.point.y, -27);
                            }
                        }

                    }
                    else if( hit.collider.tag.Contains("FieldView"))
                    {
                            // While the on-screen keyboard is open, a press on the field goes to
                            // TextToolbarController.FieldClicked instead of the field.
                            if (TextToolbarController.IsKeyboardOpen())
                            {
                                TextToolbarController.FieldClicked();
                            }
                            else if (!UIUtils.IsPointerOverUIObject())
                            {
                                FieldController.MouseDown(hit.point.x, hit.point.y);
                            }
                    }else if (hit.collider.gameObject.layer == 11) //if ink selected: open ink toolbar
                    {
                        if (TextToolbarController.IsKeyboardOpen())
                        {
                            TextToolbarController.FieldClicked();
                        }
                        else
                        {
                            StartLongPressTimer(inputPosition, hit);
                        }

                    }
                }
                //for player's name
                RaycastHit hit2D;
                // A second raycast through the UI camera finds player thumbnails in a list. The
                // collider named "PlayerTexture" sits under a UIListItemContainer whose Data is
                // cast to PlayerModel.
                if (RayCastIgnoreInk(ray2D, out hit2D) && hit2D.collider.name == "PlayerTexture" && !PopUpController.Instance.IsPopUpEnabled())
                {
                    PlayerModel player = (PlayerModel)hit2D.collider.gameObject.transform.parent.gameObject.GetComponent<UIListItemContainer>().Data;
                    // playerView
                    float CLICKABLE_Z = -27f;
                    // The depth is the distance from the UI camera to z -27, so the point lands on
                    // that plane; for a camera at z -50 the depth is 23.
                    Vector3 clickedPoint = uiCamera.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, CLICKABLE_Z - uiCamera.transform.position.z));
                    // The player's team model picks which team view holds its PlayerView; any team
                    // other than team 1 is looked up in team 2.
                    if (BoardManager.m_CurrentTeam1Model == player.m_TeamModel)
                    {
                        ObjectController.MouseDown(BoardManager.m_CurrentBoardView.m_TeamView1.GetPlayerViewFromPlayerModel(player).m_AssociatedGameObject, clickedPoint.x, clickedPoint.y, CLICKABLE_Z);
                    }
                    else
                    {
                        ObjectController.MouseDown(BoardManager.m_CurrentBoardView.m_TeamView2.GetPlayerViewFromPlayerModel(player).m_AssociatedGameObject, clickedPoint.x, clickedPoint.y, CLICKABLE_Z);
                    }
                }
            }

        }
        else if (inputStatus == INPUT_STATUS.UP)
        {
            // Every left release hides the cached active-state buttons before doing anything else.
            foreach (UIButton button in activeStateButtons)
            {
                button.Hide(true);
            }

            // A release while the long-press timer runs counts as a short press on the stored
            // target.
            if (isLongPressCounting)
            {
                GameObject hitGameObject = null;

                if(longPressRaycastHit.collider != null)
                {
                    hitGameObject = longPressRaycastHit.collider.gameObject;
                }

                StopLongPressTimer();

                // Nothing happens when the stored hit had no collider or a drag is already under
                // way.
                if (hitGameObject != null && BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.DRAGGING)
                {
                    // A short press passes whether a selection key is held. Ink and item or text
                    // objects go to the toolbar, while players open their details only with a
                    // selection key held.
                    if (hitGameObject.layer == 11)
                    {
                        ToolbarController.Instance.PressedOnInk(hitGameObject, SelectionKeyPressed(), false);
                    }
                    else
                    {
                        ObjectView targetView = hitGameObject.GetComponent<ObjectGameObject>().m_CurrentObjectView;
                        if (targetView is ItemView || targetView is TextView)
                        {
                            ToolbarController.Instance.PressedOnObject(targetView, SelectionKeyPressed(), false);
                        }
                        else if (targetView is PlayerView && SelectionKeyPressed())
                        {
                            PopUpController.Instance.OpenPlayerDetailsPopUp((PlayerView)targetView, null, false, true);
                        }
                    }
                    
                }
            }
            else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.DRAGGING)
            {
                RaycastHit hit;
                Ray ray = cameraForCollisionCheck.ScreenPointToRay(inputPosition);


                // With several items selected, each movable one is released with the total drag
                // since the drag began, and the drag state is then cleared once.
                if (AreMultipleObjectsSelected())
                {
                    IEnumerable<ItemToolbar.Target> objects = GetSelectedObjects();
                    if (objects != null)
                    {
                        foreach (var target in objects)
                        {
                            if (target.selectableObject.canMove())
                            {
                                target.selectableObject.FinishDragAndReleaseObject(true, BoardManager.m_MultipleObjectsTotalDrag);
                            }
                        }
                        BoardManager.DefaultFinishDrag();
                    }
                   
                }
                else if (BoardManager.m_DraggingObject != null && RayCastIgnoreInk(ray, out hit))
                {
                    // Reached only with a dragged object and a non-ink hit under the release
                    // point; otherwise this release changes nothing.
                    if (BoardManager.m_DraggingObjectView != null)
                    {
                        Vector3 hitPos = hit.point;
                        // The stored offset from the object's centre to the pressed point is added
                        // back so the object lands where it was held, not centred on the cursor. z
                        // comes from the model's defaultZ.
                        ObjectController.MouseUp(hitPos.x + BoardManager.m_DraggingObjectInitialDeltaFromCenter.x, hitPos.y + BoardManager.m_DraggingObjectInitialDeltaFromCenter.y, BoardManager.m_DraggingObjectView.m_ObjectModel.defaultZ, inputPosition);
                        if (BoardManager.m_CurrentBoardView.m_InkOverlay.EditingMode == InkOverlay.InkInteractionMode.Highlight)
                        {
                            // In highlight mode, the collected points are turned into strokes and
                            // added to the board.
                            List<StrokeGameObject> strokeList = BoardManager.m_CurrentBoardView.m_InkOverlay.FinishPointsCollection(false, false);
                            BoardManager.m_CurrentBoardView.StrokesAdded(strokeList);
                        }
                    }
                    else
                    {
                        //for the NewNthAdded only
                        if (BoardManager.m_DraggingSelectableObjectReference != null)
                        {
                            // With no dragged view, the stored selectable reference is released
                            // directly.
                            BoardManager.m_DraggingSelectableObjectReference.FinishDragAndReleaseObject(true, BoardManager.m_MultipleObjectsTotalDrag);
                        }
                        BoardManager.DefaultFinishDrag();
                    }
                }

            }
            else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
            {
                GameObject strokeActiveTarget = null;
                bool onTarget = false;

                // A stroke can be attached to an object only on animated boards.
                if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
                {
                    Vector3 point0;
                    if (BoardManager.m_CurrentBoardView.m_InkOverlay.m_InkCollector.GetPoint0in3DSpace(out point0))
                    {
                        RaycastHit hit;

                        // Is over a target
                        var cameraPos = this.GetComponent<Camera>().transform.position;
                        // Ray from the main camera toward the stroke's first point, with its
                        // direction taken from this component's camera, to find the object the
                        // stroke starts on.
                        Ray rayTarget = new Ray(Camera.main.transform.position, new Vector3(point0.x - cameraPos.x, point0.y - cameraPos.y, point0.z - cameraPos.z));

                        if (RayCastIgnoreInk(rayTarget, out hit)
                            &&
                            hit.collider.tag.Contains("ObjectView"))
                        {
                            // Rectangle and circle strokes are never attached to an object.
                            if (InkCollector.CollectorMode != InkCollector.CollectorModeEnum.Rectangle && InkCollector.CollectorMode != InkCollector.CollectorModeEnum.Circle)
                            {
                                strokeActiveTarget = hit.collider.gameObject;
                                onTarget = true;
                            }
                        }
                    }  
                }
                
                //Is inside a target
                List<StrokeGameObject> strokeCollectorList = BoardManager.m_CurrentBoardView.m_InkOverlay.FinishPointsCollection(onTarget, true);
                // The new strokes go to the hit object's view when a target was found; otherwise
                // they are added to the board alone.
                if (strokeActiveTarget != null)
                {
                    BoardManager.m_CurrentBoardView.StrokesAdded(strokeCollectorList, strokeActiveTarget.GetComponentInChildren<ObjectGameObject>().m_CurrentObjectView);
                }
                else
                {
                    BoardManager.m_CurrentBoardView.StrokesAdded(strokeCollectorList);
                }

            }
        }
        else if (inputStatus == INPUT_STATUS.MOVE)
        {
            // Moves less than 33 ms apart are dropped. For example, with the last move at 1.000 s
            // and now 1.020 s the gap is 20 ms, so this move is ignored.
            if ((Time.time - lastMoveInputTime) * 1000f < this.moveTimeFrequency)
            {
                return;
            }
            // While the long-press timer runs, moves of up to 4 pixels on each axis are ignored. A
            // larger move cancels the long press and starts a drag from the stored hit point.
            if (isLongPressCounting)
            {
                if (Mathf.Abs(inputPosition.x - longPressPosition.x) > longPressMoveThreshold || Mathf.Abs(inputPosition.y - longPressPosition.y) > longPressMoveThreshold)
                {
                    StopLongPressTimer();
                    ObjectController.MouseDown(longPressRaycastHit.collider.gameObject, longPressRaycastHit.point.x, longPressRaycastHit.point.y, -27);
                }
                else
                {
                    return;
                }
            }
            if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.DRAGGING)
            {

                // Objects dragged on the UI follow the UI camera's point at z -27; all others
                // follow the board hit point.
                if (!BoardManager.m_DraggingObjectOnUI)
                {
                    RaycastHit hit;
                    Ray ray = cameraForCollisionCheck.ScreenPointToRay(inputPosition);
                    if (RayCastIgnoreInk(ray, out hit))
                    {
                        if (AreMultipleObjectsSelected())
                        {
                            var objects = GetSelectedObjects();

                            // The delta the board manager wants to apply for this cursor position,
                            // shared by every selected object.
                            var pointToGo = BoardManager.DesiredDeltaToApplyToMovingObject(hit.point.x, hit.point.y);

                            // Adds the dragged object to the item toolbar's selection if it is not
                            // already being edited there.
                            if (BoardManager.m_DraggingObjectView != null && !ItemToolbar.Instance.IsEditingObject(BoardManager.m_DraggingObjectView))
                            {
                                ToolbarController.Instance.AppendToItemToolbar(BoardManager.m_DraggingObjectView);
                            }

                            if (objects != null)
                            {
                                // All or nothing: if any movable target would be removed by this
                                // delta, none of them moves this frame.
                                var canMove = true;
                                foreach (var target in objects)
                                {
                                    if (target.selectableObject.canMove())
                                    {
                                        canMove = canMove && !target.selectableObject.WouldMoveRemoveObject(pointToGo);
                                        if(canMove == false){
                                            break;
                                        }
                                    }
                                }

                                if (canMove)
                                {
                                    // The delta is added to the running total that the release
                                    // later hands to each object.
                                    BoardManager.m_MultipleObjectsTotalDrag += pointToGo;
                                    foreach (var target in objects)
                                    {
                                        if (target.selectableObject.canMove())
                                        {
                                            // The object under the cursor follows the hit point
                                            // through MoveObject, while the others shift by the
                                            // same delta.
                                            if (target.selectableObject.GetRootGameObject() == BoardManager.m_DraggingObject)
                                            {
                                                BoardManager.MoveObject(hit.point.x, hit.point.y);
                                            }
                                            else
                                            {
                                                target.selectableObject.Move(pointToGo);
                                            }
                                        }
                                    }
                                }
                            }
                            else { 
                                BoardManager.MoveObject(hit.point.x, hit.point.y);
                            }
                        }
                        else
                        {
                            // MoveObject returns the delta it applied, which is summed for the
                            // release.
                            var pointToGo = BoardManager.MoveObject(hit.point.x, hit.point.y);
                            BoardManager.m_MultipleObjectsTotalDrag += pointToGo;
                        }
                    }
                }
                else
                {
                    //Dragging UI object
                    Vector3 worldPoint = uiCamera.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, (-27) - uiCamera.transform.position.z));
                    BoardManager.MoveObject(worldPoint.x, worldPoint.y);
                }

                // In highlight mode, strokes are collected and added on every processed move.
                if (BoardManager.m_CurrentBoardView.m_InkOverlay.EditingMode == InkOverlay.InkInteractionMode.Highlight)
                {
                    List<StrokeGameObject> strokeList = BoardManager.m_CurrentBoardView.m_InkOverlay.FinishPointsCollection(false, false);
                    BoardManager.m_CurrentBoardView.StrokesAdded(strokeList);
                }
            }
            else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
            {
                Vector3 hitPointInk;
                // Ink drawn while moving uses a background hit at the field's depth, so the stroke
                // keeps drawing wherever the background is hit.
                if (RayCastToBackgroundAndConvertRelativeToField(inputPosition, out hitPointInk))
                {
                    BoardManager.m_CurrentBoardView.m_InkOverlay.AddPointsToCollectedStroke(new Vector3(hitPointInk.x, hitPointInk.y, hitPointInk.z - InkOverlay.DEFAULT_Z), false);
                }
            }
            else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK_ERASE)
            {
                RaycastHit hitEraser;
                // Uses the same eraser sweep as on press, so dragging over strokes removes at most
                // one stroke per processed move.
                if (Physics.SphereCast(cameraForCollisionCheck.ScreenPointToRay(inputPosition), ERASER_RADIUS, out hitEraser, 100, 1 << 11))
                {
                    BoardManager.m_CurrentBoardView.DeleteStroke(hitEraser.collider.gameObject);
                }
            }
            else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.CAMERA_NAVIGATION)
            {
                // Passes true on moves and false on idle frames.
                BoardManager.m_CameraNavigation.Update(true);
            }
            // Reached only when the move was processed, so the 33 ms window starts from the last
            // handled move.
            lastMoveInputTime = Time.time;
        }
        else if (inputStatus == INPUT_STATUS.RIGHT_CLICK_DOWN || inputStatus == InputController.INPUT_STATUS.DOUBLE_CLICK)
        {

            Ray ray = cameraForCollisionCheck.ScreenPointToRay(inputPosition);
            RaycastHit hit;
            // Ignored during a drag, and while a popup other than the player details is open.
            if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.DRAGGING && (!PopUpController.Instance.IsPopUpEnabled() || PopUpController.Instance.playerDetails.IsOpened()) && RayCastWithInk(ray, out hit))
            {
                if (hit.collider.tag.Contains("ObjectView"))
                {
                    ObjectView view = hit.collider.GetComponent<ObjectGameObject>().m_CurrentObjectView;
                    if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.DRAGGING)
                    {
                        if (view is ItemView || view is TextView)
                        {
                            ToolbarController.Instance.PressedOnObject(view, true, true);
                        }
                        else if (view is PlayerView)
                        {
                            PopUpController.Instance.OpenPlayerDetailsPopUp((PlayerView)view, null, false, true);
                        }
                        else
                        {
                            ToolbarController.Instance.CloseToolbars();
                        }
                    }
                }
                else
                {
                    // Ink gets its toolbar only outside the ink drawing and erasing modes. A hit
                    // on anything else that is not the main menu, with no selection key held,
                    // closes the open toolbars.
                    if (hit.collider.gameObject.layer == 11 && BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.INK_ERASE && BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.INK)
                    {
                        ToolbarController.Instance.PressedOnInk(hit.collider.gameObject, true, true);
                    }
                    else if (!hit.collider.tag.Contains("MainMenuCollider") && !SelectionKeyPressed())
                    {
                        ToolbarController.Instance.CloseToolbars();
                    }
                }
            }
        }
        else
        {
            // Reached only for NONE, so shortcuts run only on frames with no mouse event and no
            // pending left press.
            ProcessHotkey();

            if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.CAMERA_NAVIGATION)
            {
                BoardManager.m_CameraNavigation.Update(false);
            }
        }

    }

    /// <summary>
    /// Starts the long-press wait for one target. Update counts it, and the next UP, a large MOVE,
    /// a dialog or TriggerLongPress ends it.
    /// </summary>
    static void StartLongPressTimer(Vector3 position, RaycastHit hit)
    {
        longPressTimeCounter = 0;
        longPressPosition = position;
        longPressRaycastHit = hit;
        isLongPressCounting = true;
    }

    void ProcessHotkey()
    {
        // Shortcuts work only in the 2D view with a board loaded. Keys are read on release, and
        // the else-if chain runs at most one action per frame.
        if (MainButtons.is2DView && BoardManager.m_CurrentBoardView != null)
        {
            // While an animation plays, only play/pause and stop respond.
            if (BoardManager.m_CurrentBoardView is AnimatedBoardView && AnimatedBoardManager.m_CurrentAnimatedBoardView.Playing)
            {
                if (Input.GetKeyUp(KeyCode.Space) && ControlKey())
                {
                    AnimatedBoardManager.PlayPause();
                }
                else if (Input.GetKeyUp(KeyCode.Escape))
                {
                    AnimatedBoardManager.Stop();
                }
            }
            else if (!DialogController.Instance.IsDialogOpen() && !PopUpController.Instance.IsPopUpEnabled() && !ToolbarController.Instance.HasToolbarOpened())
            {
                // The remaining shortcuts need no dialog, popup or toolbar to be open.
                if (Input.GetKeyUp(KeyCode.N) && ControlKey())
                {
                    UIMaster.Instance.menuButtons.NewProjectButtonClicked();
                }
                else if (Input.GetKeyUp(KeyCode.Comma) && ControlKey())
                {
                    if (Main.Instance.debugCanvas != null)
                    {
                        Main.Instance.debugCanvas.SetActive(!Main.Instance.debugCanvas.activeInHierarchy);
                    }
                }
                else if (Input.GetKeyUp(KeyCode.Alpha0) && ControlKey() || (Input.GetKeyUp(KeyCode.W) && ControlKey()))
                {
                    // Switches between 20 and 30. Any value other than 20 becomes 20, so a
                    // starting value of -1 goes to 20, then 30.
                    if (Application.targetFrameRate != 20)
                    {
                        Application.targetFrameRate = 20;
                    }
                    else
                    {
                        Application.targetFrameRate = 30;
                    }
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, "FPS: " + Application.targetFrameRate);
                }
                else if (Input.GetKeyUp(KeyCode.O) && ControlKey())
                {
                    // Open Button
                    UIMaster.Instance.menuButtons.OpenButtonClicked();
                }
                else if (Input.GetKeyUp(KeyCode.V) && ControlKey())
                {
                    ClipboardWin.ControlV();
                }
                else if (Input.GetKeyUp(KeyCode.C) && ControlKey())
                {
                    ClipboardWin.ControlC();
                }
                else if (Input.GetKeyUp(KeyCode.Alpha9) && ControlKey())
                {
                    GameObject cameraObject = GameObject.Find("2dViewContainer/2dView/Main Camera");
                    if (cameraObject != null)
                    {
                        HUDFPS hudComponent = cameraObject.GetComponent<HUDFPS>();
                        if (hudComponent != null)
                        {
                            hudComponent.enabled = !hudComponent.enabled;
                        }
                    }
                }
                else if (Input.GetKeyUp(KeyCode.F1))
                {
                    UIMaster.Instance.menuButtons.HelpButtonClicked();
                }
                else if (Input.GetKeyUp(KeyCode.S) && ControlKey())
                {
                    UIMaster.Instance.menuButtons.SaveButtonClicked();
                }
                else if (Input.GetKeyUp(KeyCode.Space) && ControlKey())
                {
                    if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
                    {
                        AnimatedBoardManager.PlayPause();
                    }
                }
                else if ((Input.GetKeyUp(KeyCode.Less) || Input.GetKeyUp(KeyCode.Comma)) && (ControlKey() || CmdKey()))
                {
                    // Ctrl+Comma is matched by the debug-canvas branch earlier in the chain, so
                    // Comma reaches this branch only with Cmd held; Less works with either key.
                    if (BoardManager.m_CurrentBoardView is RegularBoardView)
                    {
                        // On a static board this steps back while the index is 2 or more. From a
                        // lower index it goes to the last animated board when that list has at
                        // least two entries, else to the last static board unless already there.
                        // Index 0 is never chosen here.
                        if (BoardManager.m_CurrentBoardIndex >= 2)
                        {
                            PopUpController.Instance.boardsPopUpController.staticScroll.ItemSelected(BoardManager.m_CurrentBoardIndex - 1);
                        }
                        else if (BoardManager.m_AnimationBoardViewList.Count >= 2)
                        {
                            PopUpController.Instance.boardsPopUpController.animatedScroll.ItemSelected(BoardManager.m_AnimationBoardViewList.Count - 1, true);
                        }
                        else if (BoardManager.m_CurrentBoardIndex != (BoardManager.m_BoardViewList.Count - 1))
                        {
                            PopUpController.Instance.boardsPopUpController.staticScroll.ItemSelected(BoardManager.m_BoardViewList.Count - 1);
                        }
                    }
                    else
                    {
                        // Animated boards mirror this: step back, else jump to the last static
                        // board, else wrap to the last animated one.
                        if (BoardManager.m_CurrentAnimationBoardIndex >= 2)
                        {
                            PopUpController.Instance.boardsPopUpController.animatedScroll.ItemSelected(BoardManager.m_CurrentAnimationBoardIndex - 1, true);
                        }
                        else if (BoardManager.m_BoardViewList.Count >= 2)
                        {
                            PopUpController.Instance.boardsPopUpController.staticScroll.ItemSelected(BoardManager.m_BoardViewList.Count - 1);
                        }
                        else if (BoardManager.m_CurrentAnimationBoardIndex != (BoardManager.m_AnimationBoardViewList.Count - 1))
                        {
                            PopUpController.Instance.boardsPopUpController.animatedScroll.ItemSelected(BoardManager.m_AnimationBoardViewList.Count - 1, true);
                        }
                    }
                }
                else if ((Input.GetKeyUp(KeyCode.Greater) || Input.GetKeyUp(KeyCode.Period)) && (ControlKey() || CmdKey()))
                {
                    if (BoardManager.m_CurrentBoardView is RegularBoardView)
                    {
                        // Steps forward until the last index. Then it moves to index 1 of the
                        // other list if that list has at least two entries, else wraps to index 1
                        // of the same list.
                        if (BoardManager.m_CurrentBoardIndex < (BoardManager.m_BoardViewList.Count - 1))
                        {
                            PopUpController.Instance.boardsPopUpController.staticScroll.ItemSelected(BoardManager.m_CurrentBoardIndex + 1);
                        }
                        else if (BoardManager.m_AnimationBoardViewList.Count >= 2)
                        {
                            PopUpController.Instance.boardsPopUpController.animatedScroll.ItemSelected(1, true);
                        }
                        else if (BoardManager.m_CurrentBoardIndex != 1)
                        {
                            PopUpController.Instance.boardsPopUpController.staticScroll.ItemSelected(1);
                        }
                    }
                    else
                    {
                        if (BoardManager.m_CurrentAnimationBoardIndex < (BoardManager.m_AnimationBoardViewList.Count - 1))
                        {
                            PopUpController.Instance.boardsPopUpController.animatedScroll.ItemSelected(BoardManager.m_CurrentAnimationBoardIndex + 1, true);
                        }
                        else if (BoardManager.m_BoardViewList.Count >= 2)
                        {
                            PopUpController.Instance.boardsPopUpController.staticScroll.ItemSelected(1);
                        }
                        else if (BoardManager.m_CurrentAnimationBoardIndex != 1)
                        {
                            PopUpController.Instance.boardsPopUpController.animatedScroll.ItemSelected(1, true);
                        }
                    }
                }

                else if (Input.GetKeyUp(KeyCode.Escape))
                {
                    // With unsaved edits, Escape asks about saving before quitting; otherwise it
                    // asks a plain yes/no quit question.
                    if (BoardManager.m_CurrentFileEdited)
                    {
                        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_QUIT_TEXT, UIMaster.Instance.menuButtons.ExitSaveConfirmation);
                    }
                    else
                    {
                        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.QUIT_TEXT, UIMaster.Instance.menuButtons.ExitNoSaveConfirmation);
                    }
                }
                else if (Input.GetKeyUp(KeyCode.T) && ControlKey())
                {
                    DialogController.Instance.OpenTPediaExportDialog();
                }
                else if (Input.GetKeyUp(KeyCode.I) && ControlKey())
                {
                    // Drops the first character of the save extension, such as a leading dot,
                    // before passing it to the dialog.
                    string ext = FileManagerSettings.SAVE_FILE_EXT.Remove(0, 1);
                    // Forward slashes in the projects path are replaced by backslashes before the
                    // dialog is shown.
                    FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"), ext, FileManagerSettings.SAVE_FILE_FILTER, false, FileDialogListener.ImportProjectDelegateStatic);
                }
                // Set Collapsed Window
                else if (Input.GetKeyUp(KeyCode.R) && ControlKey())
                {
                    UIMaster.Instance.mainButtons.ToggleSideMenu();
                    // The new side-menu state is written to the settings file at once.
                    UserSettings.CollapsedWindow = UIMaster.Instance.mainButtons.isSideMenuActive;
                    UserSettings.SaveSettingsToFile();
                }
            }
        }
    }

    /// <summary>
    /// True while either Control key is held.
    /// </summary>
    static bool ControlKey()
    {
        return (Input.GetKey(KeyCode.RightControl)) || (Input.GetKey(KeyCode.LeftControl));
    }

    public static bool SelectionKeyPressed()
    {
        // True when Control or Shift is held or the toolbar's multi-select mode is on. Checked
        // when a press arrives and when a short press or right press reaches the toolbars.
        return Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || ToolbarController.Instance.IsMultipleItemSelecting();
    }

    public static bool AreMultipleObjectsSelected()
    {
        // Needs the item toolbar to be open and holding multiple objects; GetSelectedObjects
        // returns null otherwise.
        return ToolbarController.Instance.IsToolbarOpen(ToolbarController.ToolbarTypes.item) && ItemToolbar.Instance.HasMultipleObjects();
    }

    private static IEnumerable<ItemToolbar.Target> GetSelectedObjects()
    {
        if (AreMultipleObjectsSelected())
        {
            return ItemToolbar.Instance.GetSelectedTargets();
        }
        return null;
    }

    static bool CmdKey()
    {
        return (Input.GetKey(KeyCode.LeftCommand)) || (Input.GetKey(KeyCode.RightCommand));
    }

    /// <summary>
    /// Resets both long-press fields; longPressRaycastHit is left unchanged.
    /// </summary>
    static void StopLongPressTimer()
    {
        longPressTimeCounter = 0;
        isLongPressCounting = false;
    }



    /// <summary>
    /// True while a left press is held back by either the long-press wait or the double-click wait.
    /// </summary>
    public static bool IsWaitingToProcessDown()
    {
        return isLongPressCounting || isCountingDoubleClick;
    }


    /// <summary>
    /// Called from Update once the hold passes 0.4 s. Ink opens its toolbar, a player opens its
    /// details popup and any other object is pressed on the toolbar, each with the selection flag
    /// true. The timer is stopped first so the following release is not read as a short press.
    /// </summary>
    static void TriggerLongPress()
    {
        StopLongPressTimer();
        if (longPressRaycastHit.collider.gameObject.layer == 11)
        {
            // Long press on ink results in toolbar's appearance
            Debug.Log("Long press ink");
            ToolbarController.Instance.PressedOnInk(longPressRaycastHit.collider.gameObject, true, false);

        }
        else
        {
            ObjectView targetView = longPressRaycastHit.collider.GetComponent<ObjectGameObject>().m_CurrentObjectView;
            var playerView = targetView as PlayerView;
            if (playerView != null)
            {
                PopUpController.Instance.OpenPlayerDetailsPopUp(playerView, null, false, true);
            }
            else{
                ToolbarController.Instance.PressedOnObject(targetView, true, false);
            }
        }
    }

    public void UpdateAntiAliasStatus()
    {
    }


    /// <summary>
    /// The frame classification made by Update. NONE means no mouse event and sends the frame to
    /// the hotkeys.
    /// </summary>
    private enum INPUT_STATUS{NONE, DOWN, MOVE, UP, RIGHT_CLICK_DOWN, DOUBLE_CLICK};

}
