/*
 * Bridges Unity to the Android activity to encode video and look up media folders. The activity is
 * fetched once from UnityPlayer and cached in a static field that every method reads. A recording
 * runs in a fixed order: CreateVideoWriter stores the output path, AppendFrameFromImage sends each
 * frame, and FinishVideoRecording closes the encoder and reuses the stored path for the media
 * scan.
 */
using System;
using UnityEngine;

public class AVWriterAndroid
{
    /// <summary>
    /// Cached Java activity, filled lazily by GetActivity and shared by all calls.
    /// </summary>
    private static AndroidJavaObject m_Activity;
    private static string path;
    private static bool supportsVideo;
    /// <summary>
    /// Becomes true only after a successful Java query, so a query that threw is retried on the
    /// next SupportsVideo call.
    /// </summary>
    private static bool supportChecked;

    public static AndroidJavaObject GetActivity()
    {
        if (m_Activity == null)
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_Activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return m_Activity;
    }

    public static bool SupportsVideo()
    {
        if (supportChecked)
            return supportsVideo;

        GetActivity();

        if (m_Activity != null)
        {
            try
            {
                supportsVideo = m_Activity.Call<bool>("deviceSupportsExportVideo");
                supportChecked = true;

                return supportsVideo;

            }
            catch (Exception)
            {

                // The exception leaves supportChecked false, so the answer is not cached.
                return false;
            }
        }

        return false;
    }

    public static bool CreateVideoWriter(string a_path, int width, int height, int fps, out bool semiPlanar)
    {
        // Kept for FinishVideoRecording, which passes it to the media scanner.
        path = a_path;

        GetActivity();
        semiPlanar = false;
        if (m_Activity != null)
        {
            var ret = m_Activity.Call<Boolean>("createVideoMediaCode", path, width, height, fps, QualityDefines.ANDROID_VIDEO_BITRATE, QualityDefines.ANDROID_VIDEO_IFRAME_SECS_RATE);
            if(ret)
            {
                try
                {
                    // The Java field is read only when encoder creation succeeded. If reading it
                    // throws, semiPlanar stays false.
                    semiPlanar = m_Activity.Get<bool>("mediaCodecColorFormatIsSemi");
                }
                catch
                {
                    semiPlanar = false;
                }
            }
            return ret;
        }
        return false;
    }

    public static bool AppendFrameFromImage(byte[] a_ImageBuffer, int width = 0, int height = 0, int frameIndex = 0, bool encoded = false)
    {
        // This method does not call GetActivity, so it returns false unless an earlier call has
        // already cached the activity.
        if (m_Activity != null)
        {
            //BASE64 transfer perhaps was slower but GC will not predict memory increasing
            string base64String = Convert.ToBase64String(a_ImageBuffer);
            // The frame bytes travel as a Base64 string. Width, height, frameIndex and encoded are
            // passed through unchanged.
            return m_Activity.Call<bool>("videoAppendMediaCodeFromBase64", base64String, width, height, frameIndex, encoded);
        }
        return false;
    }

    public static string GetExternalPath()
    {
        string result = "";

        GetActivity();

        try
        {
            // If the activity is null, the call throws, the catch swallows it and the method
            // returns the empty string.
            result = m_Activity.Call<string>("GetDirectoryMovies");

        }
        catch (Exception)
        {
        }

        return result;
    }

    public static string GetAndroidPicturePath()
    {
        string result = "";

        GetActivity();

        try
        {
            result = m_Activity.Call<string>("GetDirectoryPictures");
        }
        catch (Exception)
        {
        }

        return result;
    }

    public static bool FinishVideoRecording(int frameIndex = 0)
    {
        GetActivity();

        if (m_Activity != null)
        {
            var ret = m_Activity.Call<Boolean>("videoFinishMediaCodec", frameIndex);
            // Scans the path from the last CreateVideoWriter call, whatever the finish call
            // returned.
            m_Activity.Call("mediaScanner", path);
            return ret;
        }

        return false;
    }
}
