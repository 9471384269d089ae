/*
 * Keeps the set of board objects being edited and drives a toolbar whose actions apply to all of
 * them at once. OpenToolbar adds the given behaviours to a dictionary keyed by each one's
 * associated object, and removes any that are already there. If the result is a lone text or
 * player item, it hands off to the text toolbar or player popup instead. Otherwise SetUpButtons
 * enables an action only when every target supports it, works out a shared color, and sizes the
 * background to the visible sections. The button handlers loop over the targets and call the
 * matching operation on each one. CloseToolbar removes every outline and empties the set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ItemToolbar : MonoBehaviour
{
    /// <summary>
    /// Background width is (canShowIn3D ? 553.5 : 493.5) plus 68.5 when color can change; for
    /// example, no 3D toggle with color gives 493.5 + 68.5 = 562.
    /// </summary>
    private const float BACKGROUND_FULL_SIZE = 553.5f;
    private const float BACKGROUND_SIZE_NO_3D = 493.5f;
    private const float COLOR_BG_ADD = 68.5f;
    /// <summary>
    /// Color shared by every target, or black when they differ; it also seeds the color picker.
    /// </summary>
    private Color commonColor = Color.black;

    private static ItemToolbar _instance;
    public static ItemToolbar Instance
    {
        get
        {
            // Resolved lazily from the ToolbarController's reference and cached after the first
            // access.
            if (_instance == null)
            {
                _instance = ToolbarController.Instance.itemToolbar;
            }
            return _instance;
        }
    }

    public RectTransform background;
    public Image itemImage;
    public DualButton sizeUpButton;
    public DualButton sizeDownButton;
    public DualButton rotationButton;
    public DualButton copyButton;
    public DualButton scaleUpButton;
    public DualButton scaleDownButton;
    public CustomToggle showIn3DToggle;
    public GameObject colorSelection;
    public Image customColorImage;
    public DualToggle selectButton;
    /// <summary>
    /// Capability flags are recomputed in SetUpButtons; AdjustToolbarBackground reads canShowIn3D
    /// and canChangeColor.
    /// </summary>
    private bool canChangeColor = true;
    private bool canRotate = true;
    private bool canShowIn3D = true;
    private bool canScale = true;
    private bool canCopy = true;
    
    /// <summary>
    /// Keyed by the associated object, so behaviours sharing one associated object count as a
    /// single target; created on the first OpenToolbar call.
    /// </summary>
    private Dictionary<object, Target> targets;
    /// <summary>
    /// With append false the earlier selection is cleared first; with append true, objects already
    /// selected are removed. If nothing remains selected, the toolbar closes. dontChangeMode leaves
    /// the board mode and the edit tab toggles untouched.
    /// </summary>
    public void OpenToolbar(SelectableObjectBehaviour[] selectableObjects, bool append = true, bool dontChangeMode = false)
    {
        if (targets == null)
        {
            targets = new Dictionary<object, Target>();
        }
        else if (!append)
        {
            ClearTargets();
        }
        // Full width is a starting value; AdjustToolbarBackground sets the final width once the
        // capabilities are known.
        background.SetSizeDeltaX(BACKGROUND_FULL_SIZE);
        showIn3DToggle.SetClickCallback(ShowIn3DToggled);
        AddNewTargetObject(selectableObjects);
        if (targets.Count == 0)
        {
            ToolbarController.Instance.CloseItemToolbar();
            return;
        }

        // A single text or player item is routed to its own editor, and this toolbar closes.
        if (targets.Count == 1)
        { 
            object item = targets.Keys.ToList()[0];
            if (item is TextView)
            {
                ToolbarController.Instance.CloseItemToolbar();
                ToolbarController.Instance.OpenTextToolbar(item as TextView);
                return;
            }
            else if (item is PlayerView)
            {
                ToolbarController.Instance.CloseItemToolbar();
                PopUpController.Instance.OpenPlayerDetailsPopUp((PlayerView)item, null);
                return;
            }
        }

        SetUpButtons();
        
        AdjustToolbarBackground();

        if (!dontChangeMode)
        {
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
            UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();
        }
    }

    private void OnEnable()
    {
        // The multi-select toggle is turned off whenever the toolbar is shown or hidden.
        selectButton.DeactivateToggle();
    }

    private void OnDisable()
    {
        selectButton.DeactivateToggle();
    }

    public void CloseToolbar()
    {
        ClearTargets();
        itemImage.sprite = null;
    }

    public void CloseButtonClicked()
    {
        ToolbarController.Instance.CloseItemToolbar();
    }

    /// <summary>
    /// Every target is deleted, then the toolbar closes.
    /// </summary>
    public void DeleteButtonClicked()
    {
        foreach (Target target in new List<Target>(targets.Values)) // can change during iteration (nested items) so we need a copy
        {
            target.selectableObject.Delete();
        }
        ToolbarController.Instance.CloseItemToolbar();
    }

    public bool IsEditing()
    {
        return targets.Count > 0;
    }

    /// <summary>
    /// Reflects the select toggle's state, not the number of targets; HasMultipleObjects counts
    /// targets.
    /// </summary>
    public bool IsMultipleSelecting()
    {
        return selectButton.IsOn();
    }

    void SetUpButtons()
    {
        // All flags start true and are ANDed with each target's abilities, so one target without
        // an ability disables it for the whole selection.
        canRotate = true;
        canScale = true;
        canCopy = true;
        canChangeColor = true;
        canShowIn3D = true;

        bool equalColors = true;
        bool equalShowIn3D = true;
        commonColor = Color.black;

        showIn3DToggle.gameObject.SetActive(false);

        // A preview image is shown only for a single target; the value is copied out because
        // dictionary values cannot be indexed.
        if(targets.Count == 1)
        {
            Target[] targetCopy = new Target[1];
            targets.Values.CopyTo(targetCopy, 0);
            Sprite itemSprite = targetCopy[0].selectableObject.GetPreviewSprite();
            if (itemSprite != null)
            {
                itemImage.sprite = itemSprite;
                itemImage.preserveAspect = true;
                itemImage.enabled = true;
                itemImage.color = targetCopy[0].selectableObject.GetCurrentColor();
            }
            else
            {
                itemImage.enabled = false;
            }
        }
        else
        {
            itemImage.enabled = false;
        }

        // The first target sets commonColor and later ones are compared against it; for red, red,
        // blue, equalColors turns false and stays false.
        bool firstValue = false;

        foreach (Target target in targets.Values)
        {
            if (equalColors)
            {
                if (!firstValue)
                {
                    commonColor = target.selectableObject.GetCurrentColor();
                    firstValue = true;
                }
                else
                {
                    equalColors = target.selectableObject.GetCurrentColor() == commonColor;
                }
            }

            // equalShowIn3D starts true and turns false at the first target whose show-in-3D is
            // off, so the toggle reads on only if every checked target shows in 3D.
            canShowIn3D = canShowIn3D && target.selectableObject.canSetShowIn3D();
            if (canShowIn3D && equalShowIn3D != target.selectableObject.GetCurrentShowIn3D())
            {
                equalShowIn3D = false;
            }

            canRotate = canRotate && target.selectableObject.canRotate();
            canScale = canScale && target.selectableObject.canScale();
            canChangeColor = canChangeColor && target.selectableObject.canChangeColor();
            canCopy = canCopy && target.selectableObject.canDuplicate();
        }

        // The flags were just recomputed, so the width has to be recalculated.
        AdjustToolbarBackground();

        if (!canRotate)
        {
            rotationButton.DisableButton();
        }
        else
        {
            rotationButton.EnableButton();
        }

        if (!canCopy)
        {
            copyButton.DisableButton();
        }
        else
        {
            copyButton.EnableButton();
        }

        if (!canScale)
        {
            scaleUpButton.DisableButton();
            scaleDownButton.DisableButton();
        }
        else
        {
            scaleUpButton.EnableButton();
            scaleDownButton.EnableButton();
        }

        if (canChangeColor)
        {
            if(!equalColors) //if it's not equal, put a black color
            {
                commonColor = Color.black;
            }
            customColorImage.color = commonColor;
            itemImage.color = commonColor;
            colorSelection.SetActive(true);
        }
        else
        {
            colorSelection.SetActive(false);
            // Without color editing, the preview sprite is shown untinted.
            itemImage.color = Color.white;
        }

        showIn3DToggle.gameObject.SetActive(canShowIn3D);
        showIn3DToggle.SetToggleActive(equalShowIn3D);

        UpdateSizeButtons();
        UpdateRotationButton();
    }

    /// <summary>
    /// Behaviours without an associated object are skipped, and new targets get an outline. If the
    /// same associated object appears twice in one array, its second occurrence removes it again.
    /// </summary>
    void AddNewTargetObject(SelectableObjectBehaviour[] targetObjects, bool removeIfFound = true)
    {
        foreach (SelectableObjectBehaviour selectableObjectBehaviour in targetObjects)
        {
            object associatedObject = selectableObjectBehaviour.GetAssociatedObject();
            if (associatedObject == null)
            {
                continue;
            }
            if (!targets.ContainsKey(associatedObject))
            {
                targets.Add(associatedObject, new Target(associatedObject, selectableObjectBehaviour));
                selectableObjectBehaviour.ShowOutline(true);
            }
            else if (removeIfFound)
            {
                RemoveTargetObject(associatedObject);
            }
        }
    }

    void RemoveTargetObject(object associatedObject)
    {
        if (targets != null && targets.ContainsKey(associatedObject))
        {
            Target targetToRemove = targets[associatedObject];

            // A destroyed Unity behaviour compares equal to null, so the outline is only turned
            // off on behaviours that still exist.
            if (targetToRemove.selectableObject != null)
            {
                targetToRemove.selectableObject.ShowOutline(false);
            }
            targets.Remove(associatedObject);
        }
        
    }

    void ClearTargets()
    {
        foreach(Target target in targets.Values)
        {
            if (target.selectableObject != null)
            {
                target.selectableObject.ShowOutline(false);
            }
        }

        targets.Clear();
    }

    /// <summary>
    /// Goes through AddNewTargetObject with removeIfFound on, so adding an already selected object
    /// deselects it.
    /// </summary>
    void AddTarget(SelectableObjectBehaviour target)
    {
        AddNewTargetObject(new SelectableObjectBehaviour[] { target });
    }

    public bool IsEditingObject(object item)
    {
        return targets.ContainsKey(item);
    }

    public bool HasMultipleObjects()
    {
        // Checks for null, so it works before the toolbar has ever opened.
        return targets != null && targets.Count() > 1;
    }

    public IEnumerable<Target> GetSelectedTargets()
    {
        // Returns the live dictionary values; changing the selection while enumerating them
        // throws.
        return targets.Values;
    }

    void AdjustToolbarBackground()
    {
        background.SetSizeDeltaX((canShowIn3D ? BACKGROUND_FULL_SIZE : BACKGROUND_SIZE_NO_3D) + (canChangeColor ? COLOR_BG_ADD : 0f));
    }

    void UpdateSizeButtons()
    {
        // With no targets both size buttons are disabled; otherwise their state is left as it is.
        if (targets.Count == 0)
        {
            sizeUpButton.DisableButton();
            sizeDownButton.DisableButton();
        }
        else
        {
            if (targets.Count == 1)
            {
                Target target = null;

                foreach (Target t in targets.Values)
                {
                    target = t;
                }
            }
        }
    }

    public void ColorClicked()
    {
        // The picker opens on the current shared color next to the color swatch and reports back
        // through OnColorSelected.
        PopUpController.Instance.OpenColorPickerPopUp(null, OnColorSelected, commonColor, ColorPickerPopUp.ArrowPosition.left_center, colorSelection.transform.position);
    }

    /// <summary>
    /// Applies the color to every target and updates the swatch, the preview and commonColor, so
    /// the next picker opens on it.
    /// </summary>
    public void OnColorSelected(Color color)
    {

        customColorImage.color = color;
        foreach (Target target in targets.Values)
        {
            target.selectableObject.SetColor(color);
        }
        commonColor = color;
        itemImage.color = color;


    }

    public void SizeUpClicked()
    {
        // Each target is scaled up one step.
        foreach (Target target in targets.Values)
        {
            target.selectableObject.ScaleUp();
        }

        UpdateSizeButtons();
    }

    public void SizeDownClicked()
    {
        foreach (Target target in targets.Values)
        {
            // Each target is scaled down one step.
            target.selectableObject.ScaleDown();
        }

        UpdateSizeButtons();
    }

    void UpdateRotationButton()
    {

    }

    public void RotateButtonClicked()
    {
        foreach (Target target in targets.Values)
        {
            target.selectableObject.Rotate();
        }
        UpdateRotationButton();
    }

    public void CopyButtonClicked()
    {
        // Each target is duplicated; the selection itself does not change.
        foreach (Target target in targets.Values)
        {
            target.selectableObject.Duplicate();
        }
    }

    /// <summary>
    /// Registered as the toggle's callback in OpenToolbar, and sets the value on every target.
    /// </summary>
    public void ShowIn3DToggled(bool active)
    {
        foreach (Target target in targets.Values)
        {
            target.selectableObject.SetShowIn3D(active);
        }
    }

    #region Target

    /// <summary>
    /// Pairs an associated object with the behaviour that was selected for it.
    /// </summary>
    public class Target
    {
        public object objectReference;
        public SelectableObjectBehaviour selectableObject;

        public Target(object a_Item, SelectableObjectBehaviour a_Selectable)
        {
            this.objectReference = a_Item;
            this.selectableObject = a_Selectable;
        }
    }

    #endregion //Target
}
