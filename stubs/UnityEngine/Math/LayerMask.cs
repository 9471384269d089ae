// Stand-in for UnityEngine.LayerMask: a bit mask of layers. The project's layer names live in its settings,
// which are not here: the engine's built-in names keep their numbers, "Ink" is 11 (the layer the code gives ink
// strokes), and each other name gets the next free user layer the first time it is asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, null, null, "Ink"
        };

        public int value;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            int layer = layers.IndexOf(layerName);
            if (layer >= 0)
                return layer;
            layer = layers.IndexOf(null, 8);
            if (layer < 0 && layers.Count < 32)
            {
                layer = layers.Count;
                layers.Add(null);
            }
            if (layer >= 0)
                layers[layer] = layerName;
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
    }
}
