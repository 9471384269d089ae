/*
 * Lets the user pick the animation speed either with fixed-speed buttons or with a slider. The
 * slider's 0 to 1 range maps to speed factors from 0.25 to 4 on a base-2 scale, with 0.5 giving
 * normal speed. OpenPopUp stores the callback and reads the current factor when the board is
 * animated. Dragging the slider snaps it to snapPrecision and only updates the highlighted button.
 * Releasing it or clicking a button passes the factor to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up that shows the current animation speed and allows user to change it.
/// </summary>
public class SpeedPopUpController : MonoBehaviour
{
    public float realSpeedFactor;
    public float snapPrecision = 0.05f;
    public DualButton[] buttons;
    public SliderWithPointerUp slider;
    public RectTransform bgRect;

    private CallbackSpeedChanged callbackSpeedChanged;

    public delegate void CallbackSpeedChanged(float speedFactor);

    public void Initialize()
    {
        slider.onValueChanged.AddListener((float a) => { sliderChanged(); });
        slider.EndDrag.AddListener((float a) => { sliderUp(); });
        TBInputLocker.ForceLock();
    }

    public void OpenPopUp(CallbackSpeedChanged callback)
    {
        if (MainButtons.is2DView)
        {
            bgRect.localPosition = new Vector3(261f, -280f);
        }
        else
        {
            bgRect.localPosition = new Vector3(161f, -280f);
        }

        callbackSpeedChanged = callback;

        AnimatedBoardView animatedBoardView = BoardManager.m_CurrentBoardView as AnimatedBoardView;
        if (animatedBoardView != null)
        {
            realSpeedFactor = animatedBoardView.GetSpeedFactor();
            RefreshButtons();
            RefreshSlider();
        }
    }

    /// <summary>
    /// Computes factor = 2^(4 × (slider − 0.5)): slider 0 gives 0.25, 0.75 gives 2, and 1 gives 4.
    /// </summary>
    private float ConvertFromSpeedSliderToFraction(float aSlider)
    {
        float multiplier;

        if (aSlider == 0.50f)
        {
            multiplier = 1f;
        }
        else if (aSlider < 0.50f)
        {
            float exponent = (0.50f - aSlider) / 0.50f * 2;
            multiplier = 1 / Mathf.Pow(2, exponent);
        }
        else
        {
            float exponent = (aSlider - 0.50f) / 0.50f * 2;
            multiplier = Mathf.Pow(2, exponent);
        }

        return multiplier;
    }

    /// <summary>
    /// Inverse mapping, slider = 0.5 + log2(factor) / 4: factor 2 gives 0.75 and factor 0.5 gives
    /// 0.25.
    /// </summary>
    private float ConvertFromSpeedFractionToSlider(float factor)
    {
        if (factor < 1)
        {
            float log = Mathf.Log((1f / factor), 2f);
            return 0.5f - (log) / 4f;
        }
        else if (factor > 1)
        {
            return Mathf.Log(factor, 2f) / 4 + 0.5f;
        }
        else
            return 0.50f;
    }

    private void RefreshSlider()
    {
        slider.value = ConvertFromSpeedFractionToSlider(realSpeedFactor);
    }

    private void sliderChanged()
    {
        // Writing slider.value can raise onValueChanged again; that pass rounds an already snapped
        // value and leaves it as it is.
        slider.value = RoundNumber(slider.value, snapPrecision);
        realSpeedFactor = ConvertFromSpeedSliderToFraction(slider.value);
        RefreshButtons();
    }

    /// <summary>
    /// Only releasing the slider calls the stored callback; while dragging, the new factor is shown
    /// on the buttons alone.
    /// </summary>
    private void sliderUp()
    {
        slider.value = RoundNumber(slider.value, snapPrecision);
        realSpeedFactor = ConvertFromSpeedSliderToFraction(slider.value);
        ApplySpeed(realSpeedFactor);
        RefreshButtons();
    }

    private void RefreshButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Highlighting needs exact float equality, so a slider position between presets
            // highlights no button.
            if (realSpeedFactor == AnimatedBoardManager.GetSpeedFactor(i))
            {
                buttons[i].ActivateButton();
            }
            else
            {
                buttons[i].DeactivateButton(false);
            }
        }
    }

    public void ClosePopUp()
    {
        PopUpController.Instance.ClosePopUp();
        TBInputLocker.ForceUnlock();
    }

    public void ScaleButtonClicked(int buttonIndex)
    {
        ApplySpeed(AnimatedBoardManager.GetSpeedFactor(buttonIndex));
        ClosePopUp();
    }

    private void ApplySpeed(float speed)
    {
        // callbackSpeedChanged is stored by OpenPopUp, so OpenPopUp must run before a slider
        // release or a button click.
        callbackSpeedChanged(speed);
    }

    /// <summary>
    /// Snaps value to the nearest multiple of precision. With 0.05, p is 20, and 0.537 becomes
    /// RoundToInt(10.74) / 20 = 0.55. A precision of zero or less returns the value unchanged.
    /// </summary>
    private float RoundNumber(float value, float precision)
    {
        if (precision > 0)
        {
            float p = 1 / precision;
            return (Mathf.RoundToInt(value * p) / p);
        }
        else
            return value;
    }
}
