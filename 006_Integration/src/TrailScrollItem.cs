/*
 * Edits one trail as a row: a target Guid (a player or the ball Guid), a colour, visibility and a
 * duration. Colour, visibility and duration live in the widgets themselves (the colour button's
 * Image colour, the Toggle, the duration Image's fillAmount), and the getters read them back when
 * TrailDialog.ApplyTrails builds new trails. Clicks on the player text or duration pass this row's
 * index to the dialog, which opens a shared combo box or slider and calls OnPlayerSelected or
 * OnDurationChanged back on this row. Initialize must run before any setter because it finds the
 * child widgets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TrailScrollItem : MonoBehaviour 
{
    private int index;
    private Toggle visibilityToggle;
    private Text selectedPlayerText;
    private Image colorButton;
    private Image durationImage;
    private GameObject separator;
    private GameObject parentScrollRect;
    private TrailScroll scroll;
    private Guid playerGuid;

    public void Initialize()
    {
        visibilityToggle = GetComponentInChildren<Toggle>(true);
        // The first Text under the row, inactive ones included, is taken as the player label.
        selectedPlayerText = GetComponentInChildren<Text>(true);
        selectedPlayerText.text = "";
        // Children named exactly "Color Button", "Duration Image" and "Separator" are required; a
        // missing one throws here.
        colorButton = transform.Find("Color Button").GetComponent<Image>();
        durationImage = transform.Find("Duration Image").GetComponent<Image>();
        separator = transform.Find("Separator").gameObject;
        // A new row starts with a duration fill of 0.25.
        durationImage.fillAmount = 0.25f;

        separator.SetActive(true);
    }

    public void SetParentScroll(GameObject scrollObject, TrailScroll trailScroll)
    {
        scroll = trailScroll;
        parentScrollRect = scrollObject;
        // Sets the Parent Scroll Rect of Each Scroll Handler
        // Overidden handlers will pass ScrollRect events their instructions
        foreach (VerticalScrollItem item in GetComponentsInChildren<VerticalScrollItem>(true))
        {
            item.parentScrollRect = parentScrollRect;
        }
    }

    /// <summary>
    /// Sets the index of this item
    /// </summary>
    /// <param name="indexToSet"></param>
    public void SetIndex(int indexToSet)
    {
        index = indexToSet;
    }

    /// <summary>
    /// Deactivates the separator line at the bottom of the item,
    /// used to determine whether to show that separator line 
    /// </summary>
    /// <param name="active"></param>
    public void SetSeparator(bool active)
    {
        separator.SetActive(active);
    }

    /// <summary>
    /// Sets the Trail data on this scroll item
    /// </summary>
    /// <param name="trail"></param>
    public void SetTrail(TrailView trail)
    {
        playerGuid = trail.targetObject;
        colorButton.color = trail.color;
        visibilityToggle.isOn = trail.isVisible;
        durationImage.fillAmount = trail.duration;
        // The ball Guid shows the balls label; any other Guid is looked up as a player.
        if(trail.targetObject == TrailView.BALLS_GUID)
        {
            selectedPlayerText.text = DravatiaText.BALLS;
        }
        else
        {
            PlayerModel player = BoardManager.GetPlayerModelByGuid(trail.targetObject);
            if(player != null)
            {
                selectedPlayerText.text = player.m_Name;
            }
            else
            {
                // An unknown player leaves the label empty, but playerGuid is still kept, so
                // applying keeps the trail on that Guid.
                selectedPlayerText.text = "";
            }
        }
    }

    public void OnPlayerTextClicked()
    {
        DialogController.Instance.trailDialog.OnComboBoxCalled(index);
    }

    public void OnPlayerSelected(object comboObject, string comboText)
    {
        // The key is the int PopulateComboBox gave: 0 for balls, i + 1 for availablePlayers[i];
        // key 3 picks availablePlayers[2].
        int selectedIndex = (int)comboObject;
        if(selectedIndex == 0)
        {
            playerGuid = TrailView.BALLS_GUID;
            selectedPlayerText.text = DravatiaText.BALLS;
        }
        else
        {
            playerGuid = DialogController.Instance.trailDialog.availablePlayers[selectedIndex - 1].m_UniqueId;
            selectedPlayerText.text = comboText;
        }
        DialogController.Instance.trailDialog.CloseComboBox();
    }

    public void OnColorButtonClicked()
    {
        Vector3 arrowPos = colorButton.transform.position;
        arrowPos = UIUtils.uiCamera.WorldToScreenPoint(arrowPos);
        // Determines if the popup is too close to the top of the screen, and orients
        // the arrow to the top if true
        ColorPickerPopUp.ArrowPosition arrow = 
            arrowPos.y - PopUpController.Instance.colorPicker.GetRect().height < 50f
            ? ColorPickerPopUp.ArrowPosition.TOP : ColorPickerPopUp.ArrowPosition.BOTTOM;

        // With the button at screen y 300 and a 280-high picker, 20 is under 50, so the arrow goes
        // TOP; the chosen colour comes back through EditedColorCallback.
        PopUpController.Instance.OpenColorPickerPopUp(null, EditedColorCallback, colorButton.color, 
                                                      arrow, colorButton.rectTransform.position);
    }

    public void EditedColorCallback(Color color)
    {
        colorButton.color = color;
    }

    public void OnDurationClicked()
    {
        DialogController.Instance.trailDialog.OnSliderCalled(index);
    }

    public void OnDurationChanged(float amount)
    {
        // The Image keeps fillAmount within 0 to 1, and GetDuration reads this value back.
        durationImage.fillAmount = amount;
    }

    public void OnDeleteButtonClicked()
    {
        // Deletion goes through the scroll so the remaining rows are renumbered.
        scroll.DeleteTrail(index);
    }

    public void Clear()
    {
        // Only drops references; the GameObject itself is destroyed by TrailScroll.
        scroll = null;
        parentScrollRect = null;
    }

    public Color GetColor()
    {
        return colorButton.color;
    }

    public bool GetVisibility()
    {
        return visibilityToggle.isOn;
    }

    public float GetDuration()
    {
        return durationImage.fillAmount;
    }

    public Guid GetGuid()
    {
        return playerGuid;
    }
}
