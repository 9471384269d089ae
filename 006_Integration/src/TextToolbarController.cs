/*
 * Runs a toolbar that edits one text object at a time on the current board. It holds the text
 * being edited and swaps that text's display object for a per-text input field while typing. It
 * also enables or disables the size, rotate, color, pin, background and show-in-3D controls to
 * match that text. Initialize must run first, because it sets the static Instance that the static
 * methods use and caches the toggle label and color swatch images. OpenToolbar hands over from the
 * previous text, resizes the toolbar, can open the input field and refreshes every control.
 * OnValueChanged then copies typed text into the text object and refits the field's viewport
 * anchors.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Instance used to control the text editing toolbar
/// </summary>
public class TextToolbarController : MonoBehaviour
{
	/// <summary>
	/// Assigned only while still null, so the first Initialize call wins. FieldClicked,
	/// IsKeyboardOpen and KeyboardWasClosed dereference it without a null check.
	/// </summary>
	public static TextToolbarController Instance;																								//Static instance for easy access - set in Initialize() method
	/// <summary>
	/// Fractions of the computed input width and height trimmed from the fitted rect. The x value
	/// pulls the right edge in and the y value raises the bottom edge. For example, a width of 240
	/// with x = 0.1 moves the right edge 24 pixels left.
	/// </summary>
	public Vector2 inputCorrection;																												//Correction used to position invisible input field properly

	/// <summary>
	/// Null when nothing is being edited; UpdateButtonsState then disables the text controls.
	/// </summary>
	private TextView editingTextView;																											//TextView being currently edited 
	private RectTransform background;																											//Background RectTransform object
	/// <summary>
	/// OpenToolbar starts from this width and subtracts 40 on boards that are not
	/// AnimatedBoardView, giving 530.
	/// </summary>
	private const float TOOLBAR_FULL_SIZE = 570f;																								//Toolbar Canvas full width size
	private const float TOOLBAR_SIZE_NO_3D = 505f;																								//Toolbar Canvas no "Show in 3D" Toggle width size
	private Vector2 inputDefaultSizeDelta = Vector2.zero;																						//Standalone input field default size delta without scale

	//BUTTONS
	public DualButton editButton;																												//Button used to edit current text
	public DualButton deleteButton;																												//Button used to delete current text
	public DualButton sizeUpButton;																												//Button used to increase text size
	public DualButton sizeDownButton;																											//Button used to decrease text size
	public DualButton fontColorButton;																											//Button used to change text font color
	public DualButton backgroundColorButton;																									//Button used to change text background color
	public DualButton rotateButton;																												//Button used to rotate the text

	//TOGGLES
	public CustomToggle backgroundToggle;																										//Toggle used to activate and deactivate text background color
	/// <summary>
	/// Flipped vertically by UpdateSizeButtonsState whenever the text's rotation is non-zero.
	/// </summary>
	public Image rotateButtonImage;																												//Rotate button image

	//CUSTOM TOGGLES
	public CustomToggle showsIn3DToggle;																										//Toggle used to activate and deactivate 2D or 3D rendering
	public CustomToggle pinToggle;																												//Toggle used to activate and deactivate pin state
	/// <summary>
	/// Applied to showsIn3DText when no text is being edited.
	/// </summary>
	public Color showsIn3DTextDisabledColor;																									//Color used to show the Show in 3D Toggle as disabled
	private Text showsIn3DText;																													//Top text in the custom toggle
	
	//COLORS
	public Color backgroundDisabledColor;																										//Color used to show color buttons as disabled
	/// <summary>
	/// The Image on the font color button's parent, used as a color swatch; the color callbacks and
	/// UpdateColorButtons recolor it.
	/// </summary>
	private Image fontColorBackground;																											//Image used to display the font color
	private Image backgroundColorBackground;																									//Image used to display the background color

	//INPUT FIELD
	private InputField standaloneInput;																											//InputField instance used to edit text
	/// <summary>
	/// Cloned by InstantiateNewInputField, one field per text object.
	/// </summary>
	public InputField inputFieldPrefab;																											//Prefab used to instantiate new InputField instances

	/// <summary>
	/// Must run before OpenToolbar, because UpdateButtonsState writes to showsIn3DText and both
	/// swatch images cached here.
	/// </summary>
	public void Initialize()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		
		showsIn3DToggle.gameObject.SetActive(true);		//set especific active states for toggles
		showsIn3DToggle.SetClickCallback(ShowsIn3DToggled);
		showsIn3DText = showsIn3DToggle.GetComponentInChildren<Text>();

		backgroundToggle.SetClickCallback(BackgroundToggleClicked);
		pinToggle.SetClickCallback(PinToggleClicked);

		// Both swatches come from the buttons' parents. If a parent has no Image, GetComponent
		// returns null and the later color writes throw.
		fontColorBackground = fontColorButton.transform.parent.GetComponent<Image>();			//setup image objects to show font and background colors
		backgroundColorBackground = backgroundColorButton.transform.parent.GetComponent<Image>();
	}

	/// <summary>
	/// Open toolbar for text edition
	/// </summary>
	public void OpenToolbar(TextView tv, bool openEditing = true)
	{
		// Fixed at 1 here, so the width below always starts from TOOLBAR_FULL_SIZE.
		int boolToInt = 1;
		// Hands over from the previous text. If it is empty, it is destroyed; otherwise its
		// display object is shown again, its input field is hidden and its outline is turned off.
		if (editingTextView != null)
		{
			if (editingTextView.GetText().Length <= 0)
			{
				DestroyEmptyTextView();
			}
			else
			{
				editingTextView.m_AssociatedGameObject.SetActive(true);
				editingTextView.associatedInputField.SetActive(false);
				editingTextView.SetOutlineActive(false);
			}
		}
		editingTextView = tv;

		float width = boolToInt == 1 ? TOOLBAR_FULL_SIZE : TOOLBAR_SIZE_NO_3D;		//in case showsIn3D toggle is not available
		background = editButton.transform.parent.GetComponent<RectTransform>();
		// Example: an animated board keeps 570, and any other board gets 570 - 40 = 530.
		if (!(BoardManager.m_CurrentBoardView is AnimatedBoardView))				//same for general boards
		{
			width -= 40f;
		}
		// The pin toggle is shown only on animated boards.
		pinToggle.gameObject.SetActive(BoardManager.m_CurrentBoardView is AnimatedBoardView);		//same for pin toggle

		background.SetSizeDeltaX(width);											//update toolbar size

		// With openEditing false, the toolbar and controls update but the input field stays hidden
		// until EditText is called.
		if (openEditing)
		{
			EditText();						//edit text
		}

		UpdateButtonsState();				//update button states

		// The outline is lit last, after the states are refreshed. This is skipped when tv was
		// null.
		if (editingTextView != null)
		{
			editingTextView.SetOutlineActive(true);
		}
	}

	/// <summary>
	/// Enter edit mode for text being edited
	/// </summary>
	public void EditText()
	{
		if (editingTextView != null)				//text being edited?
		{
			SetInputField();
		}
	}

	/// <summary>
	/// Either destroys the current text if it is empty or restores its display object and hides its
	/// input. When nothing was being edited, it resets the tools menu text button instead. It ends
	/// with editingTextView null in every path.
	/// </summary>
	public void CloseToolbar()
	{
		if (editingTextView != null)
		{
			if (!DestroyEmptyTextView())
			{
				editingTextView.m_AssociatedGameObject.SetActive(true);
				editingTextView.associatedInputField.SetActive(false);
				editingTextView.SetOutlineActive(false);
			}
		}
		else
		{
			UIMaster.Instance.toolsMenu.editTabController.textButton.DeactivateButton(false);
		}
		editingTextView = null;
	}

	public void DeleteButtonClicked()
	{
		// Captured before closing the toolbar, because CloseToolbar in this class sets
		// editingTextView to null.
		TextView deletingTextView = editingTextView;
		ToolbarController.Instance.CloseTextToolbar();

		if (deletingTextView != null)
		{
			BoardManager.DropPlayer(0f, 0f, false, deletingTextView);
		}
	}

	/// <summary>
	/// Expects a text to be under edit. An empty text is destroyed and the toolbar closed;
	/// non-empty text is left as it is.
	/// </summary>
	public void KeyboardWasClosed()
	{
		if (Instance.editingTextView.GetText().Length <= 0)
		{
			DestroyEmptyTextView();
			ToolbarController.Instance.CloseTextToolbar();
		}
	}

	/// <summary>
	/// Acts on clicks outside any InputField. If any UI object under the pointer has an InputField,
	/// it returns at once so typing goes on.
	/// </summary>
	public static void FieldClicked()
	{
		if (Instance.editingTextView != null)
		{
			var hitObjects = UIUtils.GetPointerOverUIObjectObjects();
			foreach (var item in hitObjects)
			{
				if (item.gameObject.GetComponent<InputField>() != null)
				{
					return;
				}
			}

			// After DestroyEmptyTextView, editingTextView is null, so UpdateButtonsState disables
			// the controls and CloseKeyboard does nothing.
			if (Instance.editingTextView.GetText().Length <= 0)         //text empty?
			{
				Instance.DestroyEmptyTextView();
				Instance.UpdateButtonsState();
				CloseKeyboard();
				return;
			}

			if (IsKeyboardOpen())						//is the text field activated?
			{
				CloseKeyboard();
			}
		}
	}

	/// <summary>
	/// "Keyboard" here is the input field: the display object comes back and the field is hidden,
	/// while the toolbar stays open with the same text selected.
	/// </summary>
	private static void CloseKeyboard()
	{
		if (Instance != null && Instance.editingTextView != null)
		{
			Instance.editingTextView.m_AssociatedGameObject.SetActive(true);
			Instance.editingTextView.associatedInputField.SetActive(false);
		}
	}

	public static bool IsKeyboardOpen()
	{
		if (Instance.editingTextView == null)
		{
			return false;
		}
		// IsActive is true only while the InputField component is enabled and its GameObject is
		// active in the hierarchy.
		return Instance.editingTextView.associatedInputField.GetComponent<InputField>().IsActive();
	}

	/// <summary>
	/// Returns true only when it removed the text. It releases the text's GameObject, drops the
	/// text from the board's text list and destroys its input field object (Unity defers this to
	/// the end of the frame). Then it clears the reference.
	/// </summary>
	private bool DestroyEmptyTextView()
	{
		if (Instance.editingTextView.GetText().Length <= 0)
		{
			Instance.editingTextView.ReleaseGameObject();
			BoardManager.m_CurrentBoardView.m_TextObjects.textList.Remove(Instance.editingTextView);	//remove text object from text list
			Destroy(editingTextView.associatedInputField);																				//destroy inputfield
			Instance.editingTextView = null;
			return true;
		}
		return false;
	}

	#region BUTTON CALLBACKS

	/// <summary>
	/// Each edit button returns early when not interactable. The edit buttons close the color
	/// picker and the input field before applying their change, then re-check the limits.
	/// </summary>
	public void SizeUpButtonClicked()
	{
		if (!sizeUpButton.isInteractable)
		{
			return;
		}

		CloseColorPicker();
		CloseKeyboard();
		editingTextView.IncreaseFontSize();
		UpdateSizeButtonsState();
	}

	public void SizeDownButtonClicked()
	{
		if (!sizeDownButton.isInteractable)
		{
			return;
		}

		CloseColorPicker();
		CloseKeyboard();

		editingTextView.DecreaseFontSize();
		UpdateSizeButtonsState();
	}

	public void RotateButtonClicked()
	{
		if (!rotateButton.isInteractable)
		{
			return;
		}

		CloseColorPicker();
		CloseKeyboard();

		// Rotating also refreshes the size buttons, because UpdateSizeButtonsState sets the rotate
		// icon's flip.
		editingTextView.Rotate();
		UpdateEditButtonState();
		UpdateSizeButtonsState();
	}

	public void FontColorButtonClicked()
	{
		if (!fontColorButton.isInteractable)
		{
			return;
		}

		CloseColorPicker();
		CloseKeyboard();

		// The picker starts from the normalized current font color, with its arrow at the button's
		// position. FontColorSelectionCallback receives each picked color, and FontColorCallback,
		// passed as the pop-up callback, resets the button.
		StartCoroutine(OpenColorPicker(FontColorCallback, FontColorSelectionCallback, editingTextView.NormalizeColor(editingTextView.GetFontColor()), ColorPickerPopUp.ArrowPosition.left_center, fontColorButton.transform.position));
	}

	public void BackgroundColorButtonClicked()
	{
		if (!backgroundColorButton.isInteractable)
		{
			return;
		}

		CloseKeyboard();
		CloseColorPicker();

		StartCoroutine(OpenColorPicker(BackgroundColorCallback, BackgroundColorSelectionCallback, editingTextView.NormalizeColor(editingTextView.GetBackgroundColor()), ColorPickerPopUp.ArrowPosition.left_center, backgroundColorButton.transform.position));
	}

	public void PinToggleClicked(bool isActive)
	{
		if (editingTextView == null) return;

		// Pinned means not movable, so the movable flag is the inverse of the toggle.
		pinToggle.SetToggleActive(isActive);

		editingTextView.SetMovable(!isActive);
	}

	public void BackgroundToggleClicked(bool isActive)
	{
		if (editingTextView == null) return;

		editingTextView.SetTransparentBackground(isActive);
		CloseKeyboard();
		CloseColorPicker();

		// Turning the toggle on enables the background color button and shows the text's
		// background color in the swatch. Turning it off disables the button and greys the swatch.
		if (isActive)
		{
			backgroundColorButton.EnableButton();
			backgroundColorButton.DeactivateButton(false);
			backgroundColorBackground.color = editingTextView.GetBackgroundColor();
			return;
		}
		backgroundColorButton.DisableButton();
		backgroundColorBackground.color = backgroundDisabledColor;
	}

	private void ShowsIn3DToggled(bool isActive)
	{
		if (editingTextView == null) return;

		editingTextView.SetShowsIn3D(isActive);
	}

	#endregion

	private IEnumerator OpenColorPicker(PopUpController.PopUpCallback popUpCallback, ColorPickerPopUp.ColorSelectCallback colorCallback, Color color, ColorPickerPopUp.ArrowPosition arrowPosition, Vector3 position)
	{
		// Being a coroutine on this MonoBehaviour, it stops if this object is disabled before the
		// frame ends, and then no pop-up opens.
		yield return new WaitForEndOfFrame();           //wait one frame, so input is deactivated before opening popup

		PopUpController.Instance.OpenColorPickerPopUp(popUpCallback, colorCallback, color, arrowPosition, position);
	}

	private void CloseColorPicker()
	{
		// The pop-up is closed only when one of the color buttons reports active. While neither is
		// active, an enabled pop-up is left alone.
		if (fontColorButton.IsButtonActive() || backgroundColorButton.IsButtonActive())
		{
			if (PopUpController.Instance.IsPopUpEnabled())
			{
				PopUpController.Instance.ClosePopUp();
			}
		}
	}

	#region CALLBACKS

	/// <summary>
	/// Updates the text, its swatch and the live input field colors. OnColorChanged uses
	/// standaloneInput, so SetInputField must have run at least once.
	/// </summary>
	public void FontColorSelectionCallback(Color color)
	{
		editingTextView.SetFontColor(color);

		fontColorBackground.color = color;
		OnColorChanged();
	}

	public void FontColorCallback()
	{
		fontColorButton.DeactivateButton(false);
	}

	public void BackgroundColorSelectionCallback(Color color)
	{
		editingTextView.SetBackgroundColor(color);

		backgroundColorBackground.color = color;
		OnColorChanged();
	}

	public void BackgroundColorCallback()
	{
		backgroundColorButton.DeactivateButton(false);
	}

	#endregion

	#region STATES

	private void UpdateShowsIn3DToggle()
	{
		if (editingTextView == null)
		{
			showsIn3DText.color = showsIn3DTextDisabledColor;
			showsIn3DToggle.DisableToggle();
		}
		else
		{
			showsIn3DText.color = Color.white;
			showsIn3DToggle.SetToggleActive(editingTextView.ShowsIn3D());
		}
	}

	private void UpdateButtonsState()
	{
		UpdateEditButtonState();
		UpdateSizeButtonsState();
		UpdateColorButtons();
		UpdateDeleteButtonState();

		// The pin toggle shows on when nothing is edited or the text is not movable, and is then
		// disabled if nothing is edited.
		pinToggle.SetToggleActive(editingTextView == null || editingTextView.m_NotMovable);
		if (editingTextView == null)
		{
			pinToggle.DisableToggle();
		}

		UpdateShowsIn3DToggle();
	}

	private void UpdateDeleteButtonState()
	{
		if (editingTextView == null)
		{
			deleteButton.DisableButton();
		}
		else
		{
			deleteButton.DeactivateButton(false);
		}
	}

	private void UpdateEditButtonState()
	{
		if (editingTextView == null)
		{
			editButton.DisableButton();
		}
		else
		{
			editButton.DeactivateButton(false);
		}
	}

	private void UpdateSizeButtonsState()
	{
		if (editingTextView == null)
		{
			sizeUpButton.DisableButton();
			sizeDownButton.DisableButton();
			rotateButton.DisableButton();
			return;
		}
		// Size limits run from -3 to 20. At exactly 20 the up button is disabled and the down
		// button stays enabled; at -3 the reverse holds.
		if (editingTextView.GetFontSize() >= 20)
		{
			sizeUpButton.DisableButton();
		}
		else
		{
			sizeUpButton.EnableButton();
		}

		if (editingTextView.GetFontSize() <= -3)
		{
			sizeDownButton.DisableButton();
		}
		else
		{
			sizeDownButton.EnableButton();
		}

		rotateButton.EnableButton();
		if (editingTextView.GetRotation() == 0)
		{
			rotateButtonImage.transform.localScale = Vector3.one;
		}
		else
		{
			rotateButtonImage.transform.localScale = new Vector3(1f, -1f, 1f);
		}
	}

	private void UpdateColorButtons()
	{
		if (editingTextView == null)
		{
			fontColorButton.DisableButton();
			fontColorBackground.color = backgroundDisabledColor;
			backgroundColorButton.DisableButton();
			backgroundColorBackground.color = backgroundDisabledColor;
			backgroundToggle.DisableToggle();
			return;
		}
		fontColorButton.DeactivateButton(false);
		fontColorBackground.color = editingTextView.GetFontColor();


		// A transparent background greys the swatch, disables its button and turns the background
		// toggle off.
		if (editingTextView.GetIsTransparentBackground())
		{
			backgroundColorButton.DisableButton();
			backgroundColorBackground.color = backgroundDisabledColor;
			backgroundToggle.SetToggleActive(false);
		}
		else
		{
			backgroundColorButton.EnableButton();
			backgroundColorBackground.color = editingTextView.GetBackgroundColor();
			backgroundToggle.SetToggleActive(true);
		}
	}

	#endregion

	#region INPUT FIELD RELATED

	/// <summary>
	/// Open TextField
	/// </summary>
	private void SetInputField()
	{
		// Fits the input field over the text object on screen. The text object's screen point is
		// the rect's top-left, the width is GetWidthHeight().x times the line size, and the height
		// is half the line count times the line size.
		standaloneInput = editingTextView.associatedInputField.GetComponent<InputField>();

		editingTextView.m_AssociatedGameObject.SetActive(false);
		// With sizeDelta zero, the anchors alone set the field's rect.
		standaloneInput.image.rectTransform.sizeDelta = Vector2.zero;
		if (inputDefaultSizeDelta == Vector2.zero)
		{
			inputDefaultSizeDelta = standaloneInput.image.rectTransform.sizeDelta;
		}
		standaloneInput.transform.localScale = editingTextView.m_AssociatedGameObject.transform.localScale;

		Vector3 posVector;

		float scale = editingTextView.GetObjectScale();
		standaloneInput.transform.localScale = new Vector3(scale, scale, scale);
		posVector = Camera.main.WorldToScreenPoint(editingTextView.m_AssociatedGameObject.transform.position);

		// Example: Screen.height 1120 gives scaling 2 and size 80. A width factor of 3 and text
		// "a\nb" (2 lines) then give 240 x 80 pixels. With zero correction the rect spans (px, py
		// - 80) to (px + 240, py).
		float scaling = Screen.height / 560f;			//scale relative to screen resolution
		float size = 40 * scaling;      //inputSize of each line

		Vector2 widthHeight = editingTextView.GetWidthHeight();
		string[] splittedText = editingTextView.GetText().Split('\n');

		widthHeight = new Vector2(widthHeight.x * size, (splittedText.Length * size) / 2);

		float insetX = widthHeight.x * inputCorrection.x;
		float insetY = widthHeight.y * inputCorrection.y;

		Vector2 bottomLeft = new Vector2(posVector.x, posVector.y - widthHeight.y + insetY);
		Vector2 upperRight = new Vector2(posVector.x + widthHeight.x - insetX, posVector.y);

		// The screen corners come from Camera.main but are converted to viewport fractions with
		// the UI camera, because the anchors are fractions of the parent rect.
		bottomLeft = UIUtils.uiCamera.ScreenToViewportPoint(bottomLeft);
		upperRight = UIUtils.uiCamera.ScreenToViewportPoint(upperRight);

		standaloneInput.image.rectTransform.anchorMin = bottomLeft;
		standaloneInput.image.rectTransform.anchorMax = upperRight;

		standaloneInput.gameObject.SetActive(true);
		standaloneInput.image.color = editingTextView.NormalizeColor(editingTextView.GetBackgroundColor());
		standaloneInput.textComponent.color = editingTextView.NormalizeColor(editingTextView.GetFontColor());
		// Stays false until OnValueChanged runs for a typed change.
		editingTextView.usedInputField = false;

		standaloneInput.transform.SetLocalEulerAngleZ(editingTextView.GetInputFieldRotationAngle());

		// Selecting the field gives it focus, so typing goes to it at once.
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(standaloneInput.gameObject);
	}

	public IEnumerator Test()
	{
		// Waits until the end of the frame, then refits through OnValueChanged.
		yield return new WaitForEndOfFrame();

		OnValueChanged();
	}

	/// <summary>
	/// The standalone inputfield content has changed
	/// </summary>
	public void OnValueChanged()
	{
		// Uses the same geometry as SetInputField. The text is copied in first, so a newly typed
		// line break is counted: going from 2 to 3 lines at size 80 raises the height from 80 to
		// 120.
		if (editingTextView == null) return;

		editingTextView.SetText(standaloneInput.text);
		Vector3 posVector = Camera.main.WorldToScreenPoint(editingTextView.m_AssociatedGameObject.transform.position);

		float scaling = Screen.height / 560f;           //scale relative to screen resolution
		float size = 40 * scaling;                      //inputSize of each line

		Vector2 widthHeight = editingTextView.GetWidthHeight();
		string[] splittedText = editingTextView.GetText().Split('\n');

		widthHeight = new Vector2(widthHeight.x * size, (splittedText.Length * size) / 2);

		editingTextView.usedInputField = true;
		float insetX = widthHeight.x * inputCorrection.x;
		float insetY = widthHeight.y * inputCorrection.y;

		Vector2 bottomLeft = new Vector2(posVector.x, posVector.y - widthHeight.y + insetY);
		Vector2 upperRight = new Vector2(posVector.x + widthHeight.x - insetX, posVector.y);

		bottomLeft = UIUtils.uiCamera.ScreenToViewportPoint(bottomLeft);
		upperRight = UIUtils.uiCamera.ScreenToViewportPoint(upperRight);

		standaloneInput.image.rectTransform.anchorMin = bottomLeft;
		standaloneInput.image.rectTransform.anchorMax = upperRight;
	}

	/// <summary>
	/// Color of the inputField changed
	/// </summary>
	public void OnColorChanged()
	{
		standaloneInput.image.color = editingTextView.NormalizeColor(editingTextView.GetBackgroundColor());
		standaloneInput.textComponent.color = editingTextView.NormalizeColor(editingTextView.GetFontColor());
	}

	/// <summary>
	/// Size of the text object changed based on zoom
	/// </summary>
	public void OnSizeChanged()
	{
		// Copies the display object's scale onto the input field so it follows zoom.
		standaloneInput.transform.localScale = editingTextView.m_AssociatedGameObject.transform.localScale;
	}

	public void OnEndEdit()
	{
		editingTextView.SetOutlineActive(true);
	}

	/// <summary>
	/// Acts only when tv is the text under edit: it destroys that text's input field object and
	/// clears the current text.
	/// </summary>
	public static void ReleaseTextView(TextView tv)
	{
		if (Instance != null && Instance.editingTextView != null)
		{
			if (Instance.editingTextView.Equals(tv))
			{
				Destroy(Instance.GetAssociatedInputField().gameObject);
				Instance.editingTextView = null;
			}
		}
	}

	public GameObject InstantiateNewInputField()
	{
		InputField newInput = Instantiate(inputFieldPrefab);
		// Every field created here calls this controller's OnValueChanged and OnEndEdit, which act
		// on editingTextView rather than on the text that owns the field.
		newInput.onValueChanged.AddListener((string a) => OnValueChanged());		//for some reason not working hardcoded
		newInput.onEndEdit.AddListener((string a) => OnEndEdit());
		// Parented under the toolbar so the field renders in its canvas; SetParent keeps its world
		// position.
		newInput.transform.SetParent(transform);

		return newInput.gameObject;
	}

	private InputField GetAssociatedInputField()
	{
		if (editingTextView == null || editingTextView.associatedInputField == null)
		{
			return null;
		}
		return editingTextView.associatedInputField.GetComponent<InputField>();
	}

	public void SetInputFieldPosition(TextView tv)
	{
		Vector3 posVector = Camera.main.WorldToScreenPoint(tv.m_AssociatedGameObject.transform.position);

		// A zero inputFieldPosition means the field has not been placed yet.
		if (tv.inputFieldPosition == Vector3.zero)			//first correction
		{
			PositionInputField(posVector, tv);
		}
		else												//correction to object in motion
		{
			UpdateInpuFieldPosition(posVector, tv);
		}
	}

	private void PositionInputField(Vector3 pos, TextView tv)
	{
		InputField inputField = tv.associatedInputField.GetComponent<InputField>();

		// Places the field with its top-left at the object's screen point, keeping the rect's
		// current pixel width and height.
		Vector2 bottomLeft = new Vector2(pos.x, pos.y - inputField.image.rectTransform.rect.height);
		Vector2 upperRight = new Vector2(pos.x + inputField.image.rectTransform.rect.width, pos.y);

		inputField.image.rectTransform.anchorMin = UIUtils.uiCamera.ScreenToViewportPoint(bottomLeft);
		inputField.image.rectTransform.anchorMax = UIUtils.uiCamera.ScreenToViewportPoint(upperRight);
	}

	private void UpdateInpuFieldPosition(Vector3 pos, TextView tv)
	{
		InputField inputField = tv.associatedInputField.GetComponent<InputField>();

		// Moves the anchors by how far the object moved on screen. Example: a stored point of
		// (100, 200) and a current point of (110, 190) move the rect 10 pixels right and 10 down.
		Vector2 bottomLeft = UIUtils.uiCamera.ViewportToScreenPoint(inputField.image.rectTransform.anchorMin);
		Vector2 upperRight = UIUtils.uiCamera.ViewportToScreenPoint(inputField.image.rectTransform.anchorMax);
		Vector2 dif = new Vector2(pos.x - tv.inputFieldPosition.x, pos.y - tv.inputFieldPosition.y);

		bottomLeft += dif;
		upperRight += dif;

		inputField.image.rectTransform.anchorMin = UIUtils.uiCamera.ScreenToViewportPoint(bottomLeft);
		inputField.image.rectTransform.anchorMax = UIUtils.uiCamera.ScreenToViewportPoint(upperRight);
	}

	#endregion

	public TextView GetEditingObject()
	{
		return editingTextView;
	}

	/// <summary>
	/// Null until OpenToolbar has run once.
	/// </summary>
	public RectTransform GetBackgroundRectTransform()
	{
		return background;
	}
}
