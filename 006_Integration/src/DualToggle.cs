/*
 * Layers a toggle on DualButton: a click flips between on and off, and each toggle state is
 * mirrored onto a DualButton.ButtonState through ChangeButtonState. While disabled, clicks are
 * ignored, and the state held before disabling is kept so EnableToggle can return to it. A click
 * also invokes OnClick, but only when buttonType is button.
 */
using UnityEngine.EventSystems;

public class DualToggle : DualButton
{
	public enum ToggleState
	{
		on = 0,
		off = 1,
		disabled
	}

	DualToggle.ToggleState toggleState = DualToggle.ToggleState.off;

	/// <summary>
	/// Set only by DisableToggle, just before switching to disabled, so EnableToggle restores on or
	/// off instead of the enum default.
	/// </summary>
	DualToggle.ToggleState preDisableState;

	protected override void Start()
	{
		// Only disables when the toggle is not already in the disabled toggle state, so
		// DisableToggle is not applied twice.
		if(!isInteractable && toggleState != DualToggle.ToggleState.disabled)
		{
			DisableToggle();
		}
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		if(toggleState != DualToggle.ToggleState.disabled)
		{
			if(toggleState == DualToggle.ToggleState.off)
			{
				ChangeToggleState(DualToggle.ToggleState.on);
			}
			else if(toggleState == DualToggle.ToggleState.on)
			{
				ChangeToggleState(DualToggle.ToggleState.off);
			}

			if(buttonType == DualButton.DualButtonTypes.button)
			{
				OnClick.Invoke();
			}
		}
	}

	/// <summary>
	/// Records no preDisableState, so only a disable made through DisableToggle can later be undone
	/// by EnableToggle.
	/// </summary>
	void ChangeToggleState(DualToggle.ToggleState newState)
	{
		switch(newState)
		{
		case DualToggle.ToggleState.on:
			ChangeButtonState(DualButton.ButtonState.active);
			toggleState = DualToggle.ToggleState.on;
			break;
		case DualToggle.ToggleState.off:
			ChangeButtonState(DualButton.ButtonState.normal);
			toggleState = DualToggle.ToggleState.off;
			break;
		case DualToggle.ToggleState.disabled:
			ChangeButtonState(DualButton.ButtonState.disabled);
			toggleState = DualToggle.ToggleState.disabled;
			break;
		}
	}

	/// <summary>
	/// Can also leave the disabled state directly, bypassing EnableToggle, and never invokes
	/// OnClick.
	/// </summary>
	public void ActivateToggle()
	{
		if(toggleState != DualToggle.ToggleState.on)
			ChangeToggleState(DualToggle.ToggleState.on);
	}

	public void DeactivateToggle()
	{
		if(toggleState != DualToggle.ToggleState.off)
			ChangeToggleState(DualToggle.ToggleState.off);
	}

	public void DisableToggle()
	{
		if(toggleState != DualToggle.ToggleState.disabled)
		{
			preDisableState = toggleState;
			ChangeToggleState(DualToggle.ToggleState.disabled);
		}
	}

	public void EnableToggle()
	{
		if(toggleState == DualToggle.ToggleState.disabled)
		{
			ChangeToggleState(preDisableState);
		}
	}

	/// <summary>
	/// Returns false for both off and disabled.
	/// </summary>
	public bool IsOn()
	{
		if(toggleState == DualToggle.ToggleState.on)
			return true;
		return false;
	}
}
