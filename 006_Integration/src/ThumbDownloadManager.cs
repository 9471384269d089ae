/*
 * Throttles thumbnail downloads for project list items using static shared state: a queue of
 * waiting items and a list of running downloads capped at 50. Items arrive through AddItemToQueue,
 * and each skip or completion calls DownloadItems to pull more work. Each download runs as a
 * coroutine on the scene's manager component and shows progress as the thumbnail's fill amount. It
 * saves the image as a JPEG under the provider's save path and swaps in the sprite only if the
 * item is still in view; failures keep the placeholder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ThumbDownloadManager : MonoBehaviour
{
    public const int MAX_CONCURRENT_DOWNLOADS = 50;
    public const string ERROR_CODE = "404";

    static Queue<VelroTraProjectItem> downloadQueue = new Queue<VelroTraProjectItem>();
    static List<VelroTraProjectItem> currentDownloads = new List<VelroTraProjectItem>();

    private static ThumbDownloadManager _instance;

    /// <summary>
    /// Finds the manager component on a named scene object the first time it is needed and caches
    /// it.
    /// </summary>
    public static ThumbDownloadManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("VelroTra Projects Dialog").GetComponent<ThumbDownloadManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Editor context-menu helper that logs the next queued item and all running downloads.
    /// </summary>
    [ContextMenu("Debug")]
    public void PrintDebug()
    {
        Debug.Log("Next on queue: " + downloadQueue.Peek());
        string currentIds = "";
        for(int i = 0; i < currentDownloads.Count; i++)
            currentIds += currentDownloads[i] + "\n";
        Debug.Log("Current downloads:\n" + currentIds);
    }

    /// <summary>
    /// Replaces both collections with new empty ones, whereas Clear empties the existing ones.
    /// </summary>
    public static void Initialize()
    {
        downloadQueue = new Queue<VelroTraProjectItem>();
        currentDownloads = new List<VelroTraProjectItem>();
    }

    public static void Clear()
    {
        downloadQueue.Clear();
        currentDownloads.Clear();
    }

    public static void AddItemToQueue(VelroTraProjectItem item)
    {
        downloadQueue.Enqueue(item);
        DownloadItems();
    }

    private static void DownloadItems()
    {
        // StartCoroutine runs SetItemThumb synchronously up to its first yield, so an in-view item
        // is already in currentDownloads when the condition is rechecked; e.g. with 49 running,
        // one more starts and the loop stops at 50.
        while (currentDownloads.Count < MAX_CONCURRENT_DOWNLOADS && downloadQueue.Count > 0)
        {
            instance.StartCoroutine(SetItemThumb(downloadQueue.Dequeue()));
        }
    }

    private static IEnumerator SetItemThumb(VelroTraProjectItem item)
    {
        // Items out of view are dropped without downloading, and the next queued item is pulled at
        // once.
        if(!item.isInView)
        {
            DownloadItems();
            yield break;
        }
        currentDownloads.Add(item);

        // E.g. project id 42 is saved as 42_thumb.jpg in the provider's save folder.
        string path = item.provider.GetSavePostProjectFilePath() + item.project.id + "_thumb" + ".jpg";

        WWW www = null;
        // If the request cannot be created, the placeholder is shown fully filled and the item
        // goes straight to cleanup.
        try
        {
            www = new WWW(item.project.languages[0].thumbnailUrl);
        }
        catch
        {
            item.thumb.sprite = item.placeholderThumb;
            item.thumb.fillAmount = 1.00f;
        }

        if (www != null)
        {
            Texture2D texTmp = new Texture2D(1, 1, TextureFormat.RGB24, false);
            texTmp.filterMode = FilterMode.Point;
            item.thumb.sprite = item.placeholderThumb;
            item.thumb.fillAmount = 0;
            // Fill amount follows download progress each frame, from 0 to 1.
            while (www.progress < 1.0f && !www.isDone)
            {
                item.thumb.fillAmount = www.progress;
                yield return 0;
            }
            item.thumb.fillAmount = 1.0f;
            //Wait for one frame before continuing to make sure that the downloaded texture gets loaded into memory, preventing a possible NullReferenceException
            yield return new WaitForEndOfFrame();
            try
            {
                // A thumbnail is accepted only with no error and a STATUS header without 404; a
                // missing STATUS header throws and lands in the catch, showing the placeholder.
                if (string.IsNullOrEmpty(www.error) && !www.responseHeaders["STATUS"].Contains(ERROR_CODE))
                {
                    // The 1x1 texture takes the decoded image, which is written to disk even if
                    // the item has left view; only the sprite swap depends on visibility.
                    www.LoadImageIntoTexture(texTmp);
                    File.WriteAllBytes(path, texTmp.EncodeToJPG());
                    if (item.isInView)
                    {
                        item.thumb.sprite = Sprite.Create(texTmp, new Rect(0, 0, texTmp.width, texTmp.height), new Vector2(0.5f, 0.5f));
                    }
                }
                else
                {
                    Debug.Log("Error downloading thumbnail: " + path);
                    item.thumb.sprite = item.placeholderThumb;
                }
            }
            catch
            {
                item.thumb.sprite = item.placeholderThumb;
            }
        }
        // Frees the slot and starts the next queued download.
        currentDownloads.Remove(item);
        DownloadItems();
    }
}
