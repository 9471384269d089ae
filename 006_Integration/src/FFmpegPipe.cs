using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// An ffmpeg process that encodes the frames written to its standard input into a video file.
/// The program is ffmpeg.exe beside the app.
/// </summary>
public class FFmpegPipe
{
    public enum Codec
    {
        H264,
    }

    public bool success;

    string m_Path;
    Process m_Process;

    /// <summary>
    /// raw: frames are RGB24 rows, bottom row first (a texture's raw data); otherwise each frame is
    /// a JPEG.
    /// </summary>
    public FFmpegPipe(string path, int width, int height, int framerate, Codec codec, bool raw)
    {
        m_Path = path;
        string ffmpeg = FileManagerSettings.GetApplicationPath() + "/ffmpeg.exe";
        string input = raw ? "-f rawvideo -pixel_format rgb24 -video_size " + width + "x" + height : "-f image2pipe -codec mjpeg";
        string output = "-c:v libx264 -preset veryfast -crf 23 -pix_fmt yuv420p";

        ProcessStartInfo startInfo = new ProcessStartInfo(ffmpeg);
        startInfo.Arguments = "-y -loglevel warning " + input + " -framerate " + framerate + " -i - " + output + (raw ? " -vf vflip" : "") + " -an \"" + path + "\"";
        startInfo.UseShellExecute = false;
        startInfo.CreateNoWindow = true;
        startInfo.RedirectStandardInput = true;
        try
        {
            m_Process = Process.Start(startInfo);
            success = true;
        }
        catch (Exception e)
        {
            LogUtils.Log("FFmpeg could not start: " + e.Message, false);
        }
    }

    public bool Write(byte[] frame)
    {
        if (!success)
            return false;
        try
        {
            m_Process.StandardInput.BaseStream.Write(frame, 0, frame.Length);
            return true;
        }
        catch (IOException e)
        {
            LogUtils.Log("FFmpeg pipe closed: " + e.Message, false);
            success = false;
            return false;
        }
    }

    /// <summary>
    /// Ends the input and waits for ffmpeg. Returns the size of the video written (0 when none).
    /// </summary>
    public long Close()
    {
        if (m_Process != null)
        {
            try
            {
                m_Process.StandardInput.Close();
            }
            catch (IOException)
            {
                success = false;
            }
            m_Process.WaitForExit();
            success = success && m_Process.ExitCode == 0;
            m_Process.Dispose();
            m_Process = null;
        }
        success = success && File.Exists(m_Path);
        return success ? new FileInfo(m_Path).Length : 0;
    }
}
