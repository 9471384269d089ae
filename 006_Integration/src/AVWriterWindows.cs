/*
 * Records video on Windows by writing an intermediate .mpg file through a native video writer from
 * AVWriterWindowsPlugins, then converting it to the requested output file with an external
 * ffmpeg.exe. StartNewVideoRecording stores the destination, picks a temporary path and opens the
 * writer. FinishVideoRecording releases the writer, runs the conversion synchronously, deletes the
 * temporary file and clears both paths. All state lives in static fields, so only one recording
 * can be in progress at a time. Outcomes are reported through static events with the same names as
 * AVWriterUnity's.
 */
using UnityEngine;
using System.IO;
using System;
using System.Diagnostics;

public class AVWriterWindows : MonoBehaviour
{
    public static event Action videoRecordingFinishedSuccess = null;
    public static event Action videoRecordingFinishedFailed = null;

    public static event Action videoAppendSuccess = null;
    public static event Action videoAppendFailed = null;

    public static event Action videoStartSuccess = null;
    public static event Action videoStartFailed = null;

    public static event Action videoMoveToCameraFinishedSuccess = null;
    public static event Action videoMoveToCameraFinishedFailed = null;

    /// <summary>
    /// Opaque native writer handle; IntPtr.Zero means no writer is open.
    /// </summary>
    private static IntPtr m_VideoWriter = IntPtr.Zero;

    private static AVWriterWindowsPlugins m_Plugins = new AVWriterWindowsPlugins();

    private static String m_VideoPath = "";
    private static String m_TempPath = "";
    private static Process m_ffmpegProcessHandler;

    private static void ReleaseVideoWriter()
    {
        // The Zero guard means calling release twice, or before any create, never passes an empty
        // handle to native code.
        if (m_VideoWriter != IntPtr.Zero)
        {
            m_Plugins.releaseVideoWriter(ref m_VideoWriter);
            // Reset explicitly so the field reads Zero afterwards whatever the native release does
            // with the ref argument.
            m_VideoWriter = IntPtr.Zero;
        }
    }

    private static void CreateVideoWriter(String path, int width, int height, int fps)
    {
        // Releasing first keeps a writer left open from an earlier recording from being orphaned
        // when a new one starts.
        ReleaseVideoWriter();
        m_VideoWriter = m_Plugins.createVideoWriter(path, width, height, fps);
    }


    public static void StartNewVideoRecording(String a_VideoPath, int width, int height, int fps)
    {
        if (a_VideoPath == null)
        {
            UnityEngine.Debug.Log("a_VideoPath cannot be null...");
            if (videoStartFailed != null)
                videoStartFailed();
            return;
        }

        m_VideoPath = a_VideoPath;
        // GetTempFileName creates a unique empty file, for example tmp1A2B.tmp. The writer gets
        // the sibling path tmp1A2B.mpg, and the placeholder .tmp file is removed.
        String tempFile = Path.GetTempFileName();
        m_TempPath = Path.ChangeExtension(tempFile, ".mpg");
        File.Delete(tempFile);
        CreateVideoWriter(m_TempPath, width, height, fps);


        if ((m_VideoWriter == IntPtr.Zero) && (videoStartFailed != null))
        {
            if (videoStartFailed != null)
                videoStartFailed();
            return;
        }

        if (videoStartSuccess != null)
            videoStartSuccess();
    }

    public static void AppendFrameFromImage(byte[] a_ImageBuffer, uint a_BufferLength)
    {

    }

    public static void FinishVideoRecording()
    {
        ReleaseVideoWriter();

        // Both paths are empty if no recording was started or a previous finish already ran; then
        // only the failure event fires.
        if (!String.IsNullOrEmpty(m_VideoPath) && !String.IsNullOrEmpty(m_TempPath))
        {
            if (File.Exists(m_VideoPath))
            {
                // An existing file at the destination is deleted before ffmpeg writes there.
                File.Delete(m_VideoPath);
            }

            // The conversion blocks the calling thread until ffmpeg exits.
            var isFfmpegSuccess = FFMPEGMpegToMp4(m_TempPath, m_VideoPath);
            if (File.Exists(m_TempPath))
            {
                File.Delete(m_TempPath);
            }
            // Clearing the paths makes a repeated FinishVideoRecording call take the failure
            // branch.
            m_VideoPath = "";
            m_TempPath = "";

            if (isFfmpegSuccess)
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
        else if (videoRecordingFinishedFailed != null)
        {
            videoRecordingFinishedFailed();
        }
    }

    /// <summary>
    /// Returns false only when the process cannot be started. Once it has started and exited, it
    /// returns true without reading the exit code.
    /// </summary>
    public static bool FFMPEGMpegToMp4(String mpegFilePath, String mp4FilePath)
    {
        // ffmpeg.exe is expected directly in the folder returned by
        // FileManagerSettings.GetApplicationPath.
        string applicationPath = FileManagerSettings.GetApplicationPath() + "/";

        //use this if you are working with windows
        ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo("\"" + applicationPath + "ffmpeg.exe\"");
        // Re-encodes video with libx264 (medium preset, CRF 23) and copies audio; -y overwrites
        // the output, and the quotes keep paths with spaces intact.
        processStartInfo.Arguments = "-i \"" + mpegFilePath + "\" -y -c:v libx264 -preset medium -crf 23 -c:a copy \"" + mp4FilePath + "\"";
        processStartInfo.CreateNoWindow = true;
        // CreateNoWindow only takes effect when UseShellExecute is false.
        processStartInfo.UseShellExecute = false;


        m_ffmpegProcessHandler = new System.Diagnostics.Process();
        m_ffmpegProcessHandler.StartInfo = processStartInfo;
        try
        {
            m_ffmpegProcessHandler.Start();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("FFMPEG not found " + e.Message);
            return false;
        }


        // Waits without a timeout, so a stalled ffmpeg stalls the caller.
        m_ffmpegProcessHandler.WaitForExit();
        return true;
    }
}
