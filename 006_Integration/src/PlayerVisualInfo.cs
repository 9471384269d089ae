using UnityEngine;

/// <summary>
/// The player visual data asset (Resources "Jerseys/Player Visual Data").
/// </summary>
public class PlayerVisualInfo : ScriptableObject
{
    public AppearanceGroup[] appearanceGroups;
    public JerseyStyleInfo[] jerseyStyles;
}
