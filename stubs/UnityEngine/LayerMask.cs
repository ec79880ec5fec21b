// Stand-in for UnityEngine's LayerMask: layer names to numbers ("Default" is 0, each other name its own number).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> names = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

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
    }
}
