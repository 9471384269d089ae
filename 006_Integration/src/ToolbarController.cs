/*
 * Coordinates two editing toolbars, one for text and one for selected items, keeping a single
 * record of which is open in openToolbar. Presses on objects or ink strokes are routed into them.
 * Depending on whether a toolbar is already open, whether the press appends, and whether the
 * player details popup shows a player, the pressed object opens the text toolbar or joins an item
 * selection, sometimes together with the text being edited or the shown player. Opening a toolbar
 * also shows and sizes a box collider at a screen corner, which is hidden again on close.
 * Initialize must run before the rest, as it looks up the toolbars, the collider and the field
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ToolbarController : MonoBehaviour {
    public enum ToolbarTypes {
        none,
        text,
        item
    }
    /// <summary>
    /// Found lazily by a scene search and then cached; internal calls also go through this
    /// accessor.
    /// </summary>
    private static ToolbarController _Instance;
    public static ToolbarController Instance {
        get {
            if (_Instance == null) {
                _Instance = FindObjectOfType<ToolbarController>();
            }
            return _Instance;
        }
    }

    public TextToolbarController textToolbar { get; private set; }
    public ItemToolbar itemToolbar { get; private set; }

    /// <summary>
    /// Single source of truth for which toolbar is open; the open and close methods below keep it
    /// in step with the active toolbar objects.
    /// </summary>
    private ToolbarTypes openToolbar = ToolbarTypes.none;

    private static string TOOLBAR_COLLIDER_PATH = "2dViewContainer/Gui Camera/UIColliders/Toolbar Collider";
    private static string FIELD_NAME = "Campo";

    private BoxCollider toolbarCollider;
    private GameObject field;

    /// <summary>
    /// GetComponentInChildren is given true so it also finds the toolbars while they are inactive;
    /// both end up hidden until opened.
    /// </summary>
    public void Initialize() {
        textToolbar = GetComponentInChildren<TextToolbarController>(true);
        textToolbar.gameObject.SetActive(false);
        textToolbar.Initialize();

        itemToolbar = GetComponentInChildren<ItemToolbar>(true);
        itemToolbar.gameObject.SetActive(false);

        // The collider is found by its scene path and stays inactive until SetToolbarCollider
        // places it.
        this.toolbarCollider = GameObject.Find(ToolbarController.TOOLBAR_COLLIDER_PATH).GetComponent<BoxCollider>();
        this.toolbarCollider.gameObject.SetActive(false);

        // The field object supplies the depth reference used in SetToolbarCollider.
        this.field = GameObject.Find(ToolbarController.FIELD_NAME);
    }

    /// <summary>
    /// Closes only the toolbar recorded in openToolbar; with none recorded it does nothing.
    /// </summary>
    public void CloseToolbars() {
        switch (openToolbar) {
            case ToolbarTypes.text:
                CloseTextToolbar();
                break;
            case ToolbarTypes.item:
                CloseItemToolbar();
                break;
        }
    }

    public ToolbarTypes GetOpenToolbarType() {
        return this.openToolbar;
    }

    /// <summary>
    /// Returns false when the object has no SelectableObjectBehaviour. Otherwise it returns
    /// forceAppend unchanged, whichever branch ran.
    /// </summary>
    public bool PressedOnObject(ObjectView objectView, bool forceAppend = false, bool forceOpenToolbar = false) {
        SelectableObjectBehaviour selectableObjectBehaviour = objectView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();

        if (selectableObjectBehaviour == null) {
            return false;
        }

        bool appendToSelection = forceAppend;

        // Players always go to the item toolbar, whatever is open.
        if (objectView is PlayerView) {
            ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour }, appendToSelection);
        } else {
            // With a toolbar already open, a plain press on text moves the text toolbar to that
            // text. When the item toolbar is open, OpenTextToolbar instead adds the text to the
            // item selection. Any other press joins the item toolbar, together with the text being
            // edited if the text toolbar was open.
            if (openToolbar != ToolbarTypes.none) {
                if (!appendToSelection && objectView is TextView) {               
                    this.OpenTextToolbar((objectView as TextView), false, selectableObjectBehaviour);
                } else {
                    SelectableObjectBehaviour editingTextObject = this.GetCurrentEditingTextAsSelectableObject();
                    if (editingTextObject != null) {
                        ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour, editingTextObject }, appendToSelection);
                    } else {                       
                        ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour }, appendToSelection);
					}
                }               
            } 
            else if (appendToSelection && PopUpController.Instance.playerDetails.GetCurrentPlayerView() != null) {
                // With nothing open, an appending press pairs the object with the player shown in
                // the details popup, if that player is visible and selectable; otherwise the
                // object is selected alone.
                PlayerView playerView = PopUpController.Instance.playerDetails.GetCurrentPlayerView();
                if (playerView != null && playerView.m_AssociatedGameObject != null && GameObjectManager.IsGameObjectVisible(playerView.m_AssociatedGameObject)) {
                    SelectableObjectBehaviour selectedObject = playerView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
                    if (selectedObject != null) {
                        ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour, selectedObject }, appendToSelection);
                    } else {
                        ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour }, appendToSelection);
                    }
                } else {
                    ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour }, appendToSelection);
                }
            }
            else if (appendToSelection || forceOpenToolbar) {
                // With nothing open, a forced or appending press opens text in editing mode or
                // starts an item selection; other view types open nothing.
                if (objectView is TextView) {
                    this.OpenTextToolbar((objectView as TextView), true, selectableObjectBehaviour);
                } else if (objectView is ItemView) {
                    ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour });
                }
            } else {
                this.CloseToolbars();
            }
        }

        return appendToSelection;
    }

    public bool PressedOnInk(GameObject ink, bool forceAppend = false, bool forceOpenToolbar = false) {
        // Every stroke linked to the pressed ink is gathered, and each SelectableObjectBehaviour
        // is kept once even if several strokes share it.
        List<GameObject> inkList = BoardManager.m_CurrentBoardView.GetAllAssociatedStrokesGameObjects(ink);
        List<SelectableObjectBehaviour> sobList = new List<SelectableObjectBehaviour>();

        foreach(GameObject gameObject in inkList) {
            SelectableObjectBehaviour sob = gameObject.GetComponentInChildren<SelectableObjectBehaviour>(true);
            if (sob != null && !sobList.Contains(sob)) {
                sobList.Add(sob);
            }
        }

        // Returns false when no stroke is selectable; otherwise returns forceAppend unchanged.
        if (sobList.Count == 0) {
            return false;
        }

        bool appendToSelection = forceAppend;

        // With either toolbar open, the strokes go to the item toolbar; the text being edited is
        // added only when the text toolbar was the open one.
        if (openToolbar != ToolbarTypes.none) {
            SelectableObjectBehaviour currentSob = GetCurrentEditingTextAsSelectableObject(); 
            if(currentSob != null) {
                sobList.Add(currentSob);
            }
            ToolbarController.Instance.OpenItemToolbar(sobList.ToArray(), appendToSelection);
        } 
        else if(appendToSelection && PopUpController.Instance.playerDetails.GetCurrentPlayerView() != null) {
            PlayerView playerView = PopUpController.Instance.playerDetails.GetCurrentPlayerView();
            if (playerView != null && playerView.m_AssociatedGameObject != null && GameObjectManager.IsGameObjectVisible(playerView.m_AssociatedGameObject)) {
                SelectableObjectBehaviour selectedObject = playerView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
                if (selectedObject != null) {
                    sobList.Add(selectedObject);
                }
            }

            ToolbarController.Instance.OpenItemToolbar(sobList.ToArray(), appendToSelection);
        }
        else if (forceOpenToolbar || appendToSelection) {
            ToolbarController.Instance.OpenItemToolbar(sobList.ToArray(), appendToSelection);
        } else {
            this.CloseToolbars();
        }

        return appendToSelection;
    }

    public bool HasToolbarOpened() {
        return openToolbar != ToolbarTypes.none;
    }

    public bool IsToolbarOpen(ToolbarTypes toolbar) {
        return toolbar == openToolbar;
    }

    public bool IsMultipleItemSelecting() {
        // Only an open item toolbar can report a multiple selection.
        return openToolbar == ToolbarTypes.item && itemToolbar.IsMultipleSelecting();
    }

    public void RemovedObject(AnimatedObjectView objectView) {
        if (IsEditingThisObject(objectView)) {
            this.CloseToolbars();
        }
    }

    /// <summary>
    /// False when nothing is open or the argument is null. The text toolbar compares its editing
    /// object by Equals, while the item toolbar decides through IsEditingObject.
    /// </summary>
    public bool IsEditingThisObject(object objectView) {
        bool editingObj = false;

        if (openToolbar == ToolbarTypes.none || objectView == null) {
            return editingObj;
        }

        switch (openToolbar) {
            case ToolbarTypes.text:
                if (objectView.Equals(this.textToolbar.GetEditingObject())) {
                    editingObj = true;
                }
                break;
            case ToolbarTypes.item:
                if (itemToolbar.IsEditingObject(objectView)) {
                    editingObj = true;
                }
                break;
        }

        return editingObj;
    }

    /// <summary>
    /// Returns null unless the text toolbar is open with an editing text that has a
    /// SelectableObjectBehaviour.
    /// </summary>
    public SelectableObjectBehaviour GetCurrentEditingTextAsSelectableObject() {
        SelectableObjectBehaviour sob = null;

        if (openToolbar == ToolbarTypes.text) {
            TextView textView = this.textToolbar.GetEditingObject();
            if (textView != null && textView.m_AssociatedGameObject != null) {
                sob = textView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
            }
        }
        return sob;
    }

    public void OpenTextToolbar(TextView tv, bool openEditing = true, SelectableObjectBehaviour selectableObjectBehaviour = null) {
        // While the item toolbar is open, a given object is appended to the item selection
        // instead, and the text toolbar is not opened.
        if(openToolbar == ToolbarTypes.item && selectableObjectBehaviour != null) {
            itemToolbar.OpenToolbar(new SelectableObjectBehaviour[] { selectableObjectBehaviour }, true);
            return;
        }    

        // Reopening an already open text toolbar skips the close, so it moves straight to the new
        // text.
        if (!IsToolbarOpen(ToolbarTypes.text)) {
            this.CloseToolbars();
        }
        this.openToolbar = ToolbarTypes.text;

        textToolbar.gameObject.SetActive(true);
        textToolbar.OpenToolbar(tv, openEditing);

        SetToolbarCollider(textToolbar.GetBackgroundRectTransform());
    }

    public void CloseTextToolbar() {
        this.openToolbar = ToolbarTypes.none;

        textToolbar.CloseToolbar();
        textToolbar.gameObject.SetActive(false);

        DeactivateToolbarCollider();
    }

    /// <summary>
    /// Closes the text toolbar first if it is the open one. Calling it again while the item toolbar
    /// is open passes the new objects straight to it, appending by default.
    /// </summary>
    public void OpenItemToolbar(SelectableObjectBehaviour[] selectableObject, bool append = true) {
        if (!IsToolbarOpen(ToolbarTypes.item)) {
            this.CloseToolbars();
        }
        openToolbar = ToolbarTypes.item;

        itemToolbar.gameObject.SetActive(true);
        itemToolbar.OpenToolbar(selectableObject, append);

        SetToolbarCollider(itemToolbar.background);
    }

    /// <summary>
    /// Closes any other toolbar. It then hands the object's SelectableObjectBehaviour to the item
    /// toolbar with append and a third flag set; objects without one are skipped.
    /// </summary>
    public void AppendToItemToolbar(ObjectView objectView) {
        if (!IsToolbarOpen(ToolbarTypes.item)) {
            CloseToolbars();
        }

        SelectableObjectBehaviour sob = objectView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
        if (sob == null) {
            return;
        }

        itemToolbar.OpenToolbar(new SelectableObjectBehaviour[] { sob }, true, true);
    }

    public void CloseItemToolbar() {
        this.openToolbar = ToolbarTypes.none;

        itemToolbar.CloseToolbar();
        itemToolbar.gameObject.SetActive(false);

        DeactivateToolbarCollider();
    }

    public void SetToolbarCollider(RectTransform toolbarRect) {
        this.toolbarCollider.gameObject.SetActive(true);

        // Camera index 0 is treated as the 2D view.
        bool is2d = BoardManager.m_CurrentBoardView.m_Camera.cameraIndex == 0;

        // Screen point (Screen.width, 0) is the bottom-right corner, projected to the depth of the
        // field; z is then set 0.5 units off the field plane.
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, Camera.main.transform.position.z - this.field.transform.position.z));
        worldPoint.z = this.field.transform.position.z - 0.5f;
        this.toolbarCollider.transform.position = worldPoint;

        // Height scales with the toolbar's width over 85: a 170-wide toolbar in 2D gives 2 × 2 = 4
        // units high, by 2.5 wide.
        this.toolbarCollider.size = new Vector3(is2d ? 2.5f : 1.5f, 
            (is2d ? 2f : 1.5f) * (toolbarRect.sizeDelta.x / 85f), 
            0f);
        // Centring at minus half the height makes the box extend from the corner point along
        // negative local y; outside 2D the box is turned −90° about z.
        this.toolbarCollider.center = new Vector3(is2d ? 1.25f : 1f, -this.toolbarCollider.size.y / 2, 0f);
        this.toolbarCollider.transform.SetLocalEulerAngleZ(is2d ? 0 : -90);
    }

    public void DeactivateToolbarCollider() {
        this.toolbarCollider.gameObject.SetActive(false);
    }
}
