using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI helpers: the UI camera, the reference layout (a 4:3 screen of DEFAULT_WIDTH x DEFAULT_HEIGHT)
/// and the picture sizes the app stores.
/// </summary>
public static class UIUtils
{
    public const int DEFAULT_WIDTH = 1024;
    public const int DEFAULT_HEIGHT = 768;
    public const int DEFAULT_LOGO_WIDTH = 256;
    public const int DEFAULT_LOGO_HEIGHT = 256;
    public static readonly int DEFAULT_PLAYER_PHOTO_WIDTH = FileManagerSettings.PLAYER_MODEL_PHOTO_WIDTH;
    public static readonly int DEFAULT_PLAYER_PHOTO_HEIGHT = FileManagerSettings.PLAYER_MODEL_PHOTO_HEIGHT;
    public const float PLAYER_DRAGGING_SCALE = 1.2f;
    public const float WIDE_RES_FIELD_SCALE = 0.75f;
    public const float FIELD_BOTTOM_BAR_RELATIVE_YPOS = 1f;

    public static Camera uiCamera;

    public static void Init()
    {
        GameObject guiCamera = GameObject.Find("Gui Camera");
        uiCamera = guiCamera != null ? guiCamera.GetComponent<Camera>() : Camera.main;
    }

    public static void ShowWebPage(string url)
    {
        Application.OpenURL(url);
    }

    public static bool AlmostEqual(float a, float b)
    {
        return Mathf.Abs(a - b) < 0.01f;
    }

    /// <summary>
    /// The screen position of a world point as a fraction of the screen size (0..1 on each axis).
    /// </summary>
    public static Vector2 CalculateRelativePos(Vector3 worldPos, Camera camera)
    {
        Vector3 screenPos = camera.WorldToScreenPoint(worldPos);
        return new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
    }

    /// <summary>
    /// Tints the base texture with colors[i] where mask i is set (its red channel, scaled by the
    /// colour's alpha). A null mask path is skipped.
    /// </summary>
    public static Texture2D PaintTexture(string basePath, string mask1Path, string mask2Path, string mask3Path, Color[] colors)
    {
        Texture2D baseTexture = Resources.Load<Texture2D>(basePath);
        Color[] pixels = baseTexture.GetPixels();
        string[] maskPaths = { mask1Path, mask2Path, mask3Path };
        for (int i = 0; i < maskPaths.Length && i < colors.Length; i++)
        {
            if (maskPaths[i] == null)
                continue;
            Color[] mask = Resources.Load<Texture2D>(maskPaths[i]).GetPixels();
            for (int p = 0; p < pixels.Length && p < mask.Length; p++)
            {
                float t = mask[p].r * colors[i].a;
                Color c = pixels[p];
                pixels[p] = new Color(c.r + (c.r * colors[i].r - c.r) * t, c.g + (c.g * colors[i].g - c.g) * t, c.b + (c.b * colors[i].b - c.b) * t, c.a);
            }
        }
        Texture2D painted = new Texture2D(baseTexture.width, baseTexture.height, TextureFormat.ARGB32, false);
        painted.SetPixels(pixels);
        painted.Apply();
        return painted;
    }

    public static List<RaycastResult> GetPointerOverUIObjectObjects()
    {
        List<RaycastResult> results = new List<RaycastResult>();
        if (EventSystem.current != null)
        {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = Input.mousePosition;
            EventSystem.current.RaycastAll(pointer, results);
        }
        return results;
    }

    public static bool IsPointerOverUIObject()
    {
        return GetPointerOverUIObjectObjects().Count > 0;
    }

    /// <summary>
    /// This is the Windows player: no iOS device or iPad screen.
    /// </summary>
    public static bool IsCapableiOSDevice()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsiPadResolution()
    {
        return IsCapableiOSDevice() && AlmostEqual((float)Screen.width / Screen.height, (float)DEFAULT_WIDTH / DEFAULT_HEIGHT);
    }

    public static bool IsFullscreen()
    {
        return Screen.fullScreen;
    }

    public static void SetFullscreen(bool fullscreen)
    {
        ResolutionSetter.SetResolution(Screen.width, Screen.height, fullscreen ? FullScreenMode.MaximizedWindow : FullScreenMode.Windowed);
    }
}
