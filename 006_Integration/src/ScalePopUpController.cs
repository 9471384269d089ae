using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up that shows the 3D objects scale and allows user to change it.
/// </summary>
public class ScalePopUpController : MonoBehaviour
{
    public float currentScale;
    public DualButton[] scaleButtons;
    public Slider scaleSlider;


    public void Initialize()
    {
        scaleSlider.onValueChanged.AddListener((float a) => { sliderChanged(); });
        TBInputLocker.ForceLock();
    }

    public void OpenPopUp()
    {
        currentScale = UserSettings.PlayerScale3D;
        RefreshButtons();
        RefreshSlider();
    }

    /// <summary>
    /// The slider runs 0..1 and scale runs 1..3: slider = (scale - 1) / 2, so a scale of 2 gives
    /// 0.5.
    /// </summary>
    private void RefreshSlider()
    {
        //1 + (scale * 2)  aqui estamos convertendo de um valor entre 0 e 1 para um valor entre 1 e 3, que é para onde a escala vai
                //scale = (scale - 1) / 2                   aqui estamos voltando.
        scaleSlider.value = (currentScale - 1f) / 2f;
    }

    private void sliderChanged()
    {
        // The inverse mapping: a slider value of 0.25 gives a scale of 1.5.
        ApplyScale(1f + (scaleSlider.value * 2f));
        RefreshButtons();
        return;
    }

    private void RefreshButtons()
    {
        for (int i = 0; i < scaleButtons.Length; i++)
        {
            scaleButtons[i].DeactivateButton(false);
        }

        // A button is highlighted only for whole scales 1..3; button index = scale - 1.
        if (currentScale - Mathf.FloorToInt(currentScale) == 0)
        {
            scaleButtons[(int)currentScale - 1].ActivateButton();
        }
    }

    public void ClosePopUp()
    {
        PopUpController.Instance.ClosePopUp();
        UserSettings.SaveSettingsToFile();
        TBInputLocker.ForceUnlock();
    }

    public void ScaleButtonClicked(int buttonScale)
    {
        // Button index 0 gives a scale of 1.
        ApplyScale(buttonScale + 1);
        ClosePopUp();
    }

    private void ApplyScale(float scale)
    {
        currentScale = scale;
        Board3DManager.instance.SetObjectsScale(scale, false);
        UserSettings.PlayerScale3D = scale;
    }
}
