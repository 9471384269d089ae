/*
 * Lets the user pan a picture inside a fixed on-screen frame, then bakes the framed part into a
 * texture of a fixed output size for the chosen mode. StartDialog sets the mode's sizes and shows
 * the picture scaled to cover the frame. It also sets up the background toggle and color button,
 * which appear only for field photos. OK runs ApplyAndClose: it shows an activity indicator, crops
 * with ApplyCrop, and then EndDialog hands the result to the callback. Cancel delivers a null
 * texture instead. ApplyCrop takes one path when the picture sits inside the frame with a margin
 * on every side, and another when it is cut off on any side.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageCropDialog : DefaultDialogController {
  /// <summary>
  /// bgColorSelected is only supplied for field photos, and only while the background toggle is on.
  /// </summary>
  public delegate void CropCallback(Texture2D texture, Color? bgColorSelected = null);
  private CropCallback cropCallback;

  private Mode currentMode = Mode.fieldPhoto;
  public enum Mode{
    fieldPhoto,
    teamLogo,
    playerPhoto
  }

  public Image imageContainer;
  public Image imageToCrop;

  /// <summary>
  /// Output texture size, set from the mode by SetReferenceSize.
  /// </summary>
  private int finalImageWidth;
  private int finalImageHeight;


  public Vector2 fieldPhotoSize = new Vector2(630, 420);
  public Vector2 teamLogoSize = new Vector2(630, 420);
  public Vector2 playerPhotoSize = new Vector2(630, 420);
  /// <summary>
  /// On-screen size of the crop frame in UI units. ApplyCrop divides by it to turn screen offsets
  /// into output pixels.
  /// </summary>
  private Vector2 referenceSize = new Vector2(630, 420);
  /// <summary>
  /// Mask color used when no background color applies.
  /// </summary>
  public Color defaultTranspColor = new Color(.72f,.72f,.72f);
  public Color bgColor = Color.black;

  private Texture2D resultTexture;
  private Texture2D originalTexture;

  private bool m_withAlpha = false;

  public Toggle blackBGField;
  public Image bgColorButton;

  public Image imageMask;

  public void StartDialog(Texture2D textureToCrop, Mode mode, CropCallback callback) {
    currentMode = mode;
    cropCallback = callback;
    SetReferenceSize();
    imageContainer.rectTransform.sizeDelta = referenceSize;
    imageToCrop.rectTransform.sizeDelta = referenceSize;
    imageToCrop.sprite = Sprite.Create(textureToCrop, new Rect(0, 0, textureToCrop.width, textureToCrop.height), new Vector2(.5f, .5f));
    // EndDialog destroys this texture, so the caller's texture does not outlive the dialog.
    originalTexture = textureToCrop;

    // The background toggle starts on and the background color starts black, both for field photos
    // only.
    blackBGField.gameObject.SetActive(mode == Mode.fieldPhoto);
    blackBGField.isOn = true;
    blackBGField.onValueChanged.AddListener(BGButtonToggleChanged);

    bgColorButton.gameObject.SetActive(mode == Mode.fieldPhoto);
    bgColorButton.color = Color.black;
    bgColor = Color.black;

    // The mask shows the background color for field photos, white for player photos, and the
    // default grey for team logos.
    imageMask.color = currentMode == Mode.fieldPhoto ? bgColorButton.color : defaultTranspColor;
    if (mode == Mode.playerPhoto) {
        imageMask.color = Color.white;
    }
    ResetImage();
  }

  public void BGButtonToggleChanged(bool active){
    bgColorButton.gameObject.SetActive(active);
    if(active){
      imageMask.color = bgColorButton.color;
    }else{
      imageMask.color = defaultTranspColor;
    }
  }

  private void EndDialog() {
    DestroyImmediate(originalTexture);
    imageToCrop.sprite = null;
    if (cropCallback != null){
      // The callback runs before cleanup. For field photos it gets bgColor only while the toggle
      // is on, otherwise null.
      if(currentMode == Mode.fieldPhoto)
        cropCallback(resultTexture, blackBGField.isOn ? bgColor : (Color?) null);
      else
        cropCallback(resultTexture);
    }

    if(imageToCrop.sprite != null)
      DestroyImmediate(imageToCrop.sprite.texture);
    DestroyImmediate(imageToCrop.sprite);
    DialogController.Instance.CloseImageCropDialog();
  }

  public override void CancelButtonClicked() {
    // A cancel gives the callback a null texture.
    resultTexture = null;
    EndDialog();
  }

  public override void OkButtonClicked() {
    StartCoroutine(ApplyAndClose());
  }

  public void ResetButtonClicked() {
    ResetImage();
  }

  /// <summary>
  /// For example, field photos output 1536×1024, and the other modes use the UIUtils logo and photo
  /// sizes.
  /// </summary>
  private void SetReferenceSize(){

    switch(currentMode){
      case Mode.fieldPhoto:
        referenceSize = fieldPhotoSize;
        finalImageWidth = 1536;
        finalImageHeight = 1024;
      break;

      case Mode.teamLogo:
        referenceSize = teamLogoSize;
        finalImageWidth = UIUtils.DEFAULT_LOGO_WIDTH;
        finalImageHeight = UIUtils.DEFAULT_LOGO_HEIGHT;
      break;

      case Mode.playerPhoto:
        referenceSize = playerPhotoSize;
        finalImageWidth = UIUtils.DEFAULT_LOGO_WIDTH;
        finalImageHeight = UIUtils.DEFAULT_PLAYER_PHOTO_HEIGHT;
      break;
    }
  }

  /// <summary>
  /// Scales the picture to cover the reference frame while keeping its aspect. For example, a
  /// native 1000×500 image (aspect 2) against 630×420 (aspect 1.5) is wider, so it becomes 840×420.
  /// </summary>
  private void ResetImage(){

    imageToCrop.SetNativeSize();
    Vector2 sourceSize = imageToCrop.rectTransform.sizeDelta;
    float sourceAspect = sourceSize.x / sourceSize.y;
    float referenceAspect = referenceSize.x / referenceSize.y;

    if(sourceAspect > referenceAspect){
      sourceSize.y = referenceSize.y;
      sourceSize.x = sourceSize.y * sourceAspect;
    }else{
      sourceSize.x = referenceSize.x;
      sourceSize.y = sourceSize.x / sourceAspect;
    }

    imageToCrop.rectTransform.sizeDelta = sourceSize;

    imageToCrop.rectTransform.localPosition = Vector2.zero; //always start from center
  }

  private System.Collections.IEnumerator ApplyAndClose() {
    BoardManager.ShowActivity(true);
    // Waits a frame so the activity indicator can be drawn before the blocking crop runs.
    yield return 0;
    ApplyCrop();
    BoardManager.ShowActivity(false);
    yield return 0;
    EndDialog();

    // Releases assets left unreferenced by the textures destroyed during the crop.
    Resources.UnloadUnusedAssets();
  }

  public void BGButtonClicked(){
    PopUpController.Instance.OpenColorPickerPopUp(null, OnBGColorSelected, bgColor, ColorPickerPopUp.ArrowPosition.up_center, bgColorButton.transform.position);
  }

  public void OnBGColorSelected(Color color){
    bgColorButton.color = color;
    imageMask.color = bgColorButton.color;
    bgColor = color;
  }

  private void ApplyCrop(){
    Vector2 sourceSize = imageToCrop.rectTransform.sizeDelta;
    Vector2 position = imageToCrop.rectTransform.anchoredPosition;
    Texture2D textureSource = imageToCrop.sprite.texture;
    int textureWidth = textureSource.width;
    int textureHeight = textureSource.height;

    // Each "missing" value is the gap in UI units between a frame edge and the picture edge. A
    // positive value is an empty margin; a negative value means the picture reaches past that
    // edge. For example, frame width 630, picture 840 and position 0 give -105 on each side.
    Vector2 differenceSize = referenceSize - sourceSize;
    float leftMissing = (differenceSize.x / 2) + position.x;
    float rightMissing = differenceSize.x - leftMissing;
    float bottomMissing = (differenceSize.y / 2) + position.y;
    float topMissing = differenceSize.y - bottomMissing;

    // A margin on every side means the whole picture fits inside the frame, so it is resized and
    // pasted into a cleared canvas.
    if(differenceSize.x > 0 && differenceSize.y > 0 && leftMissing > 0 && bottomMissing > 0 && rightMissing > 0 && topMissing > 0){
      // Fraction of the frame the picture covers on each axis.
      Vector2 scale = new Vector2(sourceSize.x / referenceSize.x, sourceSize.y / referenceSize.y);
      int resizeWidth = finalImageWidth;
      int resizeHeight = finalImageHeight;
      if(currentMode == Mode.fieldPhoto){
        // Field photos use a 968-row content band, offset 56 rows from the bottom so it fills the
        // top of the 1024-row output.
        resizeWidth = (int)(1536 * scale.x);
        resizeHeight = (int)(968 * scale.y);
      }else{
        resizeWidth = (int)(finalImageWidth * scale.x);
        resizeHeight = (int)(finalImageHeight * scale.y);
      }

      Texture2D resizedTexture = ImagePicker.ResizeTexture(textureSource, resizeWidth, resizeHeight);
      DestroyImmediate(textureSource);

      // Converts the left margin into output pixels. For example, 63 UI units × 1536 / 630 gives
      // 153.
      int finalOffsetX = (int)(leftMissing * finalImageWidth / referenceSize.x);

      int finalOffsetY = (int)(bottomMissing * (currentMode == Mode.fieldPhoto ? 968 : finalImageHeight) / referenceSize.y);

      if(currentMode == Mode.fieldPhoto){
        finalOffsetY = 56 + finalOffsetY;
      }

      Texture2D newTexture = new Texture2D(finalImageWidth, finalImageHeight, TextureFormat.ARGB32, false);
      newTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
      newTexture.filterMode = QualityDefines.defaultHiResFilterMode;
      newTexture.wrapMode = TextureWrapMode.Clamp;

      // Clears the canvas to transparent white, or to opaque white for player photos.
      Color[] resetColors = new Color[finalImageWidth * finalImageHeight];
      for(int i = 0; i < resetColors.Length; i++)
      {
        resetColors[i] = Color.white;
        if (currentMode != Mode.playerPhoto)
          resetColors[i].a = 0;
      }

      newTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
      newTexture.filterMode = QualityDefines.defaultHiResFilterMode;
      newTexture.SetPixels(resetColors);
      newTexture.Apply();

      Color[] colors = resizedTexture.GetPixels();
      // Pastes the resized picture at the margin offset, leaving the cleared pixels around it.
      newTexture.SetPixels(finalOffsetX, finalOffsetY, resizeWidth, resizeHeight, colors);
      newTexture.Apply();

      resultTexture = newTexture;
      DestroyImmediate(resizedTexture);
    }else{
      int targetOffsetX;
      int targetOffsetY;
      int sizeWithOffsetX;
      int sizeWithOffsetY;
      int pasteX;
      int pasteY;
      bool haveDiffTop;
      bool haveDiffBottom;
      Vector2 visibleSize = sourceSize; //start using the source size

      // On each axis, this path trims the hidden parts from the source texture in texture pixels,
      // while visibleSize tracks what remains in UI units. For example, with a texture 2000 wide
      // shown 840 wide and -105 on both sides, it keeps 1500 pixels from x 250, visible width 630,
      // pasted at 0.
      if(leftMissing < 0 && rightMissing < 0){
        sizeWithOffsetX = (int)((sourceSize.x + leftMissing + rightMissing) * textureWidth / sourceSize.x);
        targetOffsetX = (int)(-leftMissing * textureWidth / sourceSize.x);
        visibleSize.x += leftMissing + rightMissing;
        pasteX = 0;
      }else if(leftMissing < 0){
        sizeWithOffsetX = (int)((sourceSize.x + leftMissing) * textureWidth / sourceSize.x);
        targetOffsetX = (int)(-leftMissing * textureWidth / sourceSize.x);
        visibleSize.x += leftMissing;
        pasteX = 0;
      }else if(rightMissing < 0){
        //in this case, we try to fit a smaller part of the image (if necessary)
        targetOffsetX = 0;
        sizeWithOffsetX = (int)((sourceSize.x + rightMissing) * textureWidth / sourceSize.x);
        pasteX = (int)(leftMissing * finalImageWidth / referenceSize.x);
        visibleSize.x += rightMissing;
      }else{
        targetOffsetX = 0;
        sizeWithOffsetX = textureWidth;
        pasteX = (int)(leftMissing * finalImageWidth / referenceSize.x);
      }

      // The vertical axis mirrors the horizontal one. The two flags record which edges were cut,
      // for the field photo offset below.
      if(bottomMissing < 0 && topMissing < 0){
        sizeWithOffsetY = (int)((sourceSize.y + bottomMissing + topMissing) * textureHeight / sourceSize.y);
        targetOffsetY = (int)(-bottomMissing * textureHeight / sourceSize.y);
        visibleSize.y += bottomMissing + topMissing;
        pasteY = 0;
        haveDiffBottom = true;
        haveDiffTop = true;
      }else if(bottomMissing < 0){
        sizeWithOffsetY = (int)((sourceSize.y + bottomMissing) * textureHeight / sourceSize.y);
        targetOffsetY = (int)(-bottomMissing * textureHeight / sourceSize.y);
        visibleSize.y += bottomMissing;
        pasteY = 0;
        haveDiffBottom = true;
        haveDiffTop = false;
      }else if(topMissing < 0){
        //in this case, we try to fit a smaller part of the image (if necessary)
        targetOffsetY = 0;
        sizeWithOffsetY = (int)((sourceSize.y + topMissing) * textureHeight / sourceSize.y);
        pasteY = (int)(bottomMissing * (currentMode == Mode.fieldPhoto ? 968 : finalImageHeight) / referenceSize.y);
        haveDiffBottom = false;
        haveDiffTop = true;
        visibleSize.y += topMissing;
      }else{
        targetOffsetY = 0;
        sizeWithOffsetY = textureHeight;
        pasteY = (int)(bottomMissing * (currentMode == Mode.fieldPhoto ? 968 : finalImageHeight) / referenceSize.y);
        haveDiffBottom = false;
        haveDiffTop = false;
      }

      Texture2D newTexture = new Texture2D(sizeWithOffsetX, sizeWithOffsetY, TextureFormat.ARGB32, false);
      newTexture.wrapMode = TextureWrapMode.Clamp;

      // Copies only the visible rectangle of the source texture.
      Color[] colors = textureSource.GetPixels(targetOffsetX, targetOffsetY, sizeWithOffsetX, sizeWithOffsetY);
      newTexture.SetPixels(colors, 0);
      newTexture.Apply();
      // The sprite's texture is destroyed here, once its pixels have been copied.
      DestroyImmediate(textureSource);

      // Fraction of the frame filled by the visible part on each axis.
      Vector2 finalScale = new Vector2(visibleSize.x / referenceSize.x, visibleSize.y / referenceSize.y);

      int resizeWidth;
      int resizeHeight;
      if(currentMode == Mode.fieldPhoto) {
        // Field photos move the paste up by 28 rows when only the top is cut, otherwise by 56.
        if (haveDiffTop && !haveDiffBottom){
          pasteY += 28;
        }else {
          pasteY += 56;
        }
        // For example, a visible 630×420 on a 630×420 frame gives 1536×968.
        resizeWidth = (int)(1536 * finalScale.x);
        resizeHeight = (int)(968 * finalScale.y);
      } else {
        resizeWidth = (int)(finalImageWidth * finalScale.x);
        resizeHeight = (int)(finalImageHeight * finalScale.y);
      }

      Texture2D resizedTexture = ImagePicker.ResizeTexture(newTexture, resizeWidth, resizeHeight);
      DestroyImmediate(newTexture);

      Texture2D finalTexture;
      // Player photos get an RGB24 texture without alpha; the other modes keep alpha.
      if (currentMode == Mode.playerPhoto)
        finalTexture = new Texture2D(finalImageWidth, finalImageHeight, TextureFormat.RGB24, false);
      else
        finalTexture = new Texture2D(finalImageWidth, finalImageHeight, TextureFormat.ARGB32,false);

      finalTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
      finalTexture.filterMode = QualityDefines.defaultHiResFilterMode;
      finalTexture.wrapMode = TextureWrapMode.Clamp;

      Color[] resetColors = new Color[finalImageWidth * finalImageHeight];
      for(int i = 0; i < resetColors.Length; i++)
      {
        resetColors[i] = Color.white;
        if(currentMode != Mode.playerPhoto)
          resetColors[i].a = 0;
      }
      finalTexture.SetPixels(resetColors);
      finalTexture.Apply();

      Color[] colorsToApply = resizedTexture.GetPixels();
      // Player photos blend any translucent pixel over white and make it opaque. For example, red
      // at alpha 0.5 becomes (1, 0.5, 0.5).
      if (currentMode == Mode.playerPhoto)
      {
        Color fillBgColor = Color.white;
        for (int i = 0; i < colorsToApply.Length; i++)
        {
          if (colorsToApply[i].a != 1.0f)
          {
            colorsToApply[i].r = colorsToApply[i].a * colorsToApply[i].r + (1.0f - colorsToApply[i].a) * fillBgColor.r;
            colorsToApply[i].g = colorsToApply[i].a * colorsToApply[i].g + (1.0f - colorsToApply[i].a) * fillBgColor.g;
            colorsToApply[i].b = colorsToApply[i].a * colorsToApply[i].b + (1.0f - colorsToApply[i].a) * fillBgColor.b;
            colorsToApply[i].a = 1.0f;
          }
        }
      }

      finalTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
      finalTexture.filterMode = QualityDefines.defaultHiResFilterMode;
      // Pastes the resized part at pasteX and pasteY over the cleared canvas.
      finalTexture.SetPixels(pasteX, pasteY, resizeWidth, resizeHeight, colorsToApply);
      finalTexture.Apply();

      resultTexture = finalTexture;
      DestroyImmediate(resizedTexture);
    }
  }
}
