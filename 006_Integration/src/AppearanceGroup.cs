using System;
using UnityEngine;

/// <summary>
/// The art shared by a group of team appearances: the jersey layers as sprites (UI) and textures
/// (board), both indexed by jersey style, the bib, and the shaders indexed by JerseyStyleInfo.shaderType.
/// </summary>
[Serializable]
public class AppearanceGroup
{
    public TeamModel.APPEARANCE[] groupAppearances;
    public Sprite plainSprite;
    public Sprite bibSprite;
    public Texture2D bibTexture;
    public Sprite[] firstLayerSprites;
    public Sprite[] secondLayerSprites;
    public Shader[] shaders;
    public Shader[] shadersWithoutNumber;

    [NonSerialized]
    public Texture2D[] firstLayerTextures;
    [NonSerialized]
    public Texture2D[] secondLayerTextures;

    /// <summary>
    /// Takes the layer textures of the given styles from their sprites; a style without a layer
    /// sprite gets null.
    /// </summary>
    public void LoadTextures(JerseyStyleInfo[] a_Styles)
    {
        firstLayerTextures = new Texture2D[(int)TeamModel.JERSEY_STYLE.MAX_JERSEY];
        secondLayerTextures = new Texture2D[(int)TeamModel.JERSEY_STYLE.MAX_JERSEY];
        foreach (JerseyStyleInfo style in a_Styles)
        {
            int index = (int)style.jerseyStyle;
            firstLayerTextures[index] = TextureOf(firstLayerSprites, index);
            secondLayerTextures[index] = TextureOf(secondLayerSprites, index);
        }
    }

    static Texture2D TextureOf(Sprite[] a_Sprites, int a_Index)
    {
        return a_Index < a_Sprites.Length && a_Sprites[a_Index] != null ? a_Sprites[a_Index].texture : null;
    }

    public Shader GetShaderByType(int a_ShaderType, bool a_WithNumber)
    {
        return (a_WithNumber ? shaders : shadersWithoutNumber)[a_ShaderType];
    }
}
