// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the layer names (Unity's built-in ones, plus any the
// player program names).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        private static readonly string[] s_Layers = new string[32];

        private int m_Mask;

        static LayerMask()
        {
            Array.Copy(s_Names, s_Layers, s_Names.Length);
        }

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>Names a layer (the project's layers are set in the editor; the player program names them here).</summary>
        public static void SetLayerName(int layer, string name) => s_Layers[layer] = name;

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Layers[layer] ?? string.Empty : string.Empty;

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var name in layerNames)
            {
                var layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
