// Stand-ins for UnityEngine.Resources, TextAsset and ScriptableObject. Resources.Load reads
// "<program folder>/Resources/<path>.<any extension>": images load as Texture2D (or Sprite), ".prefab" as
// a blank GameObject, ".mat" as a blank Material, ".asset" as a blank instance of the asked type, other files
// as TextAsset. A missing file, or one of another type than asked, gives null, as in the engine.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }

        public byte[] bytes { get; private set; }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) : null;
            if (file == null)
                return null;
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(file));
                    asset = type == typeof(Sprite) ? (Object)Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
                    break;
                case ".prefab":
                    GameObject prefab = new GameObject(null);
                    GameObject.live.Remove(prefab);
                    asset = prefab;
                    break;
                case ".mat":
                    asset = new Material();
                    break;
                case ".asset":
                    asset = typeof(ScriptableObject).IsAssignableFrom(type) ? (Object)Activator.CreateInstance(type, true) : null;
                    break;
                default:
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
            }
            if (!type.IsInstanceOfType(asset))
                return null;
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
