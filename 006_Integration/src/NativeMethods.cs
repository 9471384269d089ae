/*
 * P/Invoke declarations for listing the display monitors through user32.dll and reading each
 * monitor's bounds and work area.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Win32 declarations (user32.dll).
/// </summary>
internal static class NativeMethods
{
    internal static class DisplayDevicesMethods
    {
        /// <summary>
        /// Sequential layout keeps the Win32 RECT field order: four ints for the left, top, right
        /// and bottom edges.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal class MONITORINFO
        {
            /// <summary>
            /// Win32 needs cbSize to hold the structure's size before GetMonitorInfo is called, and
            /// this initializer sets it when the object is built.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
        }

        internal delegate bool EnumMonitorsDelegate(IntPtr hMonitor, IntPtr hdcMonitor, RECT lprcMonitor, IntPtr dwData);

        [DllImport("user32.dll")]
        internal static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, EnumMonitorsDelegate lpfnEnum, IntPtr dwData);

        /// <summary>
        /// MONITORINFO is a class, so it is passed as a pointer, and [In, Out] copies the filled
        /// fields back.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, [In, Out] MONITORINFO lpmi);
    }
}
