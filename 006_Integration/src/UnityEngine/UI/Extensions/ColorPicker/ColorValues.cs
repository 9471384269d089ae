/*
 * The channels a color picker can edit: the R, G, B and A components plus hue, saturation and
 * value.
 */
namespace UnityEngine.UI.Extensions.ColorPicker {

    public enum ColorValues {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    }
}
