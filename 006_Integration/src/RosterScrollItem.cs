/*
 * Holds one editable player row of the generic roster. SetPlayerModel copies a PlayerModel into
 * the input fields, the position text, the starter toggle, the bib colour and the
 * AdvancedProperties struct. Edit handlers set isModified. Position and skin choices arrive from
 * outside through PositionSelected and SkinSelected, and the bib colour returns from a pop-up
 * colour picker through SetBibColor. Deleting the row and opening the position combo box are
 * handed to rosterConfigDialog with this row's index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// records information about the specified player for the next generic roster
/// </summary>
public class RosterScrollItem : MonoBehaviour
{
    public RosterConfigDialog rosterConfigDialog;

    private GameObject parentScrollRect;
    public PlayerModel itemPlayerModel;

    public bool isModified;         // has been modified to be diffferent from the version first created
    public bool wasAdded;           // was added to the scroll from new (not from being removed)
    public int position;
    /// <summary>
    /// Stays -1 until assigned; it is passed to rosterConfigDialog for deletion and for the combo
    /// box.
    /// </summary>
    public int index = -1;

    public AdvancedProperties properties;

    /// <summary>
    /// Null means no bib colour, which is shown by the cross image.
    /// </summary>
    public Color? currentBibColor;


    [Header("Item Components")]
    public InputField nameInputField;
    public InputField numberInputField;
    public Image positionsComboBoxImage;
    public Text positionsText;      // Visible text info for the position.  This is stored as text above so it doesn't need to be translated for the UI
    public Text skinText;
    public NStateToggle starterToggle;

    public Image bibColorImage;

    private Image bibCrossImage;

    //***********************
    #region struct
    public struct AdvancedProperties
    {
        public string age;
        public string weight;
        public string height;
        public string notes;
        public string fc1;
        public string fc2;
        public string fc3;
        public string fc4;
        public Texture2D photo;
        public int skinTone;
    }
    #endregion

    public void SetParentScroll(GameObject scroll)
    {
        parentScrollRect = scroll;
        VerticalScrollItem[] verticalScrollItems = GetComponentsInChildren<VerticalScrollItem>(true);

        // Every VerticalScrollItem child, including inactive ones, gets the same parent scroll.
        foreach (var scrollItem in verticalScrollItems) 
            scrollItem.parentScrollRect = parentScrollRect;
    }

    public void SetPlayerModel(PlayerModel playerModel)
    {
        itemPlayerModel = playerModel;
        
        // With a null model only the reference is cleared; the fields keep their previous
        // contents.
        if (itemPlayerModel != null)
        {
            nameInputField.text = playerModel.m_Name;
            // A null or empty number gives an empty field.
            numberInputField.text = !string.IsNullOrEmpty(playerModel.m_Number) ? playerModel.m_Number.ToString() : "";
            
            starterToggle.SetState((int)playerModel.m_Lineup);
            
            position = playerModel.m_Position;
            // A position of -1 leaves the text blank; any other value indexes playerPositions.
            positionsText.text = (position != -1) ? rosterConfigDialog.playerPositions[position] : "";

            properties.age = playerModel.m_Age;
            properties.weight = playerModel.m_Weight;
            properties.height = playerModel.m_Height;
            properties.notes = playerModel.m_Notes;
            properties.photo = playerModel.m_Photo;
            properties.fc1 = playerModel.m_FC1;
            properties.fc2 = playerModel.m_FC2;
            properties.fc3 = playerModel.m_FC3;
            properties.fc4 = playerModel.m_FC4;
            
            properties.skinTone = playerModel.m_SkinTone;
            
            SetBibColor(playerModel.bib);
            
            starterToggle.SetCallback(OnToggleChanged);
        }
    }

    public void SetNameAndNumber( string playerName, int playerNumber )
    {
        nameInputField.text = playerName;
        numberInputField.text = playerNumber.ToString();
    }

    #region position / skin tone
    public void PositionSelected(string text, int positionNumber)
    {
        positionsText.text = text;
        position = positionNumber;
        isModified = true;
    }

    /// <summary>
    /// Only the value is stored; the caller updates the visible text.
    /// </summary>
    public void SkinSelected(string text, int value)
    {
        properties.skinTone = value;
        isModified = true;
    }
    #endregion

    #region color picker

    public void SetBibColor(Color? color)
    {
        // The cross image is looked up once as the first child of bibColorImage and then cached.
        if (bibCrossImage == null)
        {
            bibCrossImage = bibColorImage.transform.GetChild(0).GetComponent<Image>();
        }

        bibCrossImage.gameObject.SetActive(!color.HasValue);

	
        // With no colour the swatch shows white and the cross is visible.
        bibColorImage.color = color.HasValue ? color.Value : Color.white;



        currentBibColor = color;
    }
    #endregion

    #region onClick methods

    public void DeleteButtonClicked()
    {
        rosterConfigDialog.RemovePlayerButtonClicked(index);
    }

    public void OnNameEndString()
    {
        isModified = true;
    }

    public void OnNumberEndString()
    {
        isModified = true;
    }

    public void OnToggleChanged(int state)
    {
        isModified = true;
    }
  
    public void OnPositionChange()
    {
        isModified = true;
    }

    public void PositionComboBoxClicked()
    {
        rosterConfigDialog.StartComboBox(index, positionsComboBoxImage.transform.position);
    }

    public void OnBibColorClicked()
    {
        // Set as soon as the picker opens, before any colour is chosen.
        isModified = true;

        Vector3 point = bibColorImage.transform.position;
        Vector3 viewPortPoint = UIUtils.uiCamera.WorldToScreenPoint(point);
        // Uses Top when the swatch's screen y minus the picker height is below 50, e.g. y 300 and
        // height 280 give 20, so Top.
        ColorPickerPopUp.ArrowPosition arrowPosition = (viewPortPoint.y - PopUpController.Instance.colorPicker.GetRect().height < 50) ? ColorPickerPopUp.ArrowPosition.Top : ColorPickerPopUp.ArrowPosition.Bot;
        
        PopUpController.Instance.OpenBibColorPickerPopUp(
            null,
            SetBibColor,
            currentBibColor,
            arrowPosition,
            bibColorImage.rectTransform.position,
            DialogController.Instance.teamSettingsDialog.GetTeamColorsArray(DialogController.Instance.rosterConfigDialog.isHomeTeam),
            itemPlayerModel.m_TeamModel.m_JerseyStyle,
            itemPlayerModel.m_TeamModel.m_Appearance);

        // Halts any scroll momentum while the picker is open.
        rosterConfigDialog.playerRect.StopMovement(); //to stop the scrolling

    }
    #endregion

}
