/*
 * Edits export quality settings through six numeric fields and two dropdowns. On start it reads
 * the current values from QualityDefines, and on OK it saves a newly built settings struct.
 * StartDialog remembers the dialog that opened it so that CloseDialog can hand it back to
 * DialogController. Antialiasing is stored as a sample count and the 360 image size as an index,
 * but both are shown as text labels. InitializeCombobox turns the stored values into labels, and
 * ApplySettings turns the chosen labels back through each combo box's item index. Reset clears the
 * stored settings and reads them back one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExportQualitySettings : DefaultDialogController
{
    public TextComboBox antialisCombo;
    public TextComboBox img360Combo;

    public GameObject comboboxClickBlocker;

    public Text antialiasText;
    public Text img360Text;

    /// <summary>
    /// The dialog that opened this one; CloseDialog passes it back so that it can be restored.
    /// </summary>
    DefaultDialogController previousDialog;

    public InputField imageSizeInput;
    public InputField video2DSizeInput;
    public InputField video3DSizeInput;
    public InputField videoVerticalSizeInput;
    public InputField documentSizeInput;
    public InputField jpegQualityInput;

    public void StartDialog(DefaultDialogController aPreviousDoalog)
    {
        previousDialog = aPreviousDoalog;
        SetInitialValues();
    }

    public void CloseDialog()
    {
        DialogController.Instance.CloseExportQualitySettingsDialog(previousDialog);
    }

    public void Initialize()
    {
    }

    public override void OkButtonClicked()
    {
        ApplySettings();
        CloseDialog();
    }

    public override void CancelButtonClicked()
    {
        CloseDialog();
    }

    private void SetInitialValues()
    {
        QualityDefines.ExportQualitySettingsStruct aux = QualityDefines.GetCurrentExportQuality();
        InitializeCombobox(aux);

        imageSizeInput.text = aux.imageSize_Height.ToString();
        video2DSizeInput.text = aux.horizontalVideoSize2D_Height.ToString();
        video3DSizeInput.text = aux.horizontalVideoSize3D_Height.ToString();
        videoVerticalSizeInput.text = aux.verticalVideoSize_Height.ToString();
        documentSizeInput.text = aux.documentImageDimensions_HeightOrWidth.ToString();
        jpegQualityInput.text = aux.jpegQuality.ToString();
    }

    private void InitializeCombobox(QualityDefines.ExportQualitySettingsStruct currentQuality)
    {
        antialisCombo.ClearComboBox();
        // Four items: index 0 is "0", 1 is "2x", 2 is "4x" and 3 is "8x" (2 to the power of the
        // index).
        for (int i = 0; i < 4; ++i)
        {
            antialisCombo.AddObjectToComboBox(i, i > 0 ? Mathf.Pow(2, i) + "x" : "0");
        }
        // ApplySettings passes this label to GetSelectedItem, so a stored count of 4 shows "4x",
        // the same text as item 2.
        antialiasText.text = currentQuality.antialiasing > 0 ? currentQuality.antialiasing + "x" : "0";

        img360Combo.ClearComboBox();
        img360Combo.AddObjectToComboBox(0, "2048");
        img360Combo.AddObjectToComboBox(1, "4096");
        img360Combo.AddObjectToComboBox(2, "8192");
        // The stored index n shows as 2048·2ⁿ; for example, 1 shows "4096", the label of item 1.
        img360Text.text = (Mathf.Pow(2, currentQuality.img360Quality) * 2048).ToString();
    }

    public void ApplySettings()
    {
        QualityDefines.ExportQualitySettingsStruct settings = new QualityDefines.ExportQualitySettingsStruct();
        // int.TryParse writes 0 to aux whenever parsing fails, so empty or non-numeric text is
        // saved as 0.
        int aux = -1;

        int.TryParse(imageSizeInput.text, out aux);
        settings.imageSize_Height = aux;

        aux = -1;
        int.TryParse(video2DSizeInput.text, out aux);
        settings.horizontalVideoSize2D_Height = aux;

        aux = -1;
        int.TryParse(video3DSizeInput.text, out aux);
        settings.horizontalVideoSize3D_Height = aux;

        aux = -1;
        int.TryParse(videoVerticalSizeInput.text, out aux);
        settings.verticalVideoSize_Height = aux;

        aux = -1;
        int.TryParse(documentSizeInput.text, out aux);
        settings.documentImageDimensions_HeightOrWidth = aux;

        aux = -1;
        int.TryParse(jpegQualityInput.text, out aux);
        settings.jpegQuality = aux;

        // The index of the item whose label matches the shown text is stored directly as
        // img360Quality.
        int img360 = img360Combo.GetSelectedItem(img360Text.text);
        settings.img360Quality = img360;

        int antialias = antialisCombo.GetSelectedItem(antialiasText.text);
        // Converts the index back to a sample count: 3 gives 8, 1 gives 2, and 0 stays 0.
        antialias = antialias > 0 ? (int)Mathf.Pow(2, antialias) : 0;
        settings.antialiasing = antialias;

        QualityDefines.SaveExportQualitySettings(settings);
    }

    public void ResetSettingsButton()
    {
        QualityDefines.ResetExportQualitySettings();
        // The coroutine runs on Main.Instance, not on this dialog. RefreshQualityValues yields
        // once, so the fields are refilled on a later frame.
        Main.Instance.StartCoroutine(RefreshQualityValues());
    }

    public IEnumerator RefreshQualityValues()
    {
        yield return 0;
        SetInitialValues();
    }

    /// <summary>
    /// Shows the list and the click blocker and registers the selection callback. Choosing an item
    /// sets the label, and CloseCombobox then hides both lists and the blocker.
    /// </summary>
    public void OpenCombobox()
    {
        antialisCombo.gameObject.SetActive(true);
        comboboxClickBlocker.SetActive(true);
        antialisCombo.SetCallback(AntialiasSelectedCallback);
    }

    public void Open360Combobox()
    {
        img360Combo.gameObject.SetActive(true);
        comboboxClickBlocker.SetActive(true);
        img360Combo.SetCallback(Img360SelectedCallback);
    }

    public void CloseCombobox()
    {
        antialisCombo.gameObject.SetActive(false);
        img360Combo.gameObject.SetActive(false);
        comboboxClickBlocker.SetActive(false);
    }

    public void AntialiasSelectedCallback(object value, string itemText)
    {
        antialiasText.text = itemText;
        CloseCombobox();
    }

    public void Img360SelectedCallback(object value, string itemText)
    {
        img360Text.text = itemText;
        CloseCombobox();
    }
}
