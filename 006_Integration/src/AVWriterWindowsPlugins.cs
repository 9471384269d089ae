/*
 * Declares P/Invoke entry points in two native libraries, highgui210.dll and CV.dll. It also wraps
 * three CV.dll calls as instance methods, which AVWriterWindows uses to create, write to and
 * release a video writer. The static constructor appends the project's Plugins folder to the
 * process PATH before the class is first used, so the Windows DLL search can locate these
 * libraries. Writer and image handles are opaque IntPtr values that callers hold and must release.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.IO;

public class AVWriterWindowsPlugins
{
    [DllImport("highgui210.dll")]
    public static extern int cvWriteFrame(IntPtr writer, IntPtr image);

    [DllImport("highgui210.dll")]
    public static extern void cvReleaseVideoWriter(ref IntPtr writer);

    [DllImport("highgui210.dll")]
    public static extern IntPtr cvLoadImage([MarshalAs(UnmanagedType.LPStr)] string path);

    [DllImport("highgui210.dll")]
    public static extern int cvSaveImage([MarshalAs(UnmanagedType.LPStr)] string path,
          [In, Out] IntPtr writer);

    [DllImport("CV.dll")]
    public static extern IntPtr MCreateImage(int w, int h);

    [DllImport("CV.dll")]
    public static extern IntPtr MLoadImage([MarshalAs(UnmanagedType.LPStr)] string path);

    [DllImport("CV.dll")]
    public static extern void MSaveImage([MarshalAs(UnmanagedType.LPStr)] string path,
      [In, Out] IntPtr img);

    [DllImport("CV.dll")]
    public static extern IntPtr MCreateVideoWriter([MarshalAs(UnmanagedType.LPStr)] string a_Path, int w, int h, int fps);

    [DllImport("CV.dll")]
    public static extern void MVideoFromImage([MarshalAs(UnmanagedType.LPStr)] string a_Path, int w, int h, int fps,
     IntPtr img);

    [DllImport("CV.dll")]
    public static extern void MVideoFromImage2(IntPtr vw, IntPtr img);

    [DllImport("CV.dll")]
    public static extern void MReleaseVideoWriter(ref IntPtr a_Vw);

    [DllImport("CV.dll")]
    public static extern void MWriteFrame(IntPtr a_vw, IntPtr img);



    /// <summary>
    /// Runs once per process before first use of the class; it changes only the process-level PATH,
    /// not the user or system setting.
    /// </summary>
    static AVWriterWindowsPlugins()
    {
        // put plugin folder into PATH if it is not already
        var path = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
        // Application.dataPath followed by the platform separator and "Plugins".
        string pluginPath = Application.dataPath + Path.DirectorySeparatorChar + "Plugins";
        // A plain substring test avoids appending the folder twice; if PATH is null, nothing is
        // changed.
        if (path != null && !path.Contains(pluginPath))
            System.Environment.SetEnvironmentVariable("PATH", path + Path.PathSeparator + pluginPath, EnvironmentVariableTarget.Process);
    }
    public IntPtr createVideoWriter(string filePath, int width, int height, int fps)
    {
        return MCreateVideoWriter(filePath, width, height, fps);
    }

    public void writeFrame(IntPtr videoWriter, IntPtr image)
    {
        MWriteFrame(videoWriter, image);
    }

    /// <summary>
    /// The handle is passed by ref so the native release can update the caller's variable.
    /// </summary>
    public void releaseVideoWriter(ref IntPtr videoWriter)
    {
        MReleaseVideoWriter(ref videoWriter);
    }
}
