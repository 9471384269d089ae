/*
 * Shows an editable detail row for one roster entry, copying values in from a RosterScrollItem and
 * writing each edit straight back to that item while marking it modified. Initialize wires the
 * input listeners once, points horizontal scroll children at the parent scroll and hooks the
 * starter toggle; SetItemValues then binds the row to an item, which every edit handler needs.
 * Position, skin, delete and photo changes go through DialogController's record dialog. A photo
 * travels from a file dialog path through ImagePicker and a crop dialog before being stored on the
 * item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRecordItem : MonoBehaviour
{
	/// <summary>
	/// The bound entry; every handler writes to it, so it must be set by SetItemValues before any
	/// edit.
	/// </summary>
	public RosterScrollItem rosterScrollItem;
	/// <summary>
	/// Prevents repeated Initialize calls from adding duplicate onEndEdit listeners.
	/// </summary>
	private bool listenersSet = false;


	public InputField nameInputField;
	public InputField numberInputField;
	public InputField ageInputField;
	public InputField weightInputField;
	public InputField heightInputfield;
	public InputField notesInputField;
	public NStateToggle starterToggle;
	public Text positionText;
	public Text skinText;

	public Image photoImage;
	public Image bibColorImage;
	/// <summary>
	/// First child of bibColorImage, found on first use by SetBibColor and shown when there is no
	/// bib colour.
	/// </summary>
	private GameObject bibCrossImage;
	public GameObject skinBox;

	[Header("Four Corners")]
	public RectTransform fourConersBG;
	public Text notesButtonText;
	public InputField fc1;
	public InputField fc2;
	public InputField fc3;
	public InputField fc4;
	public GameObject fourCornersButton;

	public void Initialize(ScrollRect parentScroll)
	{
		SetListeners();
		SetHorizontalScrollParents(parentScroll);
		starterToggle.SetCallback(OnStarterToggleChanged);
	}

	/// <summary>
	/// Null four-corner values are shown as empty text, skinTone indexes PlayerModel.SKIN_STRINGS,
	/// and a missing photo shows the record dialog's placeholder; the notes view is always the one
	/// left visible.
	/// </summary>
	public void SetItemValues(RosterScrollItem scrollItem)
	{
		rosterScrollItem = scrollItem;

		nameInputField.text = scrollItem.nameInputField.text;
		numberInputField.text = scrollItem.numberInputField.text;
		positionText.text = scrollItem.positionsText.text;
		starterToggle.SetState(scrollItem.starterToggle.currentState);
		// SetBibColor also pushes the colour back to the item, which is why rosterScrollItem is
		// assigned first.
		SetBibColor(scrollItem.currentBibColor);

		RosterScrollItem.AdvancedProperties itemProperties = scrollItem.properties;
		ageInputField.text = itemProperties.age;
		weightInputField.text = itemProperties.weight;
		heightInputfield.text = itemProperties.height;
		notesInputField.text = itemProperties.notes;

		fc1.text = itemProperties.fc1 ?? "";
		fc2.text = itemProperties.fc2 ?? "";
		fc3.text = itemProperties.fc3 ?? "";
		fc4.text = itemProperties.fc4 ?? "";

		skinText.text = PlayerModel.SKIN_STRINGS[itemProperties.skinTone];
		if (itemProperties.photo != null)
		{
			photoImage.sprite = Sprite.Create(itemProperties.photo, new Rect(0, 0, itemProperties.photo.width, itemProperties.photo.height), Vector2.zero);
		}
		else
		{
			photoImage.sprite = DialogController.Instance.recordDialog.playerPlaceholderSprite;
		}
		ShowFourCorners(false);
	}

	private int ValidateStringAsInt(string str)
	{
		if (string.IsNullOrEmpty(str)) return -1;
		return int.Parse(str);
	}

	/// <summary>
	/// A null colour means no bib: the cross is shown and the swatch turns white. Also serves as
	/// the colour picker's callback.
	/// </summary>
	private void SetBibColor(Color? color)
	{
		if (bibCrossImage == null)
		{
			bibCrossImage = bibColorImage.transform.GetChild(0).gameObject;
		}
		bibCrossImage.SetActive(!color.HasValue);

		bibColorImage.color = color ?? Color.white;

		rosterScrollItem.SetBibColor(color);
	}

	public void OnFourCornersPressed()
	{
		// Shows the four corners when notes are visible and hides them otherwise.
		ShowFourCorners(notesInputField.isActiveAndEnabled);
	}

	/// <summary>
	/// Notes and the four-corner panel are never shown together; the button text turns white while
	/// the panel is open.
	/// </summary>
	private void ShowFourCorners(bool show)
	{
		notesInputField.gameObject.SetActive(!show);
		fourConersBG.gameObject.SetActive(show);
		notesButtonText.color = show ? Color.white : Color.grey;
	}

	public void OnInputEndEditName()
	{
		// Each end-edit handler copies only its own field and sets isModified even when the text
		// is unchanged.
		rosterScrollItem.isModified = true;
		rosterScrollItem.nameInputField.text = nameInputField.text;
	}

	public void OnInputEndEditNumber()
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.numberInputField.text = numberInputField.text;
	}

	public void OnInputEndEditAge()
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.properties.age = ageInputField.text;
	}

	public void OnInputEndEditWeight()
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.properties.weight = weightInputField.text;
	}

	public void OnInputEndEditHeight()
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.properties.height = heightInputfield.text;
	}

	public void OnInputEndEditNotes()
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.properties.notes = notesInputField.text;
	}

	/// <summary>
	/// Any of the four fields triggers this, so all four are written back together.
	/// </summary>
	public void OnInputEndEditFourCorners()
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.properties.fc1 = fc1.text;
		rosterScrollItem.properties.fc2 = fc2.text;
		rosterScrollItem.properties.fc3 = fc3.text;
		rosterScrollItem.properties.fc4 = fc4.text;
	}
	
	public void OnStarterToggleChanged(int state)
	{
		rosterScrollItem.isModified = true;
		rosterScrollItem.starterToggle.SetState(state);
	}

	public void OnDeleteButtonClicked()
	{
		DialogController.Instance.recordDialog.DeleteCurrentItem();
	}

	/// <summary>
	/// The item is marked modified before the picker returns, even if no colour is chosen; team
	/// colours come from the roster dialog's home or away side.
	/// </summary>
	public void OnBibColorClicked()
	{
		rosterScrollItem.isModified = true;
		PopUpController.Instance.OpenBibColorPickerPopUp(null,
														SetBibColor,
														rosterScrollItem.currentBibColor,
														ColorPickerPopUp.ArrowPosition.up_right,
														bibColorImage.transform.position,
														DialogController.Instance.teamSettingsDialog.GetTeamColorsArray(DialogController.Instance.rosterConfigDialog.isHomeTeam),
														rosterScrollItem.itemPlayerModel.m_TeamModel.m_JerseyStyle,
														rosterScrollItem.itemPlayerModel.m_TeamModel.m_Appearance);
	}

	public void OnPhotoButtonClicked()
	{
		ImagePicker.SetMaxImageSize(new Vector2(-1, -1));
		// Slashes in the start path are turned into backslashes, and the chosen file is passed to
		// FileDialogListener's SetCurrentRecordDialogPlayerPhoto.
		FileManagerSettings.WindowsCallbackDelegate saveCallback = FindObjectOfType<FileDialogListener>().SetCurrentRecordDialogPlayerPhoto;
		string initialPath = FileManagerSettings.GetImagesUploadPath();
		initialPath = initialPath.Replace("/", "\\");
		FileManagerSettings.ShowSaveDialogInterface(initialPath, "", FileManagerSettings.IMAGE_FILES_WIN_FILTER, false, saveCallback);
	}

	/// <summary>
	/// A null or empty path is ignored.
	/// </summary>
	public void SetPlayerPhotoFromPath(string photoPath)
	{
		if (!string.IsNullOrEmpty(photoPath))
		{
			ImagePicker.PickImageFromPath(photoPath, GetPhotoTextureCallback);
		}
	}

	/// <summary>
	/// A null texture ends the flow; otherwise the crop dialog returns its result through
	/// SetPlayerPhoto.
	/// </summary>
	public void GetPhotoTextureCallback(Texture2D photoTex)
	{
		if (photoTex == null)
		{
			return;
		}
		DialogController.Instance.OpenImageCropDialog(photoTex, ImageCropDialog.Mode.playerPhoto, SetPlayerPhoto);
	}

	public void SetPlayerPhoto(Texture2D photoTex, Color? color = null)
	{
		if (photoTex == null)
		{
			return;
		}
		rosterScrollItem.isModified = true;
		rosterScrollItem.properties.photo = photoTex;
		// The sprite pivot is centred here, while SetItemValues uses Vector2.zero.
		photoImage.sprite = Sprite.Create(photoTex, new Rect(0, 0, photoTex.width, photoTex.height), new Vector2(0.5f, 0.5f));
		DialogController.Instance.recordDialog.ChangedPlayerPhoto();
	}

	public void OnPositionButtonClicked()
	{
		DialogController.Instance.recordDialog.StartComboBox();
	}

	public void OnSkinButtonClicked()
	{
		DialogController.Instance.recordDialog.StartSkinComboBox();
	}

	private void SetListeners()
	{
		if (listenersSet) return;
		listenersSet = true;
		nameInputField.onEndEdit.AddListener((string arg0) => { OnInputEndEditName(); });
		numberInputField.onEndEdit.AddListener((string arg0) => { OnInputEndEditNumber(); });
		ageInputField.onEndEdit.AddListener((string arg0) => { OnInputEndEditAge(); });
		weightInputField.onEndEdit.AddListener((string arg0) => { OnInputEndEditWeight(); });
		heightInputfield.onEndEdit.AddListener((string arg0) => { OnInputEndEditHeight(); });
		notesInputField.onEndEdit.AddListener((string arg0) => { OnInputEndEditNotes(); });

		fc1.onEndEdit.AddListener((string arg0) => { OnInputEndEditFourCorners(); });
		fc2.onEndEdit.AddListener((string arg0) => { OnInputEndEditFourCorners(); });
		fc3.onEndEdit.AddListener((string arg0) => { OnInputEndEditFourCorners(); });
		fc4.onEndEdit.AddListener((string arg0) => { OnInputEndEditFourCorners(); });
    }

	private void SetHorizontalScrollParents(ScrollRect parentScroll)
	{
		// Passing true includes inactive children, so scroll items inside hidden panels also get
		// the parent scroll.
		HorizontalScrollItem[] itemsWithHorizontalScroll = GetComponentsInChildren<HorizontalScrollItem>(true);
		foreach (HorizontalScrollItem hScroll in itemsWithHorizontalScroll)
		{
			hScroll.parentScrollRect = parentScroll.gameObject;
		}
	}

	/// <summary>
	/// Only the six main input fields are affected; the four-corner fields and the buttons stay
	/// usable.
	/// </summary>
	public void DisableSelectables()
	{
		nameInputField.enabled = false;
		numberInputField.enabled = false;
		ageInputField.enabled = false;
		weightInputField.enabled = false;
		heightInputfield.enabled = false;
		notesInputField.enabled = false;
	}

	public void EnableSelectables()
	{
		nameInputField.enabled = true;
		numberInputField.enabled = true;
		ageInputField.enabled = true;
		weightInputField.enabled = true;
		heightInputfield.enabled = true;
		notesInputField.enabled = true;
	}
}
