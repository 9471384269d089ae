/*
 * Caches Resources.Load results by path in a static dictionary shared by every caller. The first
 * request loads the texture and later requests reuse it, including a null result for a missing
 * asset. Clearing only empties the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class SharedTextureManager
{
    private static Dictionary<string, Texture2D> shared3DplayerTexures = new Dictionary<string, Texture2D>();


    public static Texture2D Get3DPlayerTexture(string textureLocation)
    {
        Texture2D tex;
        if (!shared3DplayerTexures.ContainsKey(textureLocation))
        {
            tex = (Texture2D)Resources.Load(textureLocation);
            shared3DplayerTexures.Add(textureLocation, tex);
        }
        else
        {
            tex = shared3DplayerTexures[textureLocation];
        }


        return tex;
    }

    public static void Clear3DPlayerTextures()
    {
        shared3DplayerTexures.Clear();
    }
}
