/*
 * Sizes the standalone window to 90% of the primary monitor at startup and positions it through
 * user32 calls. Awake starts the Initialize coroutine, which runs the SetResolution coroutine.
 * That coroutine measures the screen and stores the screen and target sizes in static fields; the
 * static SetResolution then picks between them by full-screen mode. ResetWindowsPosition moves the
 * window a frame later. DebugRes compares the live screen state with the last* fields and logs
 * changes.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSetter : MonoBehaviour
{
	/// <summary>
	/// Windowed size computed by the coroutine; it stays 0 until then, so the static SetResolution
	/// would pass 0 for windowed mode if called earlier.
	/// </summary>
	private static int targetWidth = 0;

	private static int targetHeight = 0;

	/// <summary>
	/// Screen size: first the last entry of Screen.resolutions, then the primary monitor size when
	/// enumeration finds one.
	/// </summary>
	private static int screenWidth;

	private static int screenHeight;

	private static int currentWidth;

	private static int currentHeight;

	[SerializeField]
	private Text percentText;

	private static bool currentIsFullScreen;

	private static FullScreenMode currentFullScreenMode;

	public static int lastWidth = 0;

	public static int lastHeight = 0;

	public static FullScreenMode lastFullScreen = FullScreenMode.Windowed;

	private const int GWL_STYLE = -16;

	private const int WS_BORDER = 8388608;

	private const int WS_CAPTION = 12582912;

	private const int WS_SYSMENU = 524288;

	private const int WS_MINIMIZEBOX = 131072;

	[DllImport("user32.dll")]
	private static extern System.IntPtr GetActiveWindow();

	[DllImportAttribute("user32.dll")]
	private static extern bool SetWindowPos(System.IntPtr hwnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

	[DllImportAttribute("user32.dll")]
	private static extern System.IntPtr SetFocus(System.IntPtr hWnd);

	[DllImport("user32.dll")]
	public static extern System.IntPtr FindWindow(string className, string windowName);

	[DllImportAttribute("user32.dll")]
	private static extern System.IntPtr SetWindowLong(System.IntPtr hwnd, int _nIndex, int dwNewLong);

	public static System.IntPtr GetWindowHandle()
	{
		return GetActiveWindow();
	}

	/// <summary>
	/// The window is found by its title string. When resX or resY is 0, flag 1 keeps the current
	/// size and only moves the window.
	/// </summary>
	public static void SetPosition(int x, int y, int resX = 0, int resY = 0)
	{
		SetWindowPos(FindWindow(null, "My window title"), 0, x, y, resX, resY, resX * resY == 0 ? 1 : 0);
	}

	private void Awake()
	{
		// Stores 0 under the UnitySelectMonitor preference before the resolution coroutine starts.
		PlayerPrefs.SetInt("UnitySelectMonitor", 0);
		StartCoroutine(Initialize());
	}

	private IEnumerator SetResolution()
	{
		int baseX = 0;
		int baseY = 0;
		// Fallback used when monitor enumeration throws or reports no primary monitor.
		screenWidth = Screen.resolutions[Screen.resolutions.Length - 1].width;
		screenHeight = Screen.resolutions[Screen.resolutions.Length - 1].height;
		try
		{
			foreach (Monitors.Screen screen in Monitors.GetScreens())
			{
				if (screen.IsPrimary)
				{
					screenWidth = screen.Width;
					screenHeight = screen.Height;
					baseX = screen.TopX;
					baseY = screen.TopY;
				}
				LogUtils.Log("P: " + screen.IsPrimary + " - WH: " + screen.Width + "x" + screen.Height);
				LogUtils.Log("XY: " + screen.TopX + "x" + screen.TopY);
			}
		}
		catch
		{
		}
		// For 1920x1080 the target is 1728x972, a ratio of 1.78, so it is kept. For 1280x1024 it
		// is 1152x921, a ratio of 1.25, which is below 1.6, so height becomes 1152 / 1.6 = 720.
		targetWidth = (int)((float)screenWidth * 0.9f);
		targetHeight = (int)((float)screenHeight * 0.9f);
		LogUtils.Log("Screen Size: " + screenWidth + "x" + screenHeight);
		if ((float)targetWidth / (float)targetHeight < 1.6f)
		{
			LogUtils.Log("Recalculating height < 16:10");
			targetHeight = (int)((float)targetWidth / 1.6f);
		}
		// Waits one frame before the resolution is applied.
		yield return 0;
		LogUtils.Log("Calculated Window res: " + targetWidth + " x " + targetHeight + " - full: " + Screen.fullScreen);
		// A full-screen start maps to MaximizedWindow, so the static SetResolution uses the full
		// screen size rather than the 90% target.
		SetResolution(targetWidth, targetHeight, Screen.fullScreen ? FullScreenMode.MaximizedWindow : FullScreenMode.Windowed);
		// Only a windowed start is repositioned, one frame after the resize, and the coroutine
		// waits another frame before saving the size.
		if (!Screen.fullScreen)
		{
			yield return null;
			ResetWindowsPosition(baseX, baseY, targetWidth, targetHeight, screenWidth, screenHeight);
			yield return null;
		}
		PlayerPrefs.SetInt("ScreenWidth", targetWidth);
		PlayerPrefs.SetInt("ScreenHeight", targetHeight);
		LogUtils.Log("Resolution set");
	}

	/// <summary>
	/// The width and height arguments are not read. Full-screen window and maximized modes use the
	/// stored screen size; every other mode uses the stored target size.
	/// </summary>
	public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
	{
		if (fullscreenMode == FullScreenMode.FullScreenWindow || fullscreenMode == FullScreenMode.MaximizedWindow)
		{
			currentWidth = screenWidth;
			currentHeight = screenHeight;
		}
		else
		{
			currentWidth = targetWidth;
			currentHeight = targetHeight;
		}
		currentFullScreenMode = fullscreenMode;
		LogUtils.Log("Setting res: " + currentWidth + " x " + currentHeight + " fs: " + fullscreenMode);
		Screen.SetResolution(currentWidth, currentHeight, fullscreenMode);
	}

	/// <summary>
	/// Logs only when size or mode differs from the last recorded values, then records them. The
	/// first call always logs unless the screen matches 0 by 0 windowed.
	/// </summary>
	public static void DebugRes()
	{
		if (Screen.width != lastWidth || Screen.height != lastHeight || Screen.fullScreenMode != lastFullScreen)
		{
			LogUtils.Log("Resolution changed from: " + lastWidth + " x " + lastHeight + " fs: " + lastFullScreen);
			LogUtils.Log("------------------   to: " + Screen.width + " x " + Screen.height + " fs: " + Screen.fullScreenMode);
			lastWidth = Screen.width;
			lastHeight = Screen.height;
			lastFullScreen = Screen.fullScreenMode;
		}
	}

	public static void RefreshResolution()
	{
	}

	private IEnumerator Initialize()
	{
		yield return StartCoroutine(SetResolution());
		yield return 0;
		LogUtils.Log("Started loading scene");
	}

	/// <summary>
	/// X starts 5% into the monitor, which leaves equal 5% margins around a 90% wide window. Y
	/// centres the window in the height above the taskbar less a 30-pixel margin, clamped to the
	/// monitor's top. For example, a 1080-high screen with a 40-pixel taskbar and a 972-high window
	/// gives (1080 - 40 - 972 - 30) / 2 = 19 plus baseY. Flag 1 moves the window without resizing
	/// it, and any exception is discarded.
	/// </summary>
	public static void ResetWindowsPosition(int baseX, int baseY, int targetWidth, int targetHeight, int screenWidth, int screenHeight)
	{
		try
		{
			int margin = 30;
			int positionX = (int)((float)screenWidth * 0.05f) + baseX;
			int positionY = (int)((float)(screenHeight - StandaloneUtils.GetTaskbarHeight() - targetHeight - margin) / 2f) + baseY;
			if (positionY < baseY)
			{
				positionY = baseY;
			}
			LogUtils.Log("basex: " + baseX + " y: " + baseY + " w: " + targetWidth + " h: " + targetHeight + " tb: " + StandaloneUtils.GetTaskbarHeight());
			LogUtils.Log("Result position: x: " + positionX + " y: " + positionY + " res: " + targetWidth + " x " + targetHeight);
			System.IntPtr windowHandle = GetWindowHandle();
			if (windowHandle != System.IntPtr.Zero)
			{
				SetWindowPos(windowHandle, 0, positionX, positionY, 0, 0, 1);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Gives keyboard focus back to the active window, if there is one.
	/// </summary>
	public static void RestoreFocus()
	{
		System.IntPtr windowHandle = GetWindowHandle();
		if (windowHandle != System.IntPtr.Zero)
		{
			SetFocus(windowHandle);
		}
	}
}
