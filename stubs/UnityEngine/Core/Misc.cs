// Stand-ins for the engine's small services: Random, RemoteSettings (the remote configuration, which is not
// reached here, so every key answers its default) and TextEditor.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }
        public static float Range(float min, float max) { return min + value * (max - min); }
        // The maximum is excluded, as in the engine.
        public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
    }

    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
        public static int GetInt(string key, int defaultValue) { return defaultValue; }
        public static string GetString(string key, string defaultValue) { return defaultValue; }
    }

    // The engine uses it to reach the clipboard; there is no clipboard here, so Copy keeps nothing.
    public class TextEditor
    {
        public string text { get; set; }
        public void SelectAll() { }
        public void Copy() { }
    }
}
