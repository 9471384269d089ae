/*
 * Wraps user32 window calls for Windows desktop builds: one reads the taskbar height and another
 * retitles the active window. A macOS title function from a native bundle and a SetWindowPos
 * import are also declared.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class StandaloneUtils
{
    /// <summary>
    /// Matches the Win32 RECT layout of four ints, which GetWindowRect fills in screen coordinates.
    /// </summary>
    public struct RECT
    {
        public int Left;        // x position of upper-left corner
        public int Top;         // y position of upper-left corner
        public int Right;       // x position of lower-right corner
        public int Bottom;      // y position of lower-right corner
    }

    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    private static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    public static extern bool SetWindowText(IntPtr hwnd, String lpString);

    [DllImport("OSXBundle", EntryPoint="_changeWindowTitle")]
    static extern int _changeWindowTitle(string title);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hwnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string className, string windowName);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool GetWindowRect(IntPtr hwnd, out RECT lpRect);

    
    /// <summary>
    /// Finds the taskbar by its window class and takes its height from its rectangle. Example: Top
    /// 1040 and Bottom 1080 give 40. A taskbar whose top edge is at 0, as when docked at the top or
    /// a side, reports 0, and so does a failed lookup.
    /// </summary>
    public static int GetTaskbarHeight()
    {
        IntPtr taskBarHandle;
        RECT rectangle;
        int taskBarHeight;
        taskBarHandle = FindWindow("Shell_traywnd", "");

        if (GetWindowRect(taskBarHandle, out rectangle))
        {
            if (rectangle.Top != 0)
            {
                taskBarHeight = rectangle.Bottom - rectangle.Top;
            }
            else
            {
                taskBarHeight = 0;
            }
            return taskBarHeight;
        }
        else
        {
            return 0;
        }
    }
    


    /// <summary>
    /// Retitles only when this process has an active window; a zero handle leaves the title
    /// unchanged.
    /// </summary>
    public static void ChangeWindowTitle(string text)
    {
        IntPtr windowHandle = System.IntPtr.Zero;
        windowHandle = GetActiveWindow();

        if (windowHandle != System.IntPtr.Zero)
        {
            SetWindowText(windowHandle, text);
        }
    }
}
