// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer property overrides, kept as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        public void Clear() => m_Values.Clear();

        public void SetVector(int nameID, Vector4 value) => m_Values[nameID] = value;

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);

        /// <summary>
        /// A value set by SetColor gives Vector4.zero here, because a lookup matches only the
        /// stored type; Unity keeps colors as vectors, so its GetVector returns a set color.
        /// </summary>
        public Vector4 GetVector(int nameID) => m_Values.TryGetValue(nameID, out var v) && v is Vector4 r ? r : Vector4.zero;

        public void SetFloat(int nameID, float value) => m_Values[nameID] = value;

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);

        public float GetFloat(int nameID) => m_Values.TryGetValue(nameID, out var v) && v is float r ? r : 0f;

        public void SetColor(int nameID, Color value) => m_Values[nameID] = value;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);

        public Color GetColor(int nameID) => m_Values.TryGetValue(nameID, out var v) && v is Color r ? r : Color.clear;

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.m_Values.Clear();
            foreach (var pair in m_Values) other.m_Values[pair.Key] = pair.Value;
        }
    }
}
