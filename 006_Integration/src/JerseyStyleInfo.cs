using System;

/// <summary>
/// A jersey style's entry in the player visual data: which shader kind draws it and whether the name
/// tag border takes the inverted colour.
/// </summary>
[Serializable]
public class JerseyStyleInfo
{
    public TeamModel.JERSEY_STYLE jerseyStyle;
    /// <summary>
    /// Index into an AppearanceGroup's shaders.
    /// </summary>
    public int shaderType;
    public bool invertNameTagBorder;
}
