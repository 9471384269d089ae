// Stands in for the Unity player's start, which is not rebuilt: it loads the startup scene, whose one object
// carries WindowsUpdateAndLicenseCheck, and plays the engine's frame loop (Awake, Start, Update, LateUpdate,
// coroutines) until Application.Quit or the frame limit (args[0], 600 by default). Then it shows the app's log.
using System;
using System.IO;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        int frameLimit = args.Length > 0 ? int.Parse(args[0]) : 600;
        new GameObject("WindowsUpdateAndLicenseCheck").AddComponent<WindowsUpdateAndLicenseCheck>();
        Debug.Log("Frames played: " + PlayerLoop.Run(frameLimit));
        Console.Write(File.ReadAllText(FileManagerSettings.GetApplicationSettingsPath() + "/log.txt"));
    }
}
