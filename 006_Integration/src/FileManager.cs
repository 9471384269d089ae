using UnityEngine;

/// <summary>
/// The iOS photo-library bridge. This build has no iOS photo library: the request is logged and
/// answers nothing.
/// </summary>
public static class FileManager
{
    public static void GetTeamLogoTextureFromPath(string path, int width, int height, string gameObjectName, string successMethod, string failMethod)
    {
        Debug.Log("FileManager: no iOS photo library for " + path);
    }
}
