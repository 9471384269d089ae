using UnityEngine;

/// <summary>
/// The Android photo bridge. This build has no Android device: the request is logged and answers
/// nothing.
/// </summary>
public class PhotoManagerAndroid
{
    public static readonly PhotoManagerAndroid SharedInstance = new PhotoManagerAndroid();

    public void GetTeamLogoTextureFromPath(string path, int width, int height, string gameObjectName, string successMethod, string failMethod)
    {
        Debug.Log("PhotoManagerAndroid: no Android device for " + path);
    }
}
