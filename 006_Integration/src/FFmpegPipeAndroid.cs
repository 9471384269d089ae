/*
 * Drives an ffmpeg encoder that runs in the Android activity's Java code. The FFmpegPipeAndroid
 * constructor builds ffmpeg input and output option strings and calls the activity's
 * startFFmpegVideo, which returns a pipe id. Frames then reach the encoder by one of three routes:
 * a native texture ID handed to Java, bytes written to a named pipe through native-lib, or a byte
 * array passed to Java. Close tells Java to finish and closes the pipe if it was opened. Every
 * write route returns false when no pipe id was obtained. FFMpegAndroidListener turns export
 * messages into static OnSuccess and OnFail events.
 */
using System.Text;
using System;
using System.Runtime.InteropServices;
using UnityEngine;


public class FFMpegAndroidListener : MonoBehaviour
{

    public delegate void Success();

    public delegate void Fail(string msg);

    public static event Success OnSuccess;
    public static event Fail OnFail;


    public void FFMpegExportSuccess()
    {
        LogUtils.Log("FFMpegAndroid Success Message", true);
        if (OnSuccess != null)
        {
            OnSuccess();
        }
    }


    public void FFMpegExportFailed(string msg)
    {
        // A null message is logged as empty but is still forwarded to OnFail as null.
        LogUtils.Log("FFMpegAndroid Failed Message: " + (msg == null ? "" : msg), true);
        if (OnFail != null)
        {
            OnFail(msg);
        }
    }
}

/** Unity object that encodes videos by streaming data from a Texture2D using
 * a named UNIX pipe to ffmpeg on Android. */
public class FFmpegPipeAndroid
{
    [DllImport("native-lib")]
    private static extern int openNamedPipe([MarshalAs(UnmanagedType.LPStr)]string openNamedPipe);

    [DllImport("native-lib")]
    private static extern void closeNamedPipe(int fd);

    [DllImport("native-lib")]
    private static unsafe extern int writeToPipe(int fd, void* data, int len);

    [DllImport("native-lib")]
    private static extern void helloTP();
    /** Player codec options. */
    public enum Codec
    {
        ProRes,
        H264,
        VP8,
    }

    /** Output filename. */
    public string Filename { get; private set; }
    /** Any error that occurs during the process. */
    public string Error { get; private set; }

    /// <summary>
    /// Holds the result of the most recent write or Close; it starts true and is overwritten by
    /// each call that reaches Java or the pipe.
    /// </summary>
    public bool success = true;
    public string m_TargetPath;
    public string m_TempPath;
    public bool isRawInput;

    /// <summary>
    /// -1 means the named pipe is not open; WriteViaCPP opens it on first use.
    /// </summary>
    int m_CFileDescriptor = -1;

    /// <summary>
    /// Static, so a single activity reference is shared by every encoder instance.
    /// </summary>
    static AndroidJavaObject m_Activity;
    int width;
    int height;
    byte[] cacheInvert;
    string pipeStringId;

    public static AndroidJavaObject GetActivity()
    {
        if (m_Activity == null)
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_Activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return m_Activity;
    }


    /// <summary>
    /// Starts an ffmpeg encoding process on Android that reads frames from a pipe
    /// </summary>
    /// <param name="fullPath">Full output file path</param>
    /// <param name="width">Input frame width</param>
    /// <param name="height">Input frame height</param>
    /// <param name="codec">Output file encoding codex</param>
    public FFmpegPipeAndroid(string fullPath, int width, int height, int framerate, Codec codec = Codec.H264, bool raw = false, bool fromYUV = false)
    {
        this.width = width;
        this.height = height;
        this.isRawInput = raw;
        string inputOptions;
        if (!isRawInput)
        {
            // Without raw input, ffmpeg reads a stream of concatenated JPEG images.
            inputOptions = "-f image2pipe -codec mjpeg -pixel_format rgb24";
        }
        else
        {
            if (fromYUV)
            {
                inputOptions = "-f rawvideo -pixel_format yuv420p";
            }
            else
            {
                inputOptions = "-f rawvideo -pixel_format rgb24";
            }
        }
        // For example, a 1280x720 raw RGB stream at 30 fps gives "-f rawvideo -pixel_format rgb24
        // -video_size 1280x720 -framerate 30 -loglevel warning -i ", ending with no input named.
        inputOptions += " -video_size " + width + "x" + height;
        inputOptions += " -framerate " + framerate;
        inputOptions += " -loglevel warning -i ";

        // Codec-specific options are looked up by the enum's ordinal; libx264 and its settings are
        // added after them in both branches below.
        string outputOptions = " " + GetOptions(codec);

        if (!isRawInput | fromYUV)
        {
            // The preset and CRF can be overridden through the remote setting
            // "ffmpegandroid_param"; the default is veryfast and CRF 27.
            outputOptions += " -c:v libx264 " + RemoteSettings.GetString("ffmpegandroid_param", " -preset veryfast -crf 27 ") + " -an -y \"" + fullPath + "\"";
        }
        else
        {
            // Only raw RGB input gets the vertical flip filter; JPEG and YUV input are encoded as
            // received.
            outputOptions += " -c:v libx264 " + RemoteSettings.GetString("ffmpegandroid_param", " -preset veryfast -crf 27 ") + " -an -y -vf vflip \"" + fullPath + "\"";

        }

        GetActivity();
        if (m_Activity != null)
        {
            // If the activity is unavailable, pipeStringId stays null and every write method
            // returns false.
            pipeStringId = m_Activity.Call<string>("startFFmpegVideo", new object[] {
             inputOptions,
              outputOptions,
              "FFMpegAndroidListener" });
        }
        helloTP();
    }


