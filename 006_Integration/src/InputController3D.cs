/*
 * Polls the primary mouse button or the first touch each frame and turns it into down, drag, up,
 * long-press and right-click events for an IInputReceiver3D. The receiver is found by raycasting
 * from this object's camera to the hit collider or to up to two of its parents. When a press lands
 * on a receiver, a long-press timer starts. If the pointer stays within a small distance until the
 * timer runs out, the receiver gets one long-press event and no drag. A larger move first sends
 * OnInputDown and then normal drags. The file also handles Ctrl hotkeys and has static helpers for
 * raycasting against a single collider and for setting layers.
 */
using UnityEngine;

public class InputController3D : MonoBehaviour
{
    private enum INPUT_STATUS
    {
        NONE,
        DOWN,
        MOVE,
        UP
    }

    private Camera camera;

    private Vector3 lastInputPosition;

    private IInputReceiver3D inputReceiver;

    private float longPressTimeCounter;

    private bool isLongPressCounting;

    private bool triggeredLongPress;

    private Vector3 longPressPosition;

    private IInputReceiver3D longPressReceiver;

    /// <summary>
    /// Seconds the press must be held, counted from ProcessInputDown, before the long press fires.
    /// </summary>
    private float longPressTimeThreshold = 0.2f;

    /// <summary>
    /// Pixels of movement on either screen axis, measured from the press point, allowed before the
    /// press turns into a drag.
    /// </summary>
    private float longPressMoveThreshold = 4f;

    private void Awake()
    {
        camera = (Camera)GetComponent("Camera");
    }

