/*
 * Edits the current board's camera and field appearance: camera preset, perspective and reverse,
 * line texture, black-and-white mode with two colors, and a photo used as the field. Initialize
 * caches the buttons and sizes the layout. StartDialog then copies the board's settings into the
 * controls and subscribes to toggle events, which CloseDialog removes again. Choices stay local
 * until OK, where Apply writes them to the current board, or optionally to every board, before
 * closing. A photo passes from the file dialog through ImagePicker and the crop dialog to
 * SetPhotoTexture, which holds it until it is applied or cancelled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FieldDialog : DefaultDialogController
{
    public UnityEngine.RectTransform textureSection;
    public GridLayoutGroup textureGrid;

    FieldLineButton[] lineButtons;

    FieldModel.FieldTexture selectedLineType;

    public Color color1 = Color.black;
    public Color color2 = Color.white;

    Texture2D selectedPhoto;

    bool blackBGOnPhoto;
    Color? bgColor = null;

    public RectTransform background;

    public RectTransform cameraSection;
    FieldCameraButton[] cameraButtons;
    int selectedCameraButtonIndex;

    public Toggle bwToggle;
    public Toggle bwApply2AllToggle;

    public GameObject blocker;

    public ImageToggle perspectiveToggle;
    public DualToggle reverseToggle;

    public Image color1Button;
    public Image color2Button;

    public void Initialize()
    {

        // Fixed heights for the texture section and background; the texture grid lays out in three
        // rows.
        textureSection.SetSizeDeltaY(463);
        background.SetSizeDeltaY(750);
        textureGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        textureGrid.constraintCount = 3;

        InitializeFieldSection();
        InitializeCameraSection();
    }

    public void StartDialog()
    {
        blocker.SetActive(false);

        // Camera 0 maps to button 0, cameras 1 and 2 both to button 1, and camera 3 to button 2;
        // unknown indices fall back to button 0.
        SelectCamera(GetButtonIndexFromCameraIndex(BoardManager.m_CurrentBoardView.m_Camera.cameraIndex));

        perspectiveToggle.SetState(BoardManager.m_CurrentBoardView.m_Camera.perspective);
        // Subscribed on every StartDialog and removed in CloseDialog, so each opening must be
        // closed through CloseDialog or the handler runs twice.
        perspectiveToggle.OnStateChanged += OnPerspectiveTypeToggleChanged;
        // Reverse is only offered in the perspective (right) state; otherwise it is switched off
        // and hidden.
        if (perspectiveToggle.IsRight())
        {
            if (BoardManager.m_CurrentBoardView.m_Camera.reverse)
                reverseToggle.ActivateToggle();
            else
                reverseToggle.DeactivateToggle();
            reverseToggle.gameObject.SetActive(true);
        }
        else
        {
            reverseToggle.DeactivateToggle();
            reverseToggle.gameObject.SetActive(false);
        }

        StartFieldSection();

        // Apply-to-all starts hidden and unchecked; it appears only after the black-and-white
        // toggle or a color changes.
        bwApply2AllToggle.isOn = false;
        bwApply2AllToggle.gameObject.SetActive(false);

        // Added after StartFieldSection has set bwToggle, so loading the board's value neither
        // resets the colors nor reveals apply-to-all.
        bwToggle.onValueChanged.AddListener(delegate
        {
            if (bwApply2AllToggle != null)
            {
                bwApply2AllToggle.gameObject.SetActive(true);
                // Switching black-and-white either way resets the colors to black and white, and
                // shows the color buttons only when it is on.
                ResetCustomColors(bwToggle.isOn);
            }
        });
    }

    void OnPerspectiveTypeToggleChanged(bool isRight)
    {
        if(!isRight)
        {
            reverseToggle.DeactivateToggle();
            reverseToggle.gameObject.SetActive(false);
        }
        else
        {
            reverseToggle.gameObject.SetActive(true);
        }
    }

    public void CloseDialog()
    {
        // Only drops the reference; Cancel destroys an unapplied photo before this, and Apply
        // destroys it after encoding it for the PHOTO texture.
        selectedPhoto = null;
        DialogController.Instance.CloseFieldDialog();
        perspectiveToggle.OnStateChanged -= OnPerspectiveTypeToggleChanged;
        bwToggle.onValueChanged.RemoveAllListeners();

        Resources.UnloadUnusedAssets();
    }

    public override void OkButtonClicked()
    {
        Apply();
        CloseDialog();
    }

    public override void CancelButtonClicked()
    {
        if (selectedPhoto != null)
        {
            Destroy(selectedPhoto);
        }

        CloseDialog();
    }

    void Apply()
    {
        // Compares against the mapped camera index; a board on camera 2 shows button 1, which maps
        // back to camera 1, so it counts as a change.
        if (BoardManager.m_CurrentBoardView.m_Camera.cameraIndex != GetCameraIndexFromButtonIndex(selectedCameraButtonIndex))
        {
            // Logs the button index with P for perspective and R for reverse, for example
            // "FieldDialogSetCamera:2PR".
            GoogleAnalyticsHelper.LogEvent("FieldDialogSetCamera:" + selectedCameraButtonIndex + (perspectiveToggle.IsRight() ? "P" : "") + (reverseToggle.IsButtonActive() ? "R" : ""));
            BoardManager.SetEdited(true);
        }
        // Field settings are written before ChangeCamera switches the camera.
        ApplyFieldTexture(bwApply2AllToggle.isOn);

        BoardManager.ChangeCamera(GetCameraIndexFromButtonIndex(selectedCameraButtonIndex), perspectiveToggle.IsRight(), reverseToggle.IsButtonActive());

        // A newly applied photo also collapses the side menu.
        if (selectedLineType == FieldModel.FieldTexture.PHOTO && selectedPhoto != null)
        {
            UserSettings.CollapsedWindow = true;
            UIMaster.Instance.mainButtons.SetSideMenuState(true);
        }

        // Thumbnails are rebuilt for all boards because black-and-white and the colors were
        // written to every board.
        if(bwApply2AllToggle.isOn)
        {
            BoardManager.GenerateAllThumbnailsAndSelectBoard(BoardManager.m_CurrentBoardView);
        }
    }

    #region Camera Section

    void InitializeCameraSection()
    {
        // Cached once, including inactive children; hierarchy order sets each buttonIndex.
        if (cameraButtons == null)
            cameraButtons = cameraSection.GetComponentsInChildren<FieldCameraButton>(true);

        for (int i = 0; i < cameraButtons.Length; i++)
            cameraButtons[i].buttonIndex = i;

        selectedCameraButtonIndex = -1;
    }

    void SelectCamera(int index)
    {
        if (selectedCameraButtonIndex != -1)
            cameraButtons[selectedCameraButtonIndex].DeactivateButton(false);

        selectedCameraButtonIndex = index;

        cameraButtons[selectedCameraButtonIndex].ActivateButton();
    }

    public void OnCameraButtonClicked(int buttonIndex)
    {
        SelectCamera(buttonIndex);
    }

    #endregion

    #region Teamcolor

    public void Color1Clicked()
    {
        // The picker is anchored at the swatch, and its result arrives in OnColor1Selected.
        PopUpController.Instance.OpenColorPickerPopUp(null, OnColor1Selected, color1, ColorPickerPopUp.ArrowPosition.down_left, color1Button.transform.position);
    }

    public void Color2Clicked()
    {
        PopUpController.Instance.OpenColorPickerPopUp(null, OnColor2Selected, color2, ColorPickerPopUp.ArrowPosition.down_left, color2Button.transform.position);
    }

    public void OnColor1Selected(Color color)
    {
        // Only a color that differs from the current one updates the swatch and reveals
        // apply-to-all.
        if (TeamView.IsColorDifferent(color, color1))
        {
            color1Button.color = color;
            color1 = color;
            bwApply2AllToggle.gameObject.SetActive(true);
        }
    }
    public void OnColor2Selected(Color color)
    {
        if (TeamView.IsColorDifferent(color, color2))
        {
            color2Button.color = color;
            color2 = color;
            bwApply2AllToggle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Restores a black foreground and white background, and shows the swatches only when
    /// black-and-white is active.
    /// </summary>
    void ResetCustomColors(bool active)
    {
        color1 = Color.black;
        color2 = Color.white;
        color1Button.color = color1;
        color2Button.color = color2;
        color1Button.gameObject.SetActive(active);
        color2Button.gameObject.SetActive(active);
    }

    #endregion

    #region Camera Index Conversions

    /// <summary>
    /// Camera 2 has no button of its own; button 2 gives camera 3, and any unknown button gives
    /// camera 0.
    /// </summary>
    int GetCameraIndexFromButtonIndex(int buttonIndex)
    {
        switch (buttonIndex)
        {
            case 0: return 0;
            case 1: return 1;
            case 2: return 3;
        }
        return 0;
    }

    int GetButtonIndexFromCameraIndex(int cameraIndex)
    {
        switch (cameraIndex)
        {
            case 0: return 0;
            case 1: return 1;
            case 2: return 1;
            case 3: return 2;
        }
        return 0;
    }

    #endregion

    // Field Section
    #region Field Section

    void InitializeFieldSection()
    {
        if (lineButtons == null)
        {
            lineButtons = textureSection.GetComponentsInChildren<FieldLineButton>(true);
        }

        // Visibility is set here because GetButtonForTexture ignores inactive buttons.
        EnableAvailableTexturesForSport();

        selectedLineType = FieldModel.FieldTexture.FULL_PITCH;
    }

    void StartFieldSection()
    {
        bwToggle.isOn = BoardManager.m_CurrentBoardView.m_FieldModel.isBlackWhite;
        color1Button.gameObject.SetActive(bwToggle.isOn);
        color2Button.gameObject.SetActive(bwToggle.isOn);

        // color2 is the field background and color1 the foreground.
        color2 = BoardManager.m_CurrentBoardView.m_FieldModel.backgroundColor;
        color2Button.color = color2;
        color1 = BoardManager.m_CurrentBoardView.m_FieldModel.foregroundColor;
        color1Button.color = color1;

        // callMethod false keeps a board already on PHOTO from opening the file dialog when the
        // dialog opens.
        SelectTextureButton(BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture, false);
    }

    void ApplyFieldTexture(bool applyBWToAll = false)
    {
        // The board is marked edited if black-and-white, the texture, or a new photo differs.
        if (BoardManager.m_CurrentBoardView.m_FieldModel.isBlackWhite != bwToggle.isOn ||
            BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture != selectedLineType ||
            selectedPhoto != null)
        {
            GoogleAnalyticsHelper.LogEvent("FieldDialogSetLines:" + selectedLineType);
            BoardManager.SetEdited(true);
        }

        if (selectedLineType == FieldModel.FieldTexture.PHOTO && selectedPhoto != null)
        {
            // The photo is stored as PNG bytes in the model, so the texture is destroyed once
            // encoded.
            BoardManager.m_CurrentBoardView.m_FieldModel.fieldPhotoTextureBytes = selectedPhoto.EncodeToPNG();
            BoardManager.m_CurrentBoardView.m_FieldModel.fieldPhotoBGIsBlack = blackBGOnPhoto;
            if (bgColor != null)
                BoardManager.m_CurrentBoardView.m_FieldModel.photoBGColor = bgColor.Value;
            FieldController.GetFieldWatermarkGameObject().SetActive(false);
            Destroy(selectedPhoto);
        }
        else if (selectedLineType == FieldModel.FieldTexture.PHOTO)
        {
            // Assigning the property its own value runs its setter again with the current setting.
            UserSettings.ShowWatermark = UserSettings.ShowWatermark;
            Resources.UnloadUnusedAssets();
        }
        else
        {
            UserSettings.ShowWatermark = UserSettings.ShowWatermark;
        }

        BoardManager.m_CurrentBoardView.m_FieldModel.backgroundColor = color2;
        BoardManager.m_CurrentBoardView.m_FieldModel.foregroundColor = color1;
        // Apply-to-all writes black-and-white and both colors into every board and every animation
        // board; otherwise only the current board's black-and-white is set, and its colors were
        // already set just above.
        if (applyBWToAll)
        {
            foreach (BoardView bv in BoardManager.m_BoardViewList)
            {
                bv.m_FieldModel.SetBlackAndWhite(bwToggle.isOn);
                bv.m_FieldModel.backgroundColor = color2;
                bv.m_FieldModel.foregroundColor = color1;
            }
            foreach (AnimatedBoardView bv in BoardManager.m_AnimationBoardViewList)
            {
                bv.m_FieldModel.SetBlackAndWhite(bwToggle.isOn);
                bv.m_FieldModel.backgroundColor = color2;
                bv.m_FieldModel.foregroundColor = color1;
            }
        }

        else
        {
            BoardManager.m_CurrentBoardView.m_FieldModel.SetBlackAndWhite(bwToggle.isOn);
        }

        BoardManager.m_CurrentBoardView.m_FieldModel.ChangeFieldTexture(selectedLineType);
        Resources.UnloadUnusedAssets();
    }

    void SelectTextureButton(FieldModel.FieldTexture texture, bool callMethod = true)
    {
        // The old button is found through the old selectedLineType, so it must be deactivated
        // before that field changes.
        FieldLineButton button = GetSelectedLineButton();
        if (button != null)
            button.DeactivateButton(false);

        selectedLineType = texture;

        button = GetSelectedLineButton();
        if (button != null)
            button.ActivateButton();

        if (callMethod)
        {
            // Choosing PHOTO by a click opens the file dialog straight away.
            if (texture == FieldModel.FieldTexture.PHOTO)
                OnPhotoButtonClicked();
        }
    }

    public void OnTextureButtonClicked(FieldModel.FieldTexture texture)
    {
        SelectTextureButton(texture);
    }

    FieldLineButton EnableAvailableTexturesForSport()
    {
        // Hide all buttons that don't belong to current sport, and show those who do

        foreach (FieldLineButton button in lineButtons)
        {
            button.gameObject.SetActive(button.sport == BoardManager.m_CurrentSport || button.texture == FieldModel.FieldTexture.PHOTO);
        }

        return null;
    }

    FieldLineButton GetButtonForTexture(FieldModel.FieldTexture texture)
    {
        foreach (FieldLineButton button in lineButtons)
        {
            // Only active buttons match, so a texture from another sport yields null and no button
            // is highlighted.
            if (button.texture == texture && button.isActiveAndEnabled)
                return button;
        }
        return null;
    }

    FieldLineButton GetSelectedLineButton()
    {
        return GetButtonForTexture(selectedLineType);
    }

    public void OnPhotoButtonClicked()
    {
        // A photo picked earlier but not applied is destroyed before a new pick.
        if (selectedPhoto != null)
            DestroyImmediate(selectedPhoto);

        // Don't resize picked image
        ImagePicker.SetMaxImageSize(new Vector2(-1f, -1f));

        // Needs a FileDialogListener in the scene; the dialog's result is passed to its
        // SetFieldPhotoImage.
        FileManagerSettings.WindowsCallbackDelegate callback = FindObjectOfType<FileDialogListener>().SetFieldPhotoImage;
        // The upload path is converted to backslash separators and filtered to jpg, jpeg and png.
        FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetImagesUploadPath().Replace("/", "\\"),
                "*.jpg|*.jpeg|*.png", FileManagerSettings.IMAGE_FILES_WIN_FILTER,
                false, callback);
    }

    public void GetPhotoFromPath(string path)
    {
        // A null or empty path leaves the current photo selection unchanged.
        if (string.IsNullOrEmpty(path))
            return;

        ImagePicker.PickImageFromPath(path, PickedPhoto);
    }

    public void PickedPhoto(Texture2D pickedTexture)
    {
        if (pickedTexture != null)
        {
            // The crop dialog's result is delivered to SetPhotoTexture.
            DialogController.Instance.OpenImageCropDialog(pickedTexture, ImageCropDialog.Mode.fieldPhoto, SetPhotoTexture);
        }
        else
        {
            blocker.SetActive(false);
        }
    }

    public void SetPhotoTexture(Texture2D pickedTexture, Color? blackBG = null)
    {
        // The blocker is hidden whether or not a texture arrives.
        blocker.SetActive(false);

        if (pickedTexture != null)
        {
            pickedTexture.wrapMode = TextureWrapMode.Clamp;
            selectedPhoto = pickedTexture;
            // A color from the crop dialog sets blackBGOnPhoto and becomes bgColor; with null,
            // blackBGOnPhoto is false and bgColor falls back to black.
            blackBGOnPhoto = (blackBG != null);
            bgColor = (blackBG != null) ? blackBG : Color.black;
        }
    }

    #endregion
}
