/*
 * Drives a two-state switch image. A click flips it between on and off, moves the knob to the
 * positive or negative side of its local x, swaps the background override sprite and reports the
 * new state to the one registered callback. SetToggleActive sets the state from code without
 * invoking the callback. DisableToggle shows the disabled sprite, hides the knob and ignores
 * clicks until SetToggleActive runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomToggle : MonoBehaviour, IPointerClickHandler
{
    public delegate void ClickCallback(bool isActive);
    /// <summary>
    /// Only one callback is held, and SetClickCallback replaces any earlier one.
    /// </summary>
    ClickCallback clickCallback;
    private Image toggleBackground;
    public Image knob;
    public Sprite backgroundActiveSprite;
    public Sprite backgroundDisabledSprite;
    public bool isActive = false;
    private bool isInteractable = true;

    private void Awake()
    {
        // Every state method writes this Image's override sprite, so an Image must sit on the same
        // GameObject and Awake must run before them.
        toggleBackground = GetComponent<Image>();
    }

    public void SetToggleActive(bool activeState)
    {
        if(activeState)
        {
            ActivateToggle();
        }
        else
        {
            DeactivateToggle();
        }
    }

    private void ActivateToggle()
    {
        isActive = true;
        isInteractable = true;
        toggleBackground.overrideSprite = backgroundActiveSprite;
        if(knob != null)
        {
            // Mirrors the knob to the right side: an x of -12 becomes 12, and an x that is already
            // positive stays where it is.
            knob.rectTransform.localPosition = new Vector3(
                Mathf.Abs(knob.rectTransform.localPosition.x),
                knob.rectTransform.localPosition.y,
                knob.rectTransform.localPosition.z
                );
            knob.gameObject.SetActive(true);
        }
    }

    private void DeactivateToggle()
    {
        isActive = false;
        isInteractable = true;
        // A null override lets the Image's own sprite show as the off look.
        toggleBackground.overrideSprite = null;
        if (knob != null)
        {
            knob.rectTransform.localPosition = new Vector3(
                -Mathf.Abs(knob.rectTransform.localPosition.x),
                knob.rectTransform.localPosition.y,
                knob.rectTransform.localPosition.z
                );

            knob.gameObject.SetActive(true);
        }
    }
    public void DisableToggle()
    {
        isActive = false;
        isInteractable = false;

        toggleBackground.overrideSprite = backgroundDisabledSprite;
        if (knob != null)
        {
            knob.gameObject.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Disabled toggles swallow clicks. Only the two state methods reached through
        // SetToggleActive reset isInteractable to true.
        if (!isInteractable) return;

        if (isActive)
            DeactivateToggle();
        else
            ActivateToggle();

        if(clickCallback != null)
        {
            clickCallback(isActive);
        }
    }

    public void SetClickCallback(ClickCallback callback)
    {
        clickCallback = callback;
    }
}
