/*
 * Exposes native video-writer functions linked into the player as static C# wrappers that reach
 * native code only on the iPhone or macOS player. Off those platforms the wrappers do nothing,
 * return false, or return AVWriterStatus.AVAssetWriterStatusUnknown. Results of native operations
 * come back as strings to the public internal* instance methods. Each of those methods raises its
 * paired success event when the string is empty and its failure event otherwise. Awake renames the
 * hosting GameObject to the class's type name.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AVWriterUnity : MonoBehaviour
{
    /// <summary>
    /// The events are static, so subscribers stay attached regardless of which instance raises them
    /// and must unsubscribe themselves.
    /// </summary>
    public static event System.Action videoRecordingFinishedSuccess;
    public static event System.Action videoRecordingFinishedFailed;

    public static event System.Action videoAppendSuccess;
    public static event System.Action videoAppendFailed;

    public static event System.Action videoStartSuccess;
    public static event System.Action videoStartFailed;

    public static event System.Action videoMoveToCameraFinishedSuccess;
    public static event System.Action videoMoveToCameraFinishedFailed;

    /// <summary>
    /// "__Internal" tells P/Invoke to resolve these entry points in the app's own binary, not in a
    /// separately loaded library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _Test();
    [DllImport("__Internal")]
    private static extern bool _startNewVideoRecording(string a_VideoPath, string a_Format, System.Int32 a_Width, System.Int32 a_Height, string a_AVVideoCodec);
    [DllImport("__Internal")]
    private static extern void _finishVideoRecording(long a_EndTimeInMilliseconds);
    [DllImport("__Internal")]
    private static extern bool _appendFrameFromImage(byte[] a_ImageBuffer, System.UInt32 a_BufferLength, long a_FrameTimeInMilliseconds);
    [DllImport("__Internal")]
    private static extern void _cancelAndReleaseResources();
    [DllImport("__Internal")]
    private static extern bool _moveVideoToCameraAlbum(string a_VideoPath);

    [DllImport("__Internal")]
    private static extern int _getAVWriterStatus();

    private void Awake()
    {
        // GetType().ToString() yields "AVWriterUnity", so the object is findable under that fixed
        // name however it was named in the scene.
        gameObject.name = GetType().ToString();
    }
    public void internalVideoRecordingFinished(string result)
    {
        // Only an exactly empty string counts as success; any text, and also null, falls through
        // to the failure event.
        if (result == "")
        {
            if (videoRecordingFinishedSuccess != null)
                videoRecordingFinishedSuccess();
        }
        else
        {
            if (videoRecordingFinishedFailed != null)
                videoRecordingFinishedFailed();
        }

    }

    /// <summary>
    /// Same empty-means-success rule as internalVideoRecordingFinished, for the result of appending
    /// one frame.
    /// </summary>
    public void internalResultAppendingFrame(string result)
    {
        if (result == "")
        {
            if (videoAppendSuccess != null)
                videoAppendSuccess();
        }
        else
        {
            if (videoAppendFailed != null)
                videoAppendFailed();
        }
    }

    /// <summary>
    /// Same rule, for the result of starting a recording.
    /// </summary>
    public void internalResultStartVideo(string result)
    {
        if (result == "")
        {
            if (videoStartSuccess != null)
                videoStartSuccess();
        }
        else
        {
            if (videoStartFailed != null)
                videoStartFailed();
        }
    }


    /// <summary>
    /// Same rule, for the result of moving a video into the camera album.
    /// </summary>
    public void internalvideoMoveToCameraFinished(string result)
    {
        if (result == "")
        {
            if (videoMoveToCameraFinishedSuccess != null)
                videoMoveToCameraFinishedSuccess();
        }
        else
        {
            if (videoMoveToCameraFinishedFailed != null)
                videoMoveToCameraFinishedFailed();
        }
    }



    public static void Test()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            _Test();
        }
    }

    public static bool startNewVideoRecording(string a_VideoPath, string a_Format, int a_Width, int a_Height, string a_AVVideoCodec)
    {
        // Each wrapper repeats this platform check, so calls made in the editor or on other
        // platforms never reach the missing native symbols.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            return _startNewVideoRecording(a_VideoPath, a_Format, a_Width, a_Height, a_AVVideoCodec);
        }
        // On other platforms false is returned, which callers cannot tell apart from a native
        // start failure.
        return false;
    }

    public static void finishVideoRecording(long a_EndTimeInMilliseconds)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            _finishVideoRecording(a_EndTimeInMilliseconds);
        }
    }

    public static void appendFrameFromImage(byte[] a_ImageBuffer, uint a_BufferLength, long a_FrameTimeInMilliseconds)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // The native bool result is discarded here, so this wrapper gives the caller no direct
            // status.
            _appendFrameFromImage(a_ImageBuffer, a_BufferLength, a_FrameTimeInMilliseconds);
        }
    }

    public static void cancelAndReleaseResources()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            _cancelAndReleaseResources();
        }
    }


    public static void moveVideoToCameraAlbum(string a_VideoPath)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // As with appending, the native bool is not passed back to the caller.
            _moveVideoToCameraAlbum(a_VideoPath);
        }
    }

    public static AVWriterStatus getAVWriterStatus()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // The raw native int is cast straight to AVWriterStatus, so the enum's numeric values
            // must match the native numbering.
            return (AVWriterStatus)_getAVWriterStatus();
        }
        return AVWriterStatus.AVAssetWriterStatusUnknown;
    }
}
