// Stand-in for UnityEngine's LayerMask: layer names to numbers ("Default" is 0, each other name its own number).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> names = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.value = intVal; return mask; }

        // An unknown name gets the next free number on its first use, and keeps it.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            int layer = names.IndexOf(layerName);
            if (layer < 0)
            {
                names.Add(layerName);
                layer = names.Count - 1;
            }
            return layer;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Count ? names[layer] : "";
        }
    }
}
