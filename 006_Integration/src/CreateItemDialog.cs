/*
 * Lets the user pick an image, shrinks it to at most 1024 by 768, and turns it into a custom
 * training item placed on the current board. The image arrives through ImageSelected and
 * TexturePicked, which copy it into itemTexture and show it in the preview. MakeItem then creates
 * the item, drops it at a point chosen by the camera index and opens the item toolbar for it. It
 * runs from OK, or right away from TexturePicked when the dialog is closed. EndDialog clears
 * itemTexture, so an image is used for one item only.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;

public class CreateItemDialog : DefaultDialogController
{
    /// <summary>
    /// Size limit for picked images; index 0 (x) is the maximum width and index 1 (y) the maximum
    /// height.
    /// </summary>
    static Vector2 MAX_ITEM_IMAGE_SIZE = new Vector2(1024, 768);
    public InputField nameInputField;

    public Image itemImage;
    Texture2D itemTexture;
    Sprite defaultSprite;

    const int DEFAULT_SIZE = 10;

    public void StartDialog()
    {
        nameInputField.text = "";
        // The preview's first sprite is kept on first use so each new session resets the preview
        // to it instead of showing the last picked image.
        if (defaultSprite == null)
        {
            defaultSprite = itemImage.sprite;
        }
        itemImage.sprite = defaultSprite;
    }

    void EndDialog()
    {
        itemTexture = null;
        DialogController.Instance.CloseCreateItemDialog();
    }

    public override void OkButtonClicked()
    {
        MakeItem();
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
        EndDialog();
    }

    public void AddImageButtonClicked()
    {
        // The limit is set on ImagePicker before the file dialog opens. The project path has
        // forward slashes turned into backslashes, and the chosen file goes to the
        // SetCustomItemImage handler of a FileDialogListener in the scene.
        ImagePicker.SetMaxImageSize(MAX_ITEM_IMAGE_SIZE);

        FileManagerSettings.WindowsCallbackDelegate fileDelegate
        = new FileManagerSettings.WindowsCallbackDelegate(FindObjectOfType<FileDialogListener>().SetCustomItemImage);
        FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"),
            "*.jpg|*.jpeg|*.png", FileManagerSettings.IMAGE_FILES_WIN_FILTER, false, fileDelegate);

    }

    public void ImageSelected(string imagePath)
    {
        // A null or empty path, such as a dismissed file dialog, is ignored.
        if (string.IsNullOrEmpty(imagePath))
        {
            return;
        }
        ImagePicker.PickImageFromPath(imagePath, TexturePicked);
    }

    public void TexturePicked(Texture2D pickedTexture)
    {
        if (pickedTexture == null)
        {
            return;
        }
        pickedTexture.Apply();
        // Scales the longer side to its limit and keeps the aspect ratio with integer math.
        // 2048x1024 becomes 1024x512; 1000x1500 goes to the else branch and becomes 512x768, which
        // is also used when width equals height.
        if (pickedTexture.width > MAX_ITEM_IMAGE_SIZE[0] ||
            pickedTexture.height > MAX_ITEM_IMAGE_SIZE[1])
        {
            int resizeWidth;
            int resizeHeight;
            if (pickedTexture.width > pickedTexture.height)
            {
                resizeWidth = (int)MAX_ITEM_IMAGE_SIZE[0];
                resizeHeight = pickedTexture.height * resizeWidth / pickedTexture.width;
            }
            else
            {
                resizeHeight = (int)MAX_ITEM_IMAGE_SIZE[1];
                resizeWidth = pickedTexture.width * resizeHeight / pickedTexture.height;
            }
            Texture2D newTexture = ImagePicker.ResizeTexture(pickedTexture, resizeWidth, resizeHeight);
            Destroy(pickedTexture);
            pickedTexture = newTexture;
        }

        // Copies the pixels into a new texture that carries the item filter and anisotropic
        // settings. Apply(true) also rebuilds mipmaps, and the picked texture is destroyed once
        // copied.
        itemTexture = new Texture2D(pickedTexture.width, pickedTexture.height);
        itemTexture.filterMode = QualityDefines.defaultitemFilterMode;
        itemTexture.anisoLevel = QualityDefines.defaultItemAnisoLevel;
        itemTexture.SetPixels(pickedTexture.GetPixels());
        itemTexture.Apply(true);
        Destroy(pickedTexture);
        pickedTexture = null;
        itemImage.sprite = Sprite.Create(itemTexture, new Rect(0, 0, itemTexture.width, itemTexture.height), new Vector2(0.5f, 0.5f));
        // The item is placed as soon as an image is picked (the item popup and paste come here
        // with the dialog closed). With the dialog open, OK places it.
        if (!gameObject.activeInHierarchy)
        {
            MakeItem();
        }
    }

    void MakeItem()
    {
        // Nothing is created until an image has been picked.
        if (itemTexture != null)
        {
            ObjectModel objModel = new ObjectModel(OBJECT_TYPE.CUSTOM_ITEM);
            ItemView.CustomProperties customProperties = new ItemView.CustomProperties();
            customProperties.SetTexture(itemTexture);
            customProperties.itemName = nameInputField.text;
            ObjectView objView = BoardManager.m_CurrentBoardView.m_TrainningItems.AddNewItem(objModel, customProperties);
            ((ItemView)objView).size = DEFAULT_SIZE;
            GameObjectManager.UpdateObjectScale(objView.m_AssociatedGameObject, true);
            BoardManager.m_DraggingObject = objView.m_AssociatedGameObject;
            BoardManager.m_DraggingObjectView = objView;

            float dropX = 0;
            float dropY = 0;
            // Camera index 1 drops the item at (-5, 1.5) and index 3 at (5, 1.5), each with
            // rotation 1. Any other index drops it at (0, 0) without setting rotation.
            if (BoardManager.m_CurrentBoardView.m_Camera.cameraIndex == 1)
            {
                dropX = -5;
                dropY = 1.5f;
                ((ItemView)objView).rotation = 1;
            }
            else if (BoardManager.m_CurrentBoardView.m_Camera.cameraIndex == 3)
            {
                dropX = 5;
                dropY = 1.5f;
                ((ItemView)objView).rotation = 1;
            }
            // The new object is stored in BoardManager's dragging fields first, and only then is
            // DropPlayer called with the chosen point.
            BoardManager.DropPlayer(dropX, dropY, true);

            SelectableObjectBehaviour soBeh = objView.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour>();
            if (soBeh != null)
            {
                ToolbarController.Instance.OpenItemToolbar(new SelectableObjectBehaviour[1] { soBeh }, true);
            }
        }
    }
}
