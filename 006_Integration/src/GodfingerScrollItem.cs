/*
 * Binds one row of a list to a single godfinger entry: the row shows a player name, a color
 * swatch, a visibility toggle and a start/end frame pair. It holds what the user picks until the
 * owner reads it back through the getters. Initialize must run first, since the other methods use
 * the child references it finds. SetParentScroll and SetIndex then tie the row to its
 * GodfingerScroll and its position, which the delete and combo-box handlers pass on. Frames are
 * shown one-based, with the LAST label standing for an open end; the getters convert back to
 * zero-based numbers, with -1 for that open end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GodfingerScrollItem : MonoBehaviour
{
	/// <summary>
	/// Position of this row in the owning scroll; it is handed to the dialog's player combo box and
	/// to DeleteGodfinger, so it must match the row's place in that scroll.
	/// </summary>
	private int index;

	private Toggle visibilityToggle;
	private Text selectedPlayerText;
	private Text startFrameText;
	private Text endFrameText;
	private Image colorButton;

	private GameObject separator;
	private GameObject startFrameGO;
	private GameObject endFrameGO;

	private GameObject parentScrollRect;
	private GodfingerScroll scroll;

	private Guid playerGuid;

	public void Initialize()
	{
		visibilityToggle = GetComponentInChildren<Toggle>(true);
		// Takes the first Text found on the row or under it, so the player name label must come
		// before the frame labels and any other Text in the hierarchy.
		selectedPlayerText = GetComponentInChildren<Text>(true);
		selectedPlayerText.text = "";
		startFrameText = transform.Find("Start Frame Input").GetComponentInChildren<Text>();
		// These defaults read back as start 0 and open end -1 through GetStartFrame and
		// GetEndFrame.
		startFrameText.text = "1";
		endFrameText = transform.Find("End Frame Input").GetComponentInChildren<Text>();
		endFrameText.text = DravatiaText.LAST_LABEL;

		startFrameGO = transform.Find("Start Frame Input").gameObject;
		endFrameGO = transform.Find("End Frame Input").gameObject;

		colorButton = transform.Find("Color Button").GetComponent<Image>();

		separator = transform.Find("Separator").gameObject;
		separator.SetActive(true);
		// The frame inputs are shown only on an animated board view; on any other view they stay
		// hidden while their texts keep the defaults.
		startFrameGO.SetActive(BoardManager.m_CurrentBoardView is AnimatedBoardView);
		endFrameGO.SetActive(BoardManager.m_CurrentBoardView is AnimatedBoardView);
	}

	public void SetParentScroll(GameObject scrollObject, GodfingerScroll godfingerScroll)
	{
		scroll = godfingerScroll;
		parentScrollRect = scrollObject;
		// Each VerticalScrollItem in the row, inactive ones included, is pointed at the outer
		// scroll object.
		foreach (VerticalScrollItem scrollItem in GetComponentsInChildren<VerticalScrollItem>(true))
			scrollItem.parentScrollRect = parentScrollRect;
	}

	public void SetIndex(int indexToSet)
	{
		index = indexToSet;
	}

	public void SetSeparator(bool active)
	{
		separator.SetActive(active);
	}

	public void SetGodfinger(GodfingerView godfinger)
	{
		playerGuid = godfinger.playerGuid;

		colorButton.color = godfinger.color;
		colorButton.SetAlpha(1);
		visibilityToggle.isOn = godfinger.isVisible;

		PlayerModel playerModel = BoardManager.GetPlayerModelByGuid(playerGuid);
		if(playerModel != null)
		{
			selectedPlayerText.text = playerModel.m_Name;
		}
		else
		{
			selectedPlayerText.text = "";
		}
		// Model indexes are zero-based and shown one-based: startIndex 0 shows "1", endIndex 4
		// shows "5", and endIndex -1 shows the LAST label; GetStartFrame and GetEndFrame undo
		// this.
		startFrameText.text = (godfinger.startIndex + 1).ToString();
		endFrameText.text = godfinger.endIndex == -1 ? DravatiaText.LAST_LABEL : (godfinger.endIndex + 1).ToString();
	}

	#region Button Pressed Functions
	public void OnPlayerTextClicked()
	{
		DialogController.Instance.godfingerDialog.OnComboBoxCalled(index);
	}

	public void OnPlayerSelected(object comboObject, string comboText)
	{
		// The combo box value is unboxed as an int index into the dialog's availablePlayers list;
		// any other boxed type throws here.
		var itemIndex = (int) comboObject;
		playerGuid = DialogController.Instance.godfingerDialog.availablePlayers[itemIndex].m_UniqueId;
		selectedPlayerText.text = comboText;
		DialogController.Instance.godfingerDialog.CloseComboBox();
	}

	public void OnStartFrameButtonClicked()
	{
		DialogController.Instance.godfingerDialog.OpenStartFrameComboBox(this);
	}

	public void OnEndFrameButtonClicked()
	{
		DialogController.Instance.godfingerDialog.OpenEndFrameComboBox(this);
	}

	public void OnStartFrameSelected(object value, string text)
	{
		var keyframeIndex = (int) value;
		startFrameText.text = text;
		DialogController.Instance.godfingerDialog.CloseFrameComboBox();

		/* If start frame is greater than end frame, adjust. */
		var endFrame = GetEndFrame();
		// The chosen value is compared with the zero-based end: end text "3" gives 2, so choosing
		// 4 copies the start's text into the end label, while an open end (-1) is never moved.
		if (endFrame < keyframeIndex && endFrame != -1)
		{
			endFrameText.text = text;
		}
	}

	public void OnEndFrameSelected(object value, string text)
	{
		var keyframeIndex = (int) value;
		endFrameText.text = text;
		DialogController.Instance.godfingerDialog.CloseFrameComboBox();

		/* If end frame is less than start frame, adjust. */
		if (keyframeIndex == -1)
			return;

		// A value of -1 (open end) has already returned, since no start can exceed it; otherwise a
		// start beyond the new end takes the same text.
		if (GetStartFrame() > keyframeIndex)
		{
			startFrameText.text = text;
		}
	}

	public void OnColorButtonClicked()
	{
		var screenPosition = colorButton.transform.position;
		screenPosition = UIUtils.uiCamera.WorldToScreenPoint(screenPosition);
		// The arrow side comes from the button's screen y minus the picker height: y 300 and
		// height 280 give 20, under 50, so BOTTOM; y 500 gives 220, so TOP.
		ColorPickerPopUp.ArrowPosition arrowPosition = screenPosition.y - PopUpController.Instance.colorPicker.GetRect().height < 50
			? ColorPickerPopUp.ArrowPosition.BOTTOM
			: ColorPickerPopUp.ArrowPosition.TOP;
		PopUpController.Instance.OpenColorPickerPopUp(null, EditedColorCallback, colorButton.color, arrowPosition, colorButton.rectTransform.position);
	}

	public void EditedColorCallback(Color color)
	{
		// Only the swatch changes; GetColor reads the color back from here.
		colorButton.color = color;
	}

	public void OnDeleteButtonClicked()
	{
		scroll.DeleteGodfinger(index);
	}
	#endregion

	/// <summary>
	/// Drops the links to the owning scroll; SetParentScroll has to run again before the delete
	/// button is used.
	/// </summary>
	public void Clear()
	{
		scroll = null;
		parentScrollRect = null;
	}

	#region PUBLIC GET SET
	public Color GetColor()
	{
		return colorButton.color;
	}

	public bool GetVisibility()
	{
		return visibilityToggle.isOn;
	}

	public Guid GetGuid()
	{
		return playerGuid;
	}

	/// <summary>
	/// Gets the start frame number. Watch out, this is different than the frame index.
	/// </summary>
	/// <returns>The start frame number (keyframe number - 1). Returns -1 if there are no keyframes.</returns>
	public int GetStartFrame()
	{
		// An empty label reads as -1; any other non-numeric text makes int.Parse throw.
		if(String.IsNullOrEmpty(startFrameText.text))
		{
			return -1;
		}
		return int.Parse(startFrameText.text) - 1;
	}

	/// <summary>
	/// Gets the end frame number. Watch out, this is different than the frame index.
	/// </summary>
	/// <returns>The end frame number (keyframe number - 1). Returns -1 if there are no keyframes.</returns>
	public int GetEndFrame()
	{
		if(String.IsNullOrEmpty(endFrameText.text))
		{
			return -1;
		}
		// The LAST label is the open end and maps to -1, the same value that SetGodfinger turns
		// back into that label.
		if(endFrameText.text.Equals(DravatiaText.LAST_LABEL))
		{
			return -1;
		}
		return int.Parse(endFrameText.text) - 1;
	}
	#endregion
}
