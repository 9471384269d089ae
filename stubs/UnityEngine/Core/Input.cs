// Stand-ins for UnityEngine.Input and Screen with their types. No keyboard, mouse or touch input arrives
// here: keys and buttons are up, axes rest at 0, there are no touches. The screen is one 1920x1080 display
// holding a window of that size until SetResolution changes it.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab,
        Return,
        Escape,
        Space,
        Comma,
        Period,
        Less,
        Greater,
        Alpha0,
        Alpha9,
        C,
        D,
        E,
        I,
        N,
        O,
        R,
        S,
        T,
        V,
        W,
        Delete,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Home,
        End,
        F1,
        RightShift,
        LeftShift,
        RightControl,
        LeftControl,
        RightAlt,
        LeftAlt,
        RightCommand,
        RightApple,
        LeftCommand,
        LeftApple
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public enum DeviceOrientation
    {
        Unknown,
        LandscapeLeft,
        LandscapeRight
    }

    public enum ScreenOrientation
    {
        LandscapeLeft,
        LandscapeRight
    }

    public enum FullScreenMode
    {
        FullScreenWindow,
        MaximizedWindow,
        Windowed
    }

    public enum TouchScreenKeyboardType
    {
    }

    public class TouchScreenKeyboard
    {
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool anyKeyDown { get { return false; } }
        public static string inputString { get { return ""; } }
        /// <summary>
        /// Fixed at true here even though no mouse events ever arrive, whereas Unity reports
        /// whether a mouse device is actually attached.
        /// </summary>
        public static bool mousePresent { get { return true; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    public static class Screen
    {
        static readonly Resolution display = new Resolution { width = 1920, height = 1080 };

        public static int width { get; private set; } = display.width;
        public static int height { get; private set; } = display.height;
        public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.Windowed;
        public static bool fullScreen { get { return fullScreenMode != FullScreenMode.Windowed; } }
        /// <summary>
        /// The value is only stored here, whereas setting it in Unity asks the device to rotate the
        /// screen.
        /// </summary>
        public static ScreenOrientation orientation { get; set; }
        public static Resolution currentResolution { get { return display; } }
        public static Resolution[] resolutions { get { return new[] { display }; } }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            // Screen.width and Screen.height change at once here, whereas Unity applies a
            // resolution change only after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }
}
