/*
 * Keeps a single controller and builds playable URLs from video ids. The instance property finds
 * and caches the scene's controller. Awake destroys the game object of any other copy, and
 * MakeUrlFromId picks a URL form by provider.
 */
using UnityEngine;

public class YoutubeController : MonoBehaviour 
{
  static YoutubeController _instance;
  const string BASE_YOUTUBE_URL = "https://youtube.com/watch?v=";
  const string BASE_YOUTUBE_EMBED_URL = "https://www.youtube.com/embed/";
  const string AUTOPLAY_FLAG = "?rel=0&autoplay=1";
    
  /// <summary>
  /// Unity Singleton
  /// </summary>
  public static YoutubeController instance 
  {
    get 
    {
      if (_instance == null) 
      {
        _instance = GameObject.FindObjectOfType<YoutubeController> ();
      }
      return _instance;
    }
  }

  /// <summary>
  /// Is currently playing flag
  /// </summary>
  public bool isPlaying { get; private set; }

  private void Awake ()
  {
    // A second copy finds the cached first instance and removes its whole game object.
    if (YoutubeController.instance != this) 
    {
      Destroy (this.gameObject);
      return;
    }
    isPlaying = false;
  }

  /// <summary>
  /// Creates the youtube url.
  /// </summary>
  /// <returns>The video url.</returns>
  /// <param name="id">Youtube video Identifier.</param>
  public string MakeUrlFromId (string id, bool embedded = false, YoutubeSearch.VIDEO_PROVIDER provider = YoutubeSearch.VIDEO_PROVIDER.YOUTUBE)
  {
    switch(provider)
    {
      case YoutubeSearch.VIDEO_PROVIDER.YOUTUBE:
      {
        // Embedded links join the embed base, the id and the autoplay query; plain links are the
        // watch base followed by the id.
        return embedded ? BASE_YOUTUBE_EMBED_URL + id + AUTOPLAY_FLAG: BASE_YOUTUBE_URL + id;
      }
      case YoutubeSearch.VIDEO_PROVIDER.VIMEO:
      {
        return "https://player.vimeo.com/video/" + id + "?autoplay=1";
      }
    }

    // Providers without a case get the id back unchanged.
    return id;
  }
}
