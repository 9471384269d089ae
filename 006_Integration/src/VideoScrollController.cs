/*
 * Runs the video search panel. It reads the search field and asks YoutubeSearch for results,
 * either by free-text search or, in unlisted mode, by an id parsed from a pasted URL. The returned
 * YoutubeVideoData array becomes VideoScrollItem children of the scroll content. Each request
 * subscribes a one-shot completion handler and shows the activity indicator and dialog blocker,
 * which the handler hides again. videoDatas keeps the latest results for paging, while videoItems
 * tracks the rows on screen, which AddVideo, RemoveVideo and the saved-list build also change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class VideoScrollController : MonoBehaviour {
    
    public ScrollRect videoScroll;
    public InputField searchInputField;
    public YoutubeSearch youtubeSearch;
    public GameObject moreVideosButton;
    public CustomToggle unlistedToggle;
    public ImageToggle providerToggle;

    [Header("Search Button")]
    public DualButton searchButton;

    /// <summary>
    /// Captured in Start from the search button so that OnUnlistedToggled can switch back to them.
    /// They stay null when unlistedToggle is unassigned.
    /// </summary>
    private Sprite regularSearchNormal;
    private Sprite regularSearchPressed;
    public Sprite unlistedSearchNormal;
    public Sprite unlistedSearchPressed;

	private Text searchPlaceholder;

    public VideoScrollItem itemPrefab;
    public VideoScrollItem[] videoItems;
    YoutubeVideoData[] videoDatas;

    void Start()
    {
        if(unlistedToggle != null)
        {
            unlistedToggle.SetClickCallback(OnUnlistedToggled);

            regularSearchNormal = searchButton.buttonImage.sprite;
            regularSearchPressed = searchButton.buttonPressed;
        }

        if(providerToggle != null)
        {
			// Set before subscribing, so even if SetState raises OnStateChanged, the handler does
			// not run for this initial value.
			providerToggle.SetState(false);
			providerToggle.gameObject.SetActive(true);
			providerToggle.OnStateChanged += ProviderToggle_OnStateChanged;
        }
    }
	private void ProviderToggle_OnStateChanged(bool obj)
	{
		youtubeSearch.SetSearchProvider(providerToggle.IsRight() ? YoutubeSearch.VIDEO_PROVIDER.VIMEO : YoutubeSearch.VIDEO_PROVIDER.YOUTUBE);        

		// Fetched lazily because either toggle handler may run first.
		if (searchPlaceholder == null)
			searchPlaceholder = searchInputField.placeholder.GetComponent<Text>();
		
        // Only the provider word is swapped, so the rest of the placeholder is kept. If neither
        // word appears, the text is unchanged.
        if(providerToggle.IsRight())
			searchPlaceholder.text = searchPlaceholder.text.Replace("Youtube", "Vimeo");
		else
			searchPlaceholder.text = searchPlaceholder.text.Replace("Vimeo", "Youtube");
               
	}

    public void OnUnlistedToggled(bool isUnlisted)
    {
        // The base sprite is replaced rather than overridden. The pressed sprite is what
        // DualButton.ChangeButtonState applies as the override on press.
        searchButton.buttonImage.sprite = isUnlisted ? unlistedSearchNormal : regularSearchNormal;
        searchButton.buttonPressed = isUnlisted ? unlistedSearchPressed : regularSearchPressed;

		if (searchPlaceholder == null)
			searchPlaceholder = searchInputField.placeholder.GetComponent<Text>();

		// The label is rebuilt from scratch here, and the provider word is then re-applied so it
		// matches the provider toggle.
		searchPlaceholder.text = isUnlisted ? 
            DravatiaText.YOUTUBE_LINK_LABEL.DravatiaAppend("...") : 
            DravatiaText.YOUTUBE_SEARCH_LABEL.DravatiaAppend("...");

		if (providerToggle.IsRight())
			searchPlaceholder.text = searchPlaceholder.text.Replace("Youtube", "Vimeo");
		else
			searchPlaceholder.text = searchPlaceholder.text.Replace("Vimeo", "Youtube");

        // Unlisted lookups take their provider from the URL, so the provider toggle is hidden
        // while unlisted mode is on.
        providerToggle.gameObject.SetActive(!isUnlisted);
    }
       
    
    public void SearchButtonClicked()
    {
        Search();
    }

    public void Search()
    {
        string searchTerm = searchInputField.text.Trim();

        // Input that is empty or only whitespace is rejected after trimming, and the current list
        // is left untouched.
        if (string.IsNullOrEmpty(searchTerm))
        {
            return;
        }
        // The list is cleared before the request, so the old rows are gone even while results are
        // pending.
        ClearVideoList();
        ClearVideoDatas();
        // OnSearchComplete unsubscribes itself, so each search receives one callback.
        youtubeSearch.onSearchCompleted += OnSearchComplete;

        if (unlistedToggle.isActive)
        {
            YoutubeSearch.VIDEO_PROVIDER videoProvider;
            var id = GetIDFromUrl(searchTerm, out videoProvider);
            youtubeSearch.SearchUnlistedVideo(id, videoProvider);
        }
        else
        {
            youtubeSearch.SearchVideo(searchTerm);
        }
        BoardManager.ShowActivity(true, false);
        DialogController.Instance.videoDialog.SetBlockerActive(true);
    }

    void OnSearchComplete(YoutubeVideoData[] videos)
    {
        youtubeSearch.onSearchCompleted -= OnSearchComplete;
        videoDatas = videos;
        if (unlistedToggle.isActive && videos.Length > 0)
        {
            YoutubeSearch.VIDEO_PROVIDER provider;
            // The id is parsed again from the trimmed field text, and it overwrites the id on the
            // first result.
            videos[0].id = GetIDFromUrl(searchInputField.text.Trim(), out provider);
            
            // For a generic link, GetIDFromUrl returns the whole URL as the id, so that URL also
            // becomes the playable URL.
            if (provider == YoutubeSearch.VIDEO_PROVIDER.LINK)
                videos[0].videoURL = videos[0].id;
        }
        BuildVideoList();
		BoardManager.ShowActivity(false, false);
		DialogController.Instance.videoDialog.SetBlockerActive(false);
        if (moreVideosButton != null)
        {
            // In unlisted mode the button stays hidden. Otherwise it shows when the page had
            // results and is moved after the newly built rows.
            if (unlistedToggle.isActive)
            {
                moreVideosButton.SetActive(false);
            }
            else
            {
                if (videoDatas.Length > 0)
                    moreVideosButton.SetActive(true);
                else
                    moreVideosButton.SetActive(false);

                moreVideosButton.transform.SetAsLastSibling();
            }
        }

    }

    string GetIDFromUrl(string url, out YoutubeSearch.VIDEO_PROVIDER provider)
    {
        // Text that does not start with http is returned unchanged and treated as a YouTube id.
        provider = YoutubeSearch.VIDEO_PROVIDER.YOUTUBE;

        if (url.StartsWith("http"))
        {
            if (url.Contains("youtube"))
            {
                // Takes up to 11 characters after the "v" parameter, or after the last '/' when the
                // URL has no such parameter.
                int sub = url.IndexOf("?v=");
                if (sub < 0) sub = url.IndexOf("&v=");
                sub = sub < 0 ? url.LastIndexOf('/') + 1 : sub + 3;
                // For example, a 43-character URL with "?v=" at index 29 starts at 32 and takes
                // min(11, 43 - 32) = 11 characters, so any trailing parameters are dropped.
                var id = url.Substring(sub, Mathf.Min(11, url.Length - sub));
                provider = YoutubeSearch.VIDEO_PROVIDER.YOUTUBE;
                return id;
            }
            
            else if (url.Contains("vimeo"))
            {
                // Everything after the last slash becomes the Vimeo id, so a URL ending in '/'
                // yields an empty id.
                int sub = url.LastIndexOf('/') + 1;
                var id = url.Substring(sub);
                provider = YoutubeSearch.VIDEO_PROVIDER.VIMEO;

                return id;
            }


            // Any other http address passes through whole as a direct link.
            provider = YoutubeSearch.VIDEO_PROVIDER.LINK;
            return url;
        }
        
        return url;
    }


    public void SearchNextPage()
    {
        
        // Results arrive in OnNextPageSearchComplete, which builds on the videoDatas left by the
        // previous search.
        youtubeSearch.onSearchCompleted += OnNextPageSearchComplete;
        youtubeSearch.GetNextSearchPage();
        BoardManager.ShowActivity(true, false);
		DialogController.Instance.videoDialog.SetBlockerActive(true);
    }

    void OnNextPageSearchComplete(YoutubeVideoData[] videos)
    {
        youtubeSearch.onSearchCompleted -= OnNextPageSearchComplete;
        // The previous results are copied over the first entries of the incoming array, which must
        // therefore be at least as long. Only entries from lastIndex onward get new rows: with 20
        // old results and an incoming array of 40, rows are added for indices 20 to 39.
        int lastIndex = videoDatas.Length;
        videoDatas.CopyTo(videos, 0);
        videoDatas = videos;

        AppendVideoList(lastIndex);

		BoardManager.ShowActivity(false, false);
		DialogController.Instance.videoDialog.SetBlockerActive(false);
		if (moreVideosButton != null)
        {
            if (videoDatas.Length > 0)
                moreVideosButton.SetActive(true);
            else
                moreVideosButton.SetActive(false);
            moreVideosButton.transform.SetAsLastSibling();
            moreVideosButton.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void AppendVideoList(int startIndex)
    {
        // Existing rows are kept and only indices from startIndex onward are instantiated, so
        // earlier entries are not duplicated.
        var videoList = videoItems.ToList();
        for (int i = startIndex; i < videoDatas.Length; i++)
        {
            var videoItem = InstantiateItem();
            videoItem.SetItemData(videoDatas[i]);
            videoList.Add(videoItem);
        }
        videoItems = videoList.ToArray();
    }

    void BuildVideoList()
    {
        List<VideoScrollItem> outList = new List<VideoScrollItem>();
        for (int i = 0; i < videoDatas.Length; i++)
        {
            var videoItem = InstantiateItem();
            videoItem.SetItemData(videoDatas[i]);
            outList.Add(videoItem);
        }
        videoItems = outList.ToArray();
    }

    public void BuildVideoList(YoutubeVideoList youtubeList)
    {
        // Builds the rows from a saved list instead of search results, and leaves videoDatas as it
        // was.
        var videoIDList = youtubeList.GetListInArray();
        List<VideoScrollItem> outList = new List<VideoScrollItem>();

        for (int i = 0; i < videoIDList.Length; i++)
        {
            var videoItem = InstantiateItem();
            YoutubeVideoData videoData;

			// An entry without an id is a direct-link video and keeps its URL. Otherwise it is
			// rebuilt from its id with no URL. The stored provider number is cast back to the
			// enum.
			if (string.IsNullOrEmpty(videoIDList[i].id))
				videoData = new YoutubeVideoData(videoIDList[i].videoName, videoIDList[i].videoUrl, (YoutubeSearch.VIDEO_PROVIDER)videoIDList[i].videoProvider);
			else
				videoData = new YoutubeVideoData(videoIDList[i].videoName, null, videoIDList[i].id, (YoutubeSearch.VIDEO_PROVIDER)videoIDList[i].videoProvider);
            
            videoItem.SetItemData(videoData);
            outList.Add(videoItem);
        }
        videoItems = outList.ToArray();
    }


    public void AddVideo(YoutubeVideoData videoData)
    {
        if (videoItems != null)
        {
            // Duplicates are detected with YoutubeVideoData.Equals, so adding a video that is
            // already listed does nothing.
            var itemAlreadyThere = System.Array.Find<VideoScrollItem>(videoItems, v => v.videoData.Equals(videoData));
            if (itemAlreadyThere != null)
                return;
        }

        var newItem = InstantiateItem();
        newItem.SetItemData(videoData);
        // videoItems is null after ClearVideoList, so a new list starts in that case.
        var videoList = videoItems == null ? new List<VideoScrollItem>() : videoItems.ToList();
        videoList.Add(newItem);
        videoItems = videoList.ToArray();
    }

    public void RemoveVideo(VideoScrollItem videoItem)
    {
        var videoList = videoItems.ToList();
        videoList.Remove(videoItem);
        // Only videoItems is updated here, and videoDatas still holds the entry.
        Destroy(videoItem.gameObject);
        videoItems = videoList.ToArray();
    }

    public void ClearVideoList()
    {
        if (moreVideosButton != null)
        {
            // The more-videos button lives inside the content, so it is moved out first to escape
            // the destroy loop below. Afterwards it is put back as a child at unit scale.
            moreVideosButton.transform.SetParent(transform, true);
        }

        // Destroy takes effect at the end of the frame, so the destroyed children are gone from
        // the content by the next frame.
        for (int i = videoScroll.content.childCount - 1; i >= 0; i--)
        {
            Destroy(videoScroll.content.GetChild(i).gameObject);
        }
        videoItems = null;

        if (moreVideosButton != null)
        {
            moreVideosButton.transform.SetParent(videoScroll.content, false);
            moreVideosButton.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    void ClearVideoDatas()
    {
        videoDatas = null;
    }


    public void DownloadVideoThumbs()
    {
        StartCoroutine(DownloadThumbsCoroutine());
    }

    System.Collections.IEnumerator DownloadThumbsCoroutine()
    {
        // Rows are handled one at a time, and each waits until the previous row's isDownloading
        // clears. Rows that already have a texture or carry a direct videoURL are skipped.
        for(int i = 0; i < videoItems.Length; i++)
        {
            if (videoItems[i].videoData.thumbTexture != null || !string.IsNullOrEmpty(videoItems[i].videoData.videoURL)) continue;
            var url = youtubeSearch.GetVideoDataUrl(videoItems[i].videoData.id, videoItems[i].videoData.provider);
            StartCoroutine(videoItems[i].DownloadVideoThumbnail(url));
            while(videoItems[i].isDownloading)
            {
                yield return 0;
            }
        }
    }

    VideoScrollItem InstantiateItem()
    {
        var newItem = Instantiate(itemPrefab);
        newItem.Initialize();
        newItem.SetScrollParent(videoScroll.gameObject);
        // Initialize must run before SetScrollParent, which walks the element array that
        // Initialize fills. Passing false for worldPositionStays keeps the prefab's local layout
        // under the content.
        newItem.transform.SetParent(videoScroll.content,false);

        return newItem;
    }

    public YoutubeVideoList GetVideoList()
    {
        var videoList = new YoutubeVideoList();
        for (int i = 0; i < videoItems.Length; i++)
        {
            videoList.AddVideo(videoItems[i].videoData);
        }

        return videoList;
    }
}
