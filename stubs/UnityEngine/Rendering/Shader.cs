// Stand-in for UnityEngine.Shader: a named shader and the global shader state (keywords and properties, kept as plain state).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();
        private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader() { }

        /// <summary>
        /// Any name gives a shader here, created on first request and reused after, unlike Unity,
        /// which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out var shader)) s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1;
                return id;
            }
        }

        public static void EnableKeyword(string keyword) => s_GlobalKeywords.Add(keyword);

        public static void DisableKeyword(string keyword) => s_GlobalKeywords.Remove(keyword);

        public static void SetGlobalFloat(string name, float value) => s_Globals[PropertyToID(name)] = value;

        public static void SetGlobalFloat(int nameID, float value) => s_Globals[nameID] = value;

        public static void SetGlobalVector(string name, Vector4 value) => s_Globals[PropertyToID(name)] = value;

        public static void SetGlobalVector(int nameID, Vector4 value) => s_Globals[nameID] = value;

        public static void SetGlobalMatrix(string name, Matrix4x4 value) => s_Globals[PropertyToID(name)] = value;

        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) => s_Globals[nameID] = value;

        public static void SetGlobalTexture(string name, Texture value) => s_Globals[PropertyToID(name)] = value;

        public static void SetGlobalTexture(int nameID, Texture value) => s_Globals[nameID] = value;

        public static void SetGlobalVectorArray(string name, List<Vector4> values) => s_Globals[PropertyToID(name)] = values.ToArray();

        public static void SetGlobalVectorArray(string name, Vector4[] values) => s_Globals[PropertyToID(name)] = values;

        public static void SetGlobalVectorArray(int nameID, Vector4[] values) => s_Globals[nameID] = values;

        public static void SetGlobalVectorArray(int nameID, List<Vector4> values) => s_Globals[nameID] = values.ToArray();
    }
}
