using UnityEngine.UI;

/// <summary>
/// A DualButton whose main label callers write to (e.g. the animation speed "1.5x").
/// </summary>
public class TextDualButton : DualButton
{
    public Text buttonMainText;
}
