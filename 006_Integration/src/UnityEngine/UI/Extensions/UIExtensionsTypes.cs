/*
 * Shared UI extension types: gradient direction and scope, navigation mode, and an interface for
 * items that box selection marks as selected or pre-selected.
 */
namespace UnityEngine.UI.Extensions {

    public enum GradientDir {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode {
        Global,
        Local
    }

    /// <summary>
    /// Items expose their transform so a selection box can test where they sit.
    /// </summary>
    public interface IBoxSelectable {
        bool selected { get; set; }
        bool preSelected { get; set; }
        Transform transform { get; }
    }

    public enum NavigationMode {
        Auto,
        Manual
    }
}
