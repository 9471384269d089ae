// Stand-ins for UnityEngine.Camera, Canvas, CanvasGroup, UnityEngine.U2D.PixelPerfectCamera and the render
// settings. A camera renders nothing; its conversions between screen, viewport and world points are the
// engine's projection (perspective or orthographic) worked out from its transform and settings.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1 }
    public enum TransparencySortMode { Default, Orthographic = 2 }
    public enum FogMode { Linear = 1, ExponentialSquared = 3 }
    public enum ShadowQuality { Disable, HardOnly, All }

    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye { Mono = 2 }

        /// <summary>
        /// Fixed at the engine's default of 0.3, where the engine's nearClipPlane is a public
        /// property that can be set.
        /// </summary>
        const float nearClipPlane = 0.3f;
        float? fixedAspect;

        // The enabled camera tagged "MainCamera", as in the engine.
        public static Camera main
        {
            get { return GameObject.live.Where(g => g.activeInHierarchy && g.tag == "MainCamera").SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled); }
        }

        // Set only while a camera renders, which never happens here.
        public static Camera current { get { return null; } }

        public RenderTexture targetTexture { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }

        int targetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int targetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public int pixelWidth { get { return (int)(rect.width * targetWidth); } }
        public int pixelHeight { get { return (int)(rect.height * targetHeight); } }

        public float aspect
        {
            get { return fixedAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { fixedAspect = value; }
        }

        public void Render() { }
        public bool RenderToCubemap(RenderTexture cubemap, int faceMask, MonoOrStereoscopicEye stereoEye) { return true; }

        // Half the height of the view at distance z in front of the camera.
        float HalfHeight(float z) { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * z; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(p.z);
            return new Vector3(p.x / (half * aspect) / 2f + 0.5f, p.y / half / 2f + 0.5f, p.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2f * half * aspect, (position.y - 0.5f) * 2f * half, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - rect.x * targetWidth) / pixelWidth, (position.y - rect.y * targetHeight) / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth + rect.x * targetWidth, position.y * pixelHeight + rect.y * targetHeight, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        // From the near plane, along the camera's view (orthographic) or away from its position (perspective).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour { }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static float shadowDistance { get; set; } = 150f;
        public static int vSyncCount { get; set; } = 1;

        /// <summary>
        /// Ignored here: the engine switches to that level and applies its settings, such as
        /// antiAliasing, shadows and vSyncCount, which here keep their values.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}

namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : Behaviour
    {
        public int refResolutionX { get; set; } = 320;
        public int refResolutionY { get; set; } = 180;
    }
}
