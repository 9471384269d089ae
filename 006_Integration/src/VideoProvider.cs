/*
 * Holds the data for one video search result and fetches its thumbnail URL. The Vimeo classes
 * mirror the JSON fields JsonUtility reads from a Vimeo video response. YoutubeVideoData stores
 * the title, the id or URL, and the provider. Its coroutine downloads provider JSON, fills
 * thumbURL and keeps isDownloading set until the parsing is done.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

[System.Serializable]
public class VimeoJson
{
  public int total;
  public int page;
  public List<VimeoVideo> data;
}

[System.Serializable]
public class VimeoVideo
{
  public string uri;
  public string name;
  public VimeoPictures pictures;
}

[System.Serializable]
public class VimeoPictures
{
  public List<VimeoPicture> sizes;
}

[System.Serializable]
public class VimeoPicture
{
  public string link;
}

[System.Serializable]
public class YoutubeVideoData {
  public string id;
  public string title;
  public string thumbURL;
  public string videoURL;
  public Texture2D thumbTexture = null;
  public YoutubeSearch.VIDEO_PROVIDER provider = YoutubeSearch.VIDEO_PROVIDER.YOUTUBE;

  [HideInInspector]
  public bool isDownloading;

  /// <summary>
  /// Search-result form: the id and thumbnail URL are known, and there is no direct video URL.
  /// </summary>
  public YoutubeVideoData(string videoTitle, string videoThumb, string videoID, YoutubeSearch.VIDEO_PROVIDER aprovider = YoutubeSearch.VIDEO_PROVIDER.YOUTUBE)
  {
    title = videoTitle;
    thumbURL = videoThumb;
    id = videoID;
    provider = aprovider;
    videoURL = null;
  }

  /// <summary>
  /// Direct-link form: only the video URL is known, and the id and thumbnail start as null.
  /// </summary>
  public YoutubeVideoData(string videoTitle, string videoUrl, YoutubeSearch.VIDEO_PROVIDER aprovider = YoutubeSearch.VIDEO_PROVIDER.YOUTUBE)
  {
    title = videoTitle;
    thumbURL = null;
    id = null;
    provider = aprovider;
    videoURL = videoUrl;
  }

  public IEnumerator DownloadVideoDataCoroutine(string url, YoutubeSearch.VIDEO_PROVIDER provider)
  {
    isDownloading = true;

    WWW videoCall = new WWW(url);
    yield return videoCall;

    // Branches on the provider argument, which hides the field of the same name.
    switch(provider)
    {
      case YoutubeSearch.VIDEO_PROVIDER.YOUTUBE:
      {
        JSONNode N = JSON.Parse(videoCall.text);

        //If there are any videos, let's grab the info we need
        if (string.IsNullOrEmpty(videoCall.text))
        {
          Debug.Log("ERROR");
          yield break;
        }
        if (N.Count <= 0)
        {
          Debug.Log("No videos found");
          yield break;
        }

        // Reads items[0].snippet.thumbnails.default.url from the YouTube response.
        N = N["items"];
        thumbURL = N[0]["snippet"]["thumbnails"]["default"]["url"];

        break;
      }
      default:
      {
        try
        {
          // A parse failure or a missing picture leaves thumbURL unchanged, and the exception is
          // dropped.
          thumbURL = JsonUtility.FromJson<VimeoVideo>(videoCall.text).pictures.sizes[0].link;
        }
        catch
        {
        }

        break;
      }
    }

    isDownloading = false;
    yield break;

  }
}
