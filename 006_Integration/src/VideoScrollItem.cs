/*
 * Represents one row of the video list: it holds a YoutubeVideoData and shows its title and
 * thumbnail. It collects its VideoScrollItemElement children and turns their press and click
 * events into a shared look and into video dialog actions. Thumbnails are fetched either straight
 * from a known thumbnail URL or after the video's metadata is downloaded first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VideoScrollItem : MonoBehaviour {

    public enum ElementTypes
    {
        add_button,
        delete_button,
        thumbnail,
        name
    }

    public YoutubeVideoData videoData;
    public Text nameText;
    public Image thumbnail;

    [HideInInspector]
    public bool isDownloading = false;

    private VideoScrollItemElement[] elements;

    public void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        this.enabled = true;
        // The true argument includes inactive children. Start calls this method again after
        // InstantiateItem has already done so, which rescans the elements. Every element gets a
        // drag threshold of 40.
        elements = transform.GetComponentsInChildren<VideoScrollItemElement>(true);
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].parentItem = this;
            elements[i].pointerDragThreshold = 40f;
            elements[i].SetEnabled(true);
        }
    }

    public void SetScrollParent(GameObject scrollParent)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].parentScrollRect = scrollParent;
        }
    }

    public void SetItemData(YoutubeVideoData youtubeVideoData)
    {
        videoData = youtubeVideoData;
        nameText.text = videoData.title;
        thumbnail.enabled = true;
        if(videoData.thumbTexture != null)
        {
            CreateThumbSpriteFromTexture();
        }
        else if (!string.IsNullOrEmpty(videoData.thumbURL))
        {
            StartCoroutine(DownloadVideoThumbnail());
        }
    }

    void CreateThumbSpriteFromTexture()
    {
        // The sprite rect starts at the texture's bottom-left corner and is capped at 120×90. A
        // 320×180 image shows only its 120×90 corner, and a 100×60 image is used whole.
        var w = Mathf.Min(120, videoData.thumbTexture.width);
        var h = Mathf.Min(90, videoData.thumbTexture.height);
        thumbnail.sprite = Sprite.Create(videoData.thumbTexture, new Rect(0f, 0f, w, h), Vector2.zero);
    }

    public IEnumerator DownloadVideoThumbnail()
    {
        WWW request = new WWW(videoData.thumbURL);
        thumbnail.fillAmount = 0f;
        // Polls once per frame and mirrors the download progress in the thumbnail's fill amount.
        while (request.progress < 1f || !request.isDone)
        {
            thumbnail.fillAmount = request.progress;
            yield return 0;
        }
        thumbnail.fillAmount = 1f;
        videoData.thumbTexture = new Texture2D(120, 90);
        request.LoadImageIntoTexture(videoData.thumbTexture);

        CreateThumbSpriteFromTexture();
    }

    public IEnumerator DownloadVideoThumbnail(string url)
    {
        // isDownloading covers only the metadata step, and DownloadThumbsCoroutine waits on it. It
        // is cleared before the thumbnail image itself is fetched.
        isDownloading = true;
        StartCoroutine(videoData.DownloadVideoDataCoroutine(url, videoData.provider));

        while(videoData.isDownloading)
        {
            yield return 0;
        }
        isDownloading = false;
        Debug.Log(videoData.thumbURL);
        // The thumbnail image is fetched only if thumbURL is non-empty after the metadata
        // download.
        if (!string.IsNullOrEmpty(videoData.thumbURL))
        {
            StartCoroutine(DownloadVideoThumbnail());
        }
    }

    public void OnElementPressed(ElementTypes type)
    {
        // Pressing add or delete highlights only elements of that type. Pressing the thumbnail or
        // name highlights every non-button element together, so the row lights up as one.
        bool isButton = ((type == ElementTypes.add_button) || (type == ElementTypes.delete_button));

        for (int i = 0; i < elements.Length; i++)
        {
            if ((isButton && (elements[i].elementType == type)) || (!isButton && (elements[i].elementType != ElementTypes.add_button) && (elements[i].elementType != ElementTypes.delete_button)))
                elements[i].OnItemPressed();
        }
    }

    public void OnElementClicked(ElementTypes type)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            // Every element, buttons included, takes the active look before the action runs.
            elements[i].OnItemClicked();
        }

        switch(type)
        {
            case ElementTypes.thumbnail:
			case ElementTypes.name:
                DialogController.Instance.videoDialog.PlayVideo(videoData.id, false, videoData.provider);
                break;
            case ElementTypes.add_button:
                DialogController.Instance.videoDialog.SaveVideo(videoData);
                break;
            case ElementTypes.delete_button:
                DialogController.Instance.videoDialog.RemoveVideo(this);
                break;
        }
    }

    public void DeactivateItem()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].OnItemIdle();
        }
    }

}
