// Stand-in for UnityEngine.Material: a shader and its property values and keywords, kept as plain state (nothing renders).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (var pair in source.m_Values) m_Values[pair.Key] = pair.Value;
            m_Keywords.UnionWith(source.m_Keywords);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        /// <summary>
        /// The offset is kept under its own property id, so no texture scale-offset vector sees it,
        /// unlike Unity, which stores it with the main texture.
        /// </summary>
        public Vector2 mainTextureOffset
        {
            get => Get("_MainTex_ST_Offset", Vector2.zero);
            set => m_Values[Shader.PropertyToID("_MainTex_ST_Offset")] = value;
        }

        private T Get<T>(string name, T fallback) => Get(Shader.PropertyToID(name), fallback);

        private T Get<T>(int id, T fallback) => m_Values.TryGetValue(id, out var v) && v is T t ? t : fallback;

        /// <summary>
        /// True here only once a value has been set for the id, unlike Unity, which asks whether
        /// the shader declares the property.
        /// </summary>
        public bool HasProperty(int nameID) => m_Values.ContainsKey(nameID);

        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));

        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);

        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);

        public void SetFloat(int nameID, float value) => m_Values[nameID] = value;

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);

        public float GetFloat(int nameID) => Get(nameID, 0f);

        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));

        public void SetInt(int nameID, int value) => m_Values[nameID] = (float)value;

        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);

        public int GetInt(int nameID) => (int)GetFloat(nameID);

        public int GetInt(string name) => GetInt(Shader.PropertyToID(name));

        public void SetColor(int nameID, Color value) => m_Values[nameID] = value;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);

        public Color GetColor(int nameID) => Get(nameID, Color.white);

        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));

        public void SetVector(int nameID, Vector4 value) => m_Values[nameID] = value;

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);

        public Vector4 GetVector(int nameID) => Get(nameID, Vector4.zero);

        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));

        public void SetTexture(int nameID, Texture value) => m_Values[nameID] = value;

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);

        public Texture GetTexture(int nameID) => Get<Texture>(nameID, null);

        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));

        public void SetFloatArray(int nameID, float[] values) => m_Values[nameID] = values;

        public void SetFloatArray(string name, float[] values) => SetFloatArray(Shader.PropertyToID(name), values);

        public void SetVectorArray(int nameID, Vector4[] values) => m_Values[nameID] = values;

        public void SetVectorArray(string name, Vector4[] values) => SetVectorArray(Shader.PropertyToID(name), values);
    }
}
