/*
 * Lists the attached display monitors through the Win32 EnumDisplayMonitors callback and returns
 * each monitor's primary flag, top-left corner and size. GetScreens resets the shared static list,
 * passes MonitorEnumProc as the callback, and returns the list after enumeration ends, so the list
 * is only complete once that call has returned.
 */
using System;
using System.Collections.Generic;

internal static class Monitors
{
	internal sealed class Screen
	{
		internal bool IsPrimary { get; private set; }

		internal int TopX { get; private set; }

		internal int TopY { get; private set; }

		internal int Width { get; private set; }

		internal int Height { get; private set; }

		internal Screen(bool primary, int x, int y, int w, int h)
		{
			IsPrimary = primary;
			TopX = x;
			TopY = y;
			Width = w;
			Height = h;
		}
	}

	private static List<Screen> Screens;

	internal static List<Screen> GetScreens()
	{
		Screens = new List<Screen>();
		NativeMethods.DisplayDevicesMethods.EnumMonitorsDelegate lpfnEnum = MonitorEnumProc;
		NativeMethods.DisplayDevicesMethods.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, lpfnEnum, IntPtr.Zero);
		return Screens;
	}

	private static bool MonitorEnumProc(IntPtr hMonitor, IntPtr hdcMonitor, NativeMethods.DisplayDevicesMethods.RECT rect, IntPtr dwData)
	{
		NativeMethods.DisplayDevicesMethods.MONITORINFO monitorInfo = new NativeMethods.DisplayDevicesMethods.MONITORINFO();
		if (NativeMethods.DisplayDevicesMethods.GetMonitorInfo(hMonitor, monitorInfo))
		{
			// Flag bit 1 marks the primary monitor. Size is the absolute difference of the
			// rectangle edges, e.g. Left -1920 and Right 0 give width 1920.
			Screens.Add(new Screen((monitorInfo.dwFlags & 1) == 1, monitorInfo.rcMonitor.Left, monitorInfo.rcMonitor.Top, Math.Abs(monitorInfo.rcMonitor.Right - monitorInfo.rcMonitor.Left), Math.Abs(monitorInfo.rcMonitor.Bottom - monitorInfo.rcMonitor.Top)));
		}
		// Returning true keeps enumeration going so every monitor is visited; a monitor whose info
		// query fails is skipped, not fatal.
		return true;
	}
}