    public bool WriteViaIntPtr(Texture2D tex)
    {
        if (pipeStringId == null)
        {
            return false;
        }

        int texId = tex.GetNativeTextureID();
        GetActivity();
        if (m_Activity != null)
        {
            // The length argument assumes 3 bytes per pixel, for example 640x480 gives 921600. If
            // the activity is null, the previous success value is returned unchanged.
            success = m_Activity.Call<bool>("appendVideoFromTexturePtr", new object[] { texId, tex.width, tex.height, tex.width * tex.height * 3 });
        }

        return success;
    }

    public unsafe bool WriteViaCPP(byte[] data)
    {
        if (pipeStringId == null)
        {
            return false;
        }

        int bytesWritten = 0;
        // An empty frame is reported as written without touching the pipe.
        if (data.Length == 0)
        {
            return true;
        }

        if (m_CFileDescriptor == -1)
        {
            // The pipe is opened lazily on the first non-empty write and reused for later frames.
            m_CFileDescriptor = openNamedPipe(pipeStringId);
        }

        if (m_CFileDescriptor != -1)
        {
            // fixed pins the array so the garbage collector cannot move it while native code reads
            // from it.
            fixed (byte* buf = data)
            {
                bytesWritten = writeToPipe(m_CFileDescriptor, buf, data.Length);
            }
        }

        // Any positive count counts as success, even if fewer bytes than data.Length were written.
        // A pipe that failed to open leaves the count at 0 and yields false.
        success = bytesWritten > 0;
        return success;
    }

    public bool WriteViaJava(byte[] data)
    {
        if (pipeStringId == null)
        {
            return false;
        }
        try
        {
            // The CLR permits this array cast between byte[] and sbyte[] because the element sizes
            // match; Java's byte type is signed.
            sbyte[] machData = (sbyte[])(Array)data;
            GetActivity();
            if (m_Activity != null)
            {
                success = m_Activity.Call<bool>("appendVideoBase64", new object[] { machData });
            }
            return success;
        }
        catch (Exception ex)
        {
            LogUtils.Log("FFMpegAndroid write frame error " + ex.Message, true);
            success = false;
            return false;
        }
    }

    public void Close()
    {
        GetActivity();
        if (m_Activity != null)
        {
            // Java is told to finish before the native pipe descriptor is closed.
            success = m_Activity.Call<bool>("finishVideo", new object[] { });
        }

        if (m_CFileDescriptor != -1)
        {
            closeNamedPipe(m_CFileDescriptor);
            // Resetting to -1 means a later WriteViaCPP would open the pipe again.
            m_CFileDescriptor = -1;
        }
    }


    /// <summary>
    /// Copies rows in reverse order into cacheInvert, leaving input unchanged. For height 3, output
    /// row 0 comes from input row 2, at offset (3-1)*3*width.
    /// </summary>
    private void InvertLines(byte[] input)
    {
        int frameLines = width * height;
        // The buffer is kept between calls and reallocated only when width*height*3 changes.
        if (cacheInvert == null)
        {
            cacheInvert = new byte[frameLines * 3];
        }
        else if (cacheInvert.Length != frameLines * 3)
        {
            cacheInvert = new byte[frameLines * 3];
        }

        int offset = 0;
        int offset2 = 0;
        unsafe
        {
            fixed (byte* p2 = cacheInvert)
            {
                for (int y = 0; y < height; y++)
                {
                    offset = (height - (y + 1)) * 3 * width;
                    offset2 = y * width * 3;
                    fixed (byte* p = input)
                    {
                        byte* ptr = p + offset;
                        byte* ptr2 = p2 + offset2;
                        for (int x = 0; x < width; x++)
                        {
                            *ptr2++ = *ptr++;
                            *ptr2++ = *ptr++;
                            *ptr2++ = *ptr++;
                        }
                    }
                }
            }
        }
    }

    #region Private

    /// <summary>
    /// These lookups index by enum ordinal, so both arrays must keep the order ProRes, H264, VP8.
    /// </summary>
    static string GetSuffix(Codec codec)
    {
        return _suffixes[(int)codec];
    }

    static string GetOptions(Codec codec)
    {
        return _options[(int)codec];
    }

    static string[] _suffixes = { ".mov", ".mp4", ".webm" };
    static string[] _options = {
        "-c:v prores_ks -pix_fmt yuv422p10le",
		"-pix_fmt yuv420p",
        "-c:v libvpx"
    };

    #endregion
}
