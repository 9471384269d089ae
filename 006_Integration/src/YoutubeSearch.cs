/*
 * Queries the YouTube Data API or the Vimeo API for videos and hands the results to listeners of
 * onSearchCompleted. SearchVideo and SearchUnlistedVideo clear videoList, build a request URL and
 * start SearchVideoCoroutine. GetNextSearchPage reuses the stored search string, page token or
 * page number to fetch the following page into the same list. The coroutine downloads the
 * response, parses it according to the provider and appends one YoutubeVideoData per result. The
 * provider is read when the URL is built and the coroutine started, so SetSearchProvider must be
 * called before SearchVideo to choose which service is queried.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class YoutubeSearch: MonoBehaviour
{
    /// <summary>
    /// Vimeo page number. A fresh search resets it to 1, a next-page request increments it, and it
    /// is then overwritten by the page the response reports.
    /// </summary>
    private int currentPage = 1;

    /// <summary>
    /// Results accumulate across pages and only SearchVideo and SearchUnlistedVideo clear them, so
    /// each completion event also carries the earlier pages.
    /// </summary>
    [SerializeField] private List<YoutubeVideoData> videoList = new List<YoutubeVideoData>();

    private VIDEO_PROVIDER currentSearchProvider = VIDEO_PROVIDER.YOUTUBE;
    //Creat API key from https://console.cloud.google.com
    //In your application use this URL to get restricted and limited information.
    private const string API_KEY = "YOUR_YOUTUBE_API_KEY";
    //Creat API key from https://developer.vimeo.com/api/start
    private const string VIMEO_API_KEY = "YOUR_VIMEO_ACCESS_TOKEN";

    //Maximum number of videos returned
    private const int VIDEO_COUNT = 10;

    //Youtube Search Base Url
    private const string SEARCH_BASE_URL = "https://www.googleapis.com/youtube/v3/search?";
    //Youtube Video Base Url
    private const string VIDEO_BASE_URL = "https://www.googleapis.com/youtube/v3/videos?";

    //Vimeo Search Base Url
    private const string VIMEO_SEARCH_BASE_URL = "https://api.vimeo.com/videos?query=";
    //Vimeo Video Base Url
    private const string VIMEO_VIDEO_BASE_URL = "https://api.vimeo.com/videos/";

    public enum VIDEO_PROVIDER
    {
        YOUTUBE,
        VIMEO,
        LINK
    }
    //Event variable for returning video list when request complete
    public event Action<YoutubeVideoData[]> onSearchCompleted;

    [HideInInspector] public string currentSearch;
    /// <summary>
    /// YouTube token from the last response, sent as pageToken when the next page is requested.
    /// </summary>
    [HideInInspector] public string currentNextPageToken;
    public bool isDownloading = false;

    /// <summary>
    /// Create url with given search string.
    /// </summary>
    /// <param name="searchStr">Search string for search.</param>
    private string BuildRequestURL(string searchStr, bool nextPage = false)
    {
        //Replace whitespaces with %20
        searchStr = searchStr.Replace(" ", "%20");
        //Build url with API key and some other parameters
        string url = "";

        // Any provider other than VIMEO, LINK included, falls to the YouTube search URL. For
        // example, searching "cat videos" gives
        // search?q=cat%20videos&key=<key>&part=snippet,id&type=video&maxResults=10.
        switch (currentSearchProvider)
        {
            case VIDEO_PROVIDER.YOUTUBE:
            default:
                url = SEARCH_BASE_URL + "q=" + searchStr;
                url += "&key=" + API_KEY;
                url += "&part=snippet,id&type=video&maxResults=" + VIDEO_COUNT;
                if (nextPage)
                    url += "&pageToken=" + currentNextPageToken;
                break;
            case VIDEO_PROVIDER.VIMEO:
                url = VIMEO_SEARCH_BASE_URL + searchStr;
                url += "&access_token=" + VIMEO_API_KEY;
                url += "&per_page=" + VIDEO_COUNT;
                if (nextPage)
                {
                    // Incremented before use, so after a first search (page 1) the next request
                    // asks for page=2.
                    currentPage++;
                    url += "&page=" + currentPage;
                }
                break;
        }

        // A fresh search restarts Vimeo paging, while a next-page request keeps the counter it
        // just advanced.
        if (!nextPage)
            currentPage = 1;

        // Stores the already encoded string, so when GetNextSearchPage passes it back in, the
        // space replacement finds nothing left to change.
        currentSearch = searchStr;
        return url;
    }

    /// <summary>
    /// Search video with given string.
    /// </summary>
    /// <param name="searchString">String for search.</param>
    public void SearchVideo(string searchString)
    {
        videoList.Clear();

        string url = BuildRequestURL(searchString);

        //Start request
        StartCoroutine(SearchVideoCoroutine(url, currentSearchProvider));
    }

    /// <summary>
    /// Fetches a single video by its id instead of by a search query. The request is marked as
    /// unlisted so the Vimeo parser expects one video object rather than a result page.
    /// </summary>
    public void SearchUnlistedVideo(string id, VIDEO_PROVIDER provider)
    {
        videoList.Clear();

        string url = GetVideoDataUrl(id, provider);

        //Start request
        StartCoroutine(SearchVideoCoroutine(url, provider, true));
    }
    
    /// <summary>
    /// Request with given url for search string.
    /// </summary>
    private IEnumerator SearchVideoCoroutine(string url, VIDEO_PROVIDER provider, bool unlisted = false)
    {
        // The coroutine resumes once the download finishes. An empty body, whatever the cause, is
        // logged as an error and still raises the completion event with whatever videoList holds.
        WWW  videoCall = new WWW(url);
        yield return videoCall;
        if (string.IsNullOrEmpty(videoCall.text))
        {
            Debug.Log("ERROR");
            OnVideoRequestComplete();
            yield break;
        }
        
        switch (provider)
        {
            case VIDEO_PROVIDER.YOUTUBE:
            {
                //Json data from WWW call
                var returnedData = SimpleJSON.JSON.Parse(videoCall.text);
                if (returnedData.Count <= 0)
                {
                    Debug.Log("No videos found");
                    yield break; // Don't need to OnVideoRequestComplete
                }

                // Kept for GetNextSearchPage to request the following page.
                currentNextPageToken = returnedData["nextPageToken"];

                var data = returnedData["items"];
                //Read items data and add videos to list
                for (var i = 0; i < data.Count; i++)
                {
                    string videoID = data[i]["id"]["videoId"];
                    string thumbnailURL = data[i]["snippet"]["thumbnails"]["default"]["url"];

                    YoutubeVideoData newData =
                        new YoutubeVideoData(data[i]["snippet"]["title"], thumbnailURL, videoID, provider);
                    videoList.Add(newData);
                }
            }
                break;
            case VIDEO_PROVIDER.LINK:
            {
                // Nothing is parsed here: the request URL itself becomes the video's URL, titled
                // "Link" and with no thumbnail.
                YoutubeVideoData newData = new YoutubeVideoData("Link", null, url, provider);
                videoList.Add(newData);
            }
                break;
            case VIDEO_PROVIDER.VIMEO:
            {
                try
                {
                    // A search returns a page object holding a data array, while a single-video
                    // request returns the video object itself.
                    if (!unlisted)
                    {
                        VimeoJson returnedData = JsonUtility.FromJson<VimeoJson>(videoCall.text);
                        if (returnedData.total <= 0)
                        {
                            Debug.Log("No videos found");
                            OnVideoRequestComplete();
                            yield break;
                        }

                        // Syncs the counter with the page the server actually returned.
                        currentPage = returnedData.page;

                        for (int i = 0; i < returnedData.data.Count; i++)
                        {
                            string videoID = returnedData.data[i].uri;
                            // Keeps only what follows the last slash of the resource URI, so
                            // "/videos/12345" becomes "12345".
                            int index = videoID.LastIndexOf("/");
                            videoID = videoID.Substring(index + 1);
                            // The first entry of the sizes array is used as the thumbnail.
                            string thumbnailURL = returnedData.data[i].pictures.sizes[0].link;

                            YoutubeVideoData newData =
                                new YoutubeVideoData(returnedData.data[i].name, thumbnailURL, videoID, provider);
                            videoList.Add(newData);
                        }
                    }
                    else
                    {
                        VimeoVideo returnedData = JsonUtility.FromJson<VimeoVideo>(videoCall.text);

                        string videoID = returnedData.uri;
                        int index = videoID.LastIndexOf("/");
                        videoID = videoID.Substring(index + 1);
                        string thumbnailURL = returnedData.pictures.sizes[0].link;

                        YoutubeVideoData newData =
                            new YoutubeVideoData(returnedData.name, thumbnailURL, videoID, provider);
                        videoList.Add(newData);
                    }
                }
                catch (System.Exception e)
                {
                    // Any parse or field-access failure is logged, and listeners still get the
                    // list as it was filled up to that point.
                    Debug.Log(e.Message);
                    OnVideoRequestComplete();
                    yield break;
                }
            }
                break;
        }

        //Wait for one frame
        yield return new WaitForEndOfFrame();

        //Return search result
        OnVideoRequestComplete();
    }

    /// <summary>
    /// Takes effect on the next SearchVideo or GetNextSearchPage. SearchUnlistedVideo takes its
    /// provider as an argument instead.
    /// </summary>
    public void SetSearchProvider(VIDEO_PROVIDER provider)
    {
        currentSearchProvider = provider;
    }

    public void GetNextSearchPage()
    {
        // Does not clear videoList, so this page's results are appended after the previous ones.
        string url = BuildRequestURL(currentSearch, true);
        //Start request
        StartCoroutine(SearchVideoCoroutine(url, currentSearchProvider));
    }

    /// <summary>
    /// Raise onRequestCompleteEvent.
    /// </summary>
    private void OnVideoRequestComplete()
    {
        // ToArray gives listeners a separate array, so later additions to videoList don't change
        // what they received.
        if (onSearchCompleted != null)
            onSearchCompleted(videoList.ToArray());
    }

    /// <summary>
    /// Builds the single-video URL. YouTube gets the videos endpoint with the id as a query
    /// parameter, while Vimeo and any other provider get the id appended to the Vimeo video path.
    /// </summary>
    public string GetVideoDataUrl(string id, VIDEO_PROVIDER provider)
    {
        switch (provider)
        {
            case VIDEO_PROVIDER.YOUTUBE:
                return String.Format("{0}&key={1}&part=snippet&id={2}&type=video&maxResults=1", VIDEO_BASE_URL, API_KEY, id);
            default:
                return String.Format("{0}{1}?access_token={2}", VIMEO_VIDEO_BASE_URL, id, VIMEO_API_KEY);
        }
    }
}
