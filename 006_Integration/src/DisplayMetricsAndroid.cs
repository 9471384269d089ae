using UnityEngine;

/// <summary>
/// Static display metrics. The static constructor sets nothing, so every property keeps its default
/// of zero until code with access to the protected setters assigns it.
/// </summary>
public class DisplayMetricsAndroid
{
    /// <summary>
    /// Gets the logical density of the display.
    /// </summary>
    public static float Density { get; protected set; }

    /// <summary>
    /// Gets the screen density expressed as dots-per-inch value.
    /// </summary>
    public static int DensityDPI { get; protected set; }

    /// <summary>
    /// Gets the current height of the display in pixels.
    /// </summary>
    public static int HeightPixels { get; protected set; }

    /// <summary>
    /// Gets the current width of the display in pixels.
    /// </summary>
    public static int WidthPixels { get; protected set; }

    /// <summary>
    /// Gets the display density scaling factor for fonts.
    /// </summary>
    public static float ScaledDensity { get; protected set; }

    /// <summary>
    /// Gets the physical density of the screen in dots-per-inch.
    /// </summary>
    public static float XDPI { get; protected set; }

    /// <summary>
    /// Gets the physical density of the screen in dots-per-inch.
    /// </summary>
    public static float YDPI { get; protected set; }

    /// <summary>
    /// Initializes the <see cref="DisplayMetricsAndroid"/> class.
    /// </summary>
    static DisplayMetricsAndroid()
    {
    }
}
