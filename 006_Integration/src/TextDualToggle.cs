/// <summary>
/// A DualToggle used as a tab with a text label; the label follows the toggle's states through
/// DualButton's text colours.
/// </summary>
public class TextDualToggle : DualToggle
{
}
