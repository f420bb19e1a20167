// Stand-in for the Unity engine's LayerMask and layer table: built-in layers, others numbered on first use.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A bit mask of layers. Layer names: Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5; any
    /// other name gets the next free user layer (8..31) the first time it is asked for, and keeps it.
    /// </summary>
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static int nextUserLayer = 8;

        private int mask;

        /// <summary>The mask bits.</summary>
        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        /// <summary>The mask as an int.</summary>
        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        /// <summary>An int as a mask.</summary>
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.mask = intVal;
            return m;
        }

        /// <summary>The layer number of the name (see the class summary); -1 for null/empty or a full table.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int layer;
            if (layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            if (nextUserLayer > 31)
            {
                return -1;
            }
            layers[layerName] = nextUserLayer;
            return nextUserLayer++;
        }

        /// <summary>The name of the layer number, or "".</summary>
        public static string LayerToName(int layer)
        {
            foreach (KeyValuePair<string, int> kv in layers)
            {
                if (kv.Value == layer)
                {
                    return kv.Key;
                }
            }
            return "";
        }

        /// <summary>The mask with the named layers' bits set.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }
    }
}
