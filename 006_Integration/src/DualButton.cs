/*
 * Implements a button whose look (front sprite, background sprite and text colour) follows a small
 * state machine of normal, pressed, active and disabled. Pointer down shows the pressed look and
 * pointer up returns to the look held before the press. Click then settles on active or normal,
 * depending on remainActive, before dispatching the action. ChangeButtonState is the single place
 * that writes both the state and the visuals, and disabling records the prior state so
 * EnableButton can restore it. Typed buttons act through ButtonClicked, while buttons of type none
 * fire the OnClick UnityEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DualButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

    /// <summary>
    /// Values are numbered explicitly because Unity serializes the buttonType field as this
    /// integer. Renumbering would remap buttons already configured in scenes.
    /// </summary>
    public enum DualButtonTypes
    {
	    none = 0,
	    //Main Toolbar
	    main_menu = 1,
	    main_tools = 2,
	    main_team_roster = 3,
	    //Main Menu
	    menu_new_project = 4,
	    menu_open_project = 5,
	    menu_save = 6,
	    menu_save_as = 7,
	    menu_settings = 8,
	    menu_help = 9,
	    menu_export_2D = 10,
	    menu_boards = 11,
	    menu_field = 12,
	    menu_view_3D = 13,
	    //Tools Panel
	    tools_edit_line = 14,
	    tools_edit_free = 15,
	    tools_edit_items = 16,
	    tools_edit_eraser = 17,
	    tools_edit_erase_all = 18,
	    tools_edit_notes = 19,
	    tools_anim_delete = 20,
	    tools_anim_prev = 21,
	    tools_anim_stop = 22,
	    tools_anim_play = 23,
	    tools_anim_next = 24,
	    //Settings Panel
	    team_settings = 25,
	    d3_controls_export = 26,
	    d3_controls_camera = 27,
	    d3_controls_scale = 28,
	    d3_controls_help = 29,
	    d3_controls_exit = 30,
	    d3_anim_prev = 31,
	    d3_anim_stop = 32,
	    d3_anim_play = 33,
	    d3_anim_next = 34,
	    //Dialogs
	    dialog_ok = 35,
	    dialog_cancel = 36,
	    //PopUpText
	    pop_up_scale_1x = 37,
        pop_up_scale_2x = 38,
        pop_up_scale_3x = 39,
        //more tools buttons
        tools_edit_text = 40,
        tools_edit_circle = 41,
        tools_edit_rectangle = 42,
        //Video Analysis
        video_analysis = 43,
        //Velrotra
        velrotra = 44,
        button = 45
    }

	public enum ButtonState
    {
        normal = 0,
        pressed = 1,
        active = 2,
        disabled = 3,
        none = 4
    }

    public DualButtonTypes buttonType;

    protected ButtonState buttonState = ButtonState.normal;

	[Header("Button Front Image")]
	public Image buttonImage;

	public Sprite buttonPressed;
    public Sprite buttonActive;
	public Sprite buttonDisabled;

    [Header("Button Background")]
    public Image background;

    public Sprite backgroundPressed;
    public Sprite backgroundActive;
	public Sprite backgroundDisabled;

    [Header("Button Text")]
    public Text buttonText;

    public Color textNormal;
    public Color textPressed;
    public Color textActive;
	public Color textDisabled;

    /// <summary>
    /// Holds the state that was in force when the button was disabled. The value none means there
    /// is nothing to restore.
    /// </summary>
    protected ButtonState buttonSavedState = ButtonState.none;

    [Header("Button Configuration")]
    [Tooltip("If true: button will remain active until told otherwise")]
    public bool remainActive;
    [Tooltip("If the button will be initialized as active when aplication starts")]
    public bool startActive;

    public bool isInteractable = true;

    /// <summary>
    /// Recorded on pointer down so that pointer up can put an active button back to active rather
    /// than normal.
    /// </summary>
    private bool wasActive;

    public UnityEvent OnClick;

    protected virtual void Start()
    {
		if (isInteractable)
		{
			// Starting active also requires remainActive. startActive is cleared so it takes
			// effect only once.
			if (startActive && remainActive)
			{
				ChangeButtonState(ButtonState.active);
				startActive = false;
			}
			else
			{
				EnableButton();
			}
		}
		else 
		{
			if (buttonState != ButtonState.disabled) 
			{
				DisableButton();
			}
		}
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
		if (!isInteractable)
			return;
        wasActive = (buttonState == ButtonState.active);
        ChangeButtonState(ButtonState.pressed);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
		if (!isInteractable)
			return;
        if (wasActive)
        {
            wasActive = false;
			ChangeButtonState(ButtonState.active);
        }
        else
        {
			ChangeButtonState(ButtonState.normal);
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
		if (!isInteractable)
			return;
        // Unity sends pointer up before the click, so this overrides the result of pointer up. A
        // remainActive button goes normal, pressed, normal, then active. A plain button that was
        // active ends the click as normal.
        if (remainActive)
        {
            ChangeButtonState(ButtonState.active);
        }
        else
        {
            ChangeButtonState(ButtonState.normal);
        }

        ButtonClicked();
        // Typed buttons act only through ButtonClicked. OnClick fires for type none alone.
        if (buttonType == DualButtonTypes.none)
        {
            OnClick.Invoke();
        }
    }

    public bool isDisabled()
    {
        return (buttonState == ButtonState.disabled);
    }

    public virtual void EnableButton()
    {
		ButtonState toState;
		// A saved state from the disabled branch of ChangeButtonState wins, so an active button
		// that is disabled and then re-enabled comes back active. Otherwise only a disabled or
		// none button is reset to normal, and a normal, pressed or active button is left
		// unchanged.
		if(buttonSavedState != ButtonState.none)
        {
			toState = buttonSavedState;
			buttonSavedState = ButtonState.none;
			ChangeButtonState(toState);
        }
		else if(buttonState == ButtonState.disabled || buttonState == ButtonState.none)
        {
			toState = ButtonState.normal;
			ChangeButtonState(toState);
        }
    }

    public virtual void DisableButton()
    {
		// The guard stops a second call from overwriting buttonSavedState with disabled, which
		// would lose the state to restore.
		if (buttonState != ButtonState.disabled)
        {
			ChangeButtonState (ButtonState.disabled);
        }
    }

    public virtual void DeactivateButton(bool forceNormal = false)
    {
		if (buttonState != ButtonState.normal)
        {
			ChangeButtonState (ButtonState.normal);
        }
    }

    public virtual void ActivateButton()
    {
		if (buttonState != ButtonState.active)
        {
			ChangeButtonState (ButtonState.active);
        }
    }

    public virtual bool IsButtonActive()
    {
        return buttonState == ButtonState.active;
    }

    protected virtual void ChangeButtonState(ButtonState newState)
    {
		var toSprite = buttonPressed;
		var toBackground = backgroundPressed;
        var toColor = textPressed;

		switch(newState)
        {
			// The default label catches ButtonState.none and any out-of-range value and treats
			// them as normal. The null overrides let each Image show its own sprite.
			case ButtonState.normal:
			default:
				isInteractable = true;
				buttonState = ButtonState.normal;
				toSprite = null;
				toBackground = null;
				toColor = textNormal;
				break;
			
			case ButtonState.pressed:
				
				isInteractable = true;
				buttonState = ButtonState.pressed;
				toSprite = buttonPressed;
				toBackground = backgroundPressed;
				toColor = textPressed;
				break;

			case ButtonState.active:
				isInteractable = true;
				buttonState = ButtonState.active;
				toSprite = buttonActive;
				toBackground = backgroundActive;
				toColor = textActive;
				break;

			case ButtonState.disabled:
				isInteractable = false;
				// Saved before buttonState changes so that EnableButton can return to it.
				buttonSavedState = buttonState;
				buttonState = ButtonState.disabled;
				toSprite = buttonDisabled;
				toBackground = backgroundDisabled;
				toColor = textDisabled;
				break;
        }

        if (buttonImage != null)
        {
			buttonImage.overrideSprite = toSprite;
			// Without a disabled sprite, the front image is dimmed to half grey at half alpha, and
			// any other state resets it to white. With a disabled sprite, the colour is not
			// touched here.
			if (buttonDisabled == null && newState == ButtonState.disabled) {
				buttonImage.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
			
			} else if (buttonDisabled == null) {
				buttonImage.color = Color.white;
			}
        }
		if (background != null)
        {
			background.overrideSprite = toBackground;
        }
        if (buttonText != null)
            buttonText.color = toColor;
    }

    protected virtual void ButtonClicked()
    {
        // Only dialog_ok and dialog_cancel have actions here. Every other type does nothing in
        // this method.
        switch (buttonType)
        {
            case DualButtonTypes.dialog_ok:
                DialogController.Instance.OkButtonClicked();;
                break;
            case DualButtonTypes.dialog_cancel:
                DialogController.Instance.CancelButtonClicked();;
                break;

        }
    }
}