    private void Update()
    {
        // A blocking dialog stops all input here, hotkeys included.
        if (DialogController.Instance.IsDialogOpenAndBlocking())
        {
            return;
        }

        if (isLongPressCounting)
        {
            longPressTimeCounter += Time.deltaTime;
            // The long press is checked before any new input, and the frame in which it fires
            // handles nothing else.
            if (longPressTimeCounter > longPressTimeThreshold)
            {
                ProcessLongPress();
                return;
            }
        }

        // Only one branch runs per frame, in this order: press, release, held or moved, right
        // click. A held mouse button reaches the drag branch every frame, even when the delta is
        // zero.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            ProcessInputDown();
        }
        else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            ProcessInputUp();
            // long press callback is singular
            triggeredLongPress = false;
        }
        else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
        {
            // Once a long press has fired, drags are ignored until release.
            if (!triggeredLongPress)
            {
                ProcessInputDrag();
            }
        }
        else if (Input.GetMouseButtonDown(1))
        {
            ProcessRightClick();
        }

        ProcessHotkey();
    }

    private static bool ControlKey()
    {
        return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    }

    private static bool CmdKey()
    {
        return Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
    }

    private void ProcessHotkey()
    {
        // Don't process hotkey if any dialog or popup is open
        if (DialogController.Instance.IsDialogOpen() || PopUpController.Instance.IsPopUpEnabled() || ToolbarController.Instance.HasToolbarOpened())
        {
            return;
        }

        // GetKeyUp fires when the letter key is released while Ctrl is still held.
        if (Input.GetKeyUp(KeyCode.D) && ControlKey())
        {
            UserSettings.Realistic3D = !UserSettings.Realistic3D;
        }
        else if (Input.GetKeyUp(KeyCode.E) && ControlKey())
        {
            Board3DManager.instance.SetEightBitMode(!Board3DManager.instance.inEightBitMode);
        }
        else if (Input.GetKeyUp(KeyCode.Comma) && ControlKey())
        {
            if (Main.Instance.debugCanvas != null)
            {
                Main.Instance.debugCanvas.SetActive(!Main.Instance.debugCanvas.activeInHierarchy);
            }
        }
        else if (Input.GetKeyUp(KeyCode.C) && ControlKey())
        {
            ClipboardWin.ControlC();
        }
    }

    private void StopLongPressCounter()
    {
        longPressTimeCounter = 0;
        isLongPressCounting = false;
        longPressReceiver = null;
    }

    private void ProcessRightClick()
    {
        // Right click is read from the mouse only, and it cancels any pending long press.
        Vector3 inputPosition = Input.mousePosition;
        if (isLongPressCounting)
        {
            StopLongPressCounter();
        }

        RaycastHit hitInfo;
        if (Physics.Raycast(camera.ScreenPointToRay(inputPosition), out hitInfo))
        {
            // This replaces the receiver that later drag and up events go to.
            inputReceiver = hitInfo.collider.GetComponent<IInputReceiver3D>();

            // null, try searching along hierarchy
            if (inputReceiver == null && hitInfo.transform.parent != null)
            {
                // Searches the parent; a root collider without a receiver has none to search.
                inputReceiver = hitInfo.transform.parent.GetComponent<IInputReceiver3D>();

                // some models have an extra wrapper in the root
                if (inputReceiver == null && hitInfo.transform.parent.parent != null)
                {
                    inputReceiver = hitInfo.transform.parent.parent.GetComponent<IInputReceiver3D>();
                }
            }

            if (inputReceiver != null)
            {
                inputReceiver.OnInputRightClick(inputPosition);
            }
        }
    }

    private void ProcessLongPress()
    {
        // longPressReceiver is the receiver hit in ProcessInputDown; StopLongPressCounter clears
        // it after the call.
        longPressReceiver.OnInputLongPress(longPressPosition);
        triggeredLongPress = true;
        StopLongPressCounter();
    }

    private void ProcessInputDown()
    {
        // The mouse position is used on a mouse press; otherwise the first touch is used.
        Vector3 inputPosition = Input.GetMouseButtonDown(0) ? Input.mousePosition : (Vector3)Input.GetTouch(0).position;
        inputReceiver = null;

        RaycastHit hitInfo;
        if (Physics.Raycast(camera.ScreenPointToRay(inputPosition), out hitInfo))
        {
            inputReceiver = hitInfo.collider.GetComponent<IInputReceiver3D>();

            // null, try searching along hierarchy
            if (inputReceiver == null && hitInfo.transform.parent != null)
            {
                inputReceiver = hitInfo.transform.parent.GetComponent<IInputReceiver3D>();
                if (inputReceiver == null && hitInfo.transform.parent.parent != null)
                {
                    inputReceiver = hitInfo.transform.parent.parent.GetComponent<IInputReceiver3D>();
                }
            }

            if (inputReceiver != null)
            {
                longPressPosition = inputPosition;
                longPressReceiver = inputReceiver;
                isLongPressCounting = true;
                longPressTimeCounter = 0;
            }
        }

        // Becomes the base for the first drag delta. It is not updated while the long-press timer
        // runs, so the distance checks in ProcessInputDrag measure from this press point.
        lastInputPosition = inputPosition;
    }

    private void ProcessInputUp()
    {
        Vector3 inputPosition = Input.GetMouseButtonUp(0) ? Input.mousePosition : (Vector3)Input.GetTouch(0).position;

        if (isLongPressCounting)
        {
            StopLongPressCounter();
        }

        if (inputReceiver != null)
        {
            // The receiver gets the release even after a long press.
            inputReceiver.OnInputUp(inputPosition);
        }

        inputReceiver = null;
        lastInputPosition = inputPosition;
    }

    private void ProcessInputDrag()
    {
        Vector3 inputPosition = Input.GetMouseButton(0) ? Input.mousePosition : (Vector3)Input.GetTouch(0).position;
        // Example: press at (100,100). A move to (103,101) stays within 4 px, so it is ignored. A
        // move to (106,101) gives delta x 6, so OnInputDown fires at (106,101), the timer stops
        // and OnInputDrag gets (6,1,0).
        Vector3 delta = inputPosition - lastInputPosition;

        if (isLongPressCounting)
        {
            // prevent dragging after threshold
            if (Mathf.Abs(delta.x) > longPressMoveThreshold || Mathf.Abs(delta.y) > longPressMoveThreshold)
            {
                // While the long-press timer runs, OnInputDown is held back; it is sent only here,
                // once the move passes the threshold.
                inputReceiver.OnInputDown(inputPosition);
                StopLongPressCounter();
            }
            else
            {
                return; // do not trigger drag input
            }
        }

        if (inputReceiver != null)
        {
            inputReceiver.OnInputDrag(delta);
        }
        lastInputPosition = inputPosition;
    }

    /// <summary>
    /// Tests the screen ray against this one collider only, up to 100 units. The hit keeps x and y
    /// from the hit point and sets z to the collider's minimum bounds z. On a null collider or a
    /// miss it returns false with a zero vector.
    /// </summary>
    public static bool RayCastToGenericCollider(Vector3 a_SourcePosition, out Vector3 a_Hit, Collider a_Collider, Camera uiCamera)
    {
        Ray l_CameraRay = uiCamera.ScreenPointToRay(a_SourcePosition);

        RaycastHit l_CompundHit;
        l_CompundHit = new RaycastHit { };

        Collider l_Collider = a_Collider;

        a_Hit = new Vector3();

        if (l_Collider != null)
        {
            if (l_Collider.Raycast(l_CameraRay, out l_CompundHit, 100f))
            {
                a_Hit.x = l_CompundHit.point.x;
                a_Hit.y = l_CompundHit.point.y;
                a_Hit.z = l_Collider.bounds.min.z;

                return true;
            }
        }
        return false;
    }

    public static void SetGameObjectLayer(GameObject go, string layerName)
    {
        // GetComponentsInChildren includes the root object's own Transform but, by default, skips
        // inactive children.
        foreach (Transform t in go.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = LayerMask.NameToLayer(layerName);
        }

        go.layer = LayerMask.NameToLayer(layerName);

    }
}
