using System.Collections;
using UnityEngine;

/// <summary>
/// Lists videos saved to the board and search results; the board list changes only on OK.
/// </summary>
public class VideoDialog : DefaultDialogController
{
    public VideoScrollController savedVideos;
    public VideoScrollController searchVideos;

    public GameObject clickBlocker;
    public GameObject activity;

    private bool isPlaying;

    public void Initialize()
    {
        savedVideos.ClearVideoList();
        searchVideos.ClearVideoList();
        ShowActivity(false);
    }
    /// <summary>
    /// Inits the <see cref="VideoDialog"/> with the current board's videoIds
    /// and downloads thumbnails
    /// </summary>
    public void StartDialog()
    {
        // Releases any blocker left active from an earlier session.
        SetBlockerActive(false);
        savedVideos.BuildVideoList(BoardManager.m_CurrentBoardView.m_VideoList);
        savedVideos.DownloadVideoThumbs();
        searchVideos.moreVideosButton.SetActive(false);
    }

    /// <summary>
    /// Used to End the <see cref="VideoDialog"/> when 
    /// the Ok or Cancel Buttons are pressed
    /// </summary>
    public void EndDialog()
    {
        savedVideos.ClearVideoList();
        searchVideos.ClearVideoList();
        searchVideos.searchInputField.text = "";
        DialogController.Instance.CloseVideoDialog();
    }

    public override void OkButtonClicked()
    {
        SaveVideoIds();
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
        EndDialog();
    }

    /// <summary>
    /// Calls the board manager to 
    /// save the video Ids into the current board
    /// </summary>
    private void SaveVideoIds()
    {
        // Replaces the board's list with the dialog's list.
        BoardManager.m_CurrentBoardView.m_VideoList = savedVideos.GetVideoList();
    }

    /// <summary>
    /// Used to add a new video to the saved video scroll
    /// </summary>
    public void SaveVideo(YoutubeVideoData videoData)
    {
        savedVideos.AddVideo(videoData);
    }

    public void RemoveVideo(VideoScrollItem scrollItem)
    {
        savedVideos.RemoveVideo(scrollItem);
    }

    public void SetBlockerActive(bool active)
    {
        clickBlocker.SetActive(active);
    }

    public void ShowActivity(bool active)
    {
        activity.SetActive(active);
    }

    /// <summary>
    /// Opens a video by its ID or URL in an external player
    /// </summary>
    /// <param name="videoID"></param>
    public void PlayVideo(string videoID, bool isUrl, YoutubeSearch.VIDEO_PROVIDER provider)
    {
        // Guards against a second open while one is pending.
        if (isPlaying)
            return;

        isPlaying = true;

        StartCoroutine(PlayVideoCoroutine(videoID, isUrl, provider));
    }

    private IEnumerator PlayVideoCoroutine(string videoID, bool isUrl, YoutubeSearch.VIDEO_PROVIDER provider)
    {
        ShowActivity(true);

        // Waits one frame so the activity indicator can render before OpenURL, which may leave the
        // app.
        yield return null;

        // isUrl true passes videoID through unchanged; otherwise a URL is built from the ID for
        // the given provider.
        Application.OpenURL(isUrl ? videoID : YoutubeController.instance.MakeUrlFromId(videoID, true, provider));

        isPlaying = false;

        ShowActivity(false);
    }
}
