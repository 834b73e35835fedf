// Stand-in for UnityEngine.Resources: assets by path under the Resources folder (RootFolder; by default the nearest
// 001_TalvitecJas/Resources above the working or program directory). A ScriptableObject loads from a JSON file
// (field name -> value; a string stands for an asset path where the field holds an engine object; "m_Script" names
// the asset's own class, which loads where a base class or an interface of it is asked for), a TextAsset from a
// text file. Prefabs and art are not shipped: a prefab is a blank placeholder GameObject with the requested
// component (and the components and children a PATH.prefab.json description names; a field value "./child" names
// one of its children, "../sibling" one described before it beside it, "." the object itself), each serialized
// Component/GameObject field filled with a blank child named after the field; sprites and textures are blank assets.
// A loaded asset is kept, so the same path gives the same object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public static class Resources
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxPlaceholderDepth = 3;

        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();
        private static string s_RootFolder;

        /// <summary>The prefab object whose component is being filled from its description.</summary>
        private static GameObject s_Describing;

        /// <summary>The folder that Resources paths are relative to. The player sets it.</summary>
        public static string RootFolder
        {
            get => s_RootFolder ??= FindDefaultRoot();
            set
            {
                s_RootFolder = value;
                s_Loaded.Clear();
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (s_Loaded.TryGetValue(key, out var cached) && cached) return cached;
            var asset = LoadUncached(path, systemTypeInstance);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }

        /// <summary>The assets of type T in the folder at path (one per file there).</summary>
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        private static Object[] LoadAll(string path, Type type)
        {
            var folder = RootFolder == null ? null : Path.Combine(RootFolder, path);
            if (folder == null || !Directory.Exists(folder)) return new Object[0];
            // A description's name is its file's without ".prefab.json" (gun_rifle.prefab.json names gun_rifle).
            return Directory.GetFiles(folder)
                .Select(file => Path.GetFileNameWithoutExtension(file.EndsWith(".prefab.json", StringComparison.Ordinal) ? Path.GetFileNameWithoutExtension(file) : file))
                .Distinct()
                .OrderBy(name => name, StringComparer.Ordinal)
                .Select(name => Load(path.TrimEnd('/') + "/" + name, type))
                .Where(asset => asset != null)
                .ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { m_Asset = Load<T>(path) };
            request.Complete();
            return request;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in EngineLoop.AllGameObjects())
            {
                if (go is T asGo) found.Add(asGo);
                found.AddRange(go.GetComponents<Component>().OfType<T>());
            }

            found.AddRange(EngineLoop.AllScriptableObjects().OfType<T>());
            found.AddRange(s_Loaded.Values.OfType<T>().Where(asset => asset && !found.Contains(asset)));
            return found.ToArray();
        }

        /// <summary>Forgets a loaded asset; the next Load of its path reads it again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in s_Loaded.Where(pair => ReferenceEquals(pair.Value, assetToUnload)).Select(pair => pair.Key).ToList())
                s_Loaded.Remove(key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            LowLevel.EngineLoop.NextFrame(operation.Complete);
            return operation;
        }

        /// <summary>The objects a scene description (Scenes/NAME.prefab.json) gives a loaded scene; null for a blank scene.</summary>
        internal static GameObject SceneDescription(string sceneName)
        {
            var path = "Scenes/" + sceneName;
            var file = FindFile(path);
            return file != null && file.EndsWith(".prefab.json", StringComparison.Ordinal) ? (GameObject)Load(path, typeof(GameObject)) : null;
        }

        /// <summary>
        /// An Addressables asset: as Load (also asked for by an interface of its class), but data that has no file is a
        /// blank instance instead of null.
        /// </summary>
        internal static Object LoadAddressable(string address, Type type)
        {
            if (!typeof(Object).IsAssignableFrom(type) && !type.IsInterface) return null;
            var asset = Load(address, type);
            if (asset != null || type.IsAbstract) return asset;
            var name = address.Substring(address.LastIndexOf('/') + 1);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var blank = (ScriptableObject)Activator.CreateInstance(type, true);
                blank.name = name;
                FillDefaults(blank, 0, null);
                ScriptableObject.Awaken(blank);
                asset = blank;
            }
            else if (type == typeof(TextAsset))
            {
                asset = new TextAsset(string.Empty) { name = name };
            }

            if (asset != null) s_Loaded[(address, type)] = asset;
            return asset;
        }

        internal static Object[] LoadAllAddressable(string label, Type type)
        {
            return typeof(Object).IsAssignableFrom(type) ? LoadAll(label, type) : new Object[0];
        }

        private static Object LoadUncached(string path, Type type)
        {
            var file = FindFile(path);
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if ((type.IsAbstract || type == typeof(ScriptableObject)) && ScriptOf(file) is Type script && type.IsAssignableFrom(script) && !script.IsAbstract)
                return Load(path, script);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return file == null || type.IsAbstract ? null : LoadScriptableObject(file, type, name);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && !file.EndsWith(".prefab.json", StringComparison.Ordinal)))
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
            var prefab = file != null && file.EndsWith(".prefab.json", StringComparison.Ordinal) ? file : null;
            if (type == typeof(GameObject) || type == typeof(Object))
                return Placeholder(name, null, prefab);
            if (typeof(Component).IsAssignableFrom(type))
                return type.IsAbstract ? null : Placeholder(name, type, prefab).GetComponent(type);
            if (type.IsAbstract) return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        private static string FindFile(string path)
        {
            if (RootFolder == null) return null;
            var full = Path.Combine(RootFolder, path);
            var folder = Path.GetDirectoryName(full);
            if (folder == null || !Directory.Exists(folder)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(folder, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
                   ?? (File.Exists(full) ? full : null);
        }

        /// <summary>The class a data file names as its own ("m_Script": "Full.Type.Name"); null where it names none.</summary>
        private static Type ScriptOf(string file)
        {
            if (file == null || !file.EndsWith(".json", StringComparison.Ordinal) || file.EndsWith(".prefab.json", StringComparison.Ordinal))
                return null;
            using (var document = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                return document.RootElement.ValueKind == JsonValueKind.Object && document.RootElement.TryGetProperty("m_Script", out var script)
                    ? FindType(script.GetString()) ?? throw new InvalidOperationException("Unknown class " + script.GetString() + " in " + file)
                    : null;
        }

        private static string FindDefaultRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "001_TalvitecJas", "Resources");
                    if (Directory.Exists(candidate)) return candidate;
                }

            return null;
        }

        private static ScriptableObject LoadScriptableObject(string file, Type type, string name)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            using (var document = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                Fill(asset, document.RootElement);
            FillDefaults(asset, 0, null);
            ScriptableObject.Awaken(asset);
            return asset;
        }

        /// <summary>
        /// A blank GameObject asset with the requested component and, when a prefab description ships
        /// (PATH.prefab.json: {"components": ["Full.Type.Name" or {"type": "Full.Type.Name", field: value}, ...],
        /// "children": [{"name": "child", "components": [...], "children": [...]}, ...]}, and where an object of a
        /// 3D view or scene is placed, turned, sized or layered: "position": {"x": .., "y": .., "z": ..}, "rotation": {..} (Euler
        /// angles), "scale": {..}, "layer": N), what
        /// it describes.
        /// </summary>
        private static GameObject Placeholder(string name, Type componentType, string prefabFile)
        {
            var go = new GameObject(name, true);
            if (prefabFile != null)
            {
                using (var document = JsonDocument.Parse(File.ReadAllText(prefabFile)))
                    Describe(go, document.RootElement, prefabFile);
            }

            if (componentType != null && go.GetComponent(componentType) == null) go.AddComponent(componentType);
            foreach (var component in go.GetComponentsInChildren<Component>(true)) FillDefaults(component, 0, component.gameObject);
            return go;
        }

        /// <summary>
        /// Children are described first, so a field value "./child/path" names that object of the prefab, "." the
        /// described object itself (or its component of the field's type).
        /// </summary>
        private static void Describe(GameObject go, JsonElement description, string prefabFile)
        {
            if (description.TryGetProperty("position", out var position)) go.transform.localPosition = (Vector3)Convert(position, typeof(Vector3));
            if (description.TryGetProperty("rotation", out var rotation)) go.transform.localEulerAngles = (Vector3)Convert(rotation, typeof(Vector3));
            if (description.TryGetProperty("scale", out var scale)) go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3));
            if (description.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (description.TryGetProperty("children", out var children))
                foreach (var entry in children.EnumerateArray())
                {
                    var child = new GameObject(entry.TryGetProperty("name", out var childName) ? childName.GetString() : "GameObject", true);
                    child.transform.m_Parent = go.transform;
                    go.transform.m_Children.Add(child.transform);
                    Describe(child, entry, prefabFile);
                }

            if (description.TryGetProperty("components", out var components))
                foreach (var entry in components.EnumerateArray())
                {
                    var typeName = entry.ValueKind == JsonValueKind.String ? entry.GetString() : entry.GetProperty("type").GetString();
                    var type = FindType(typeName) ?? throw new InvalidOperationException("Unknown component type " + typeName + " in " + prefabFile);
                    s_Describing = go;
                    try
                    {
                        Fill(go.AddComponent(type), entry);
                    }
                    finally
                    {
                        s_Describing = null;
                    }
                }
        }

        private static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(name, false);
                if (type != null) return type;
            }

            return null;
        }

        /// <summary>The serialized fields of the project's classes; with <paramref name="engineFields"/> an engine component's too.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type, bool engineFields = false)
        {
            for (var t = type; t != null && (engineFields || t.Assembly != typeof(Object).Assembly) && t != typeof(object); t = t.BaseType)
                foreach (var field in t.GetFields(FieldFlags))
                    if (!field.IsNotSerialized && !field.IsLiteral && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType)
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
                        yield return field;
        }

        private static void Fill(object target, JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (var field in SerializedFields(target.GetType(), true))
                if (json.TryGetProperty(field.Name, out var value))
                    field.SetValue(target, Convert(value, field.FieldType));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object Convert(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, json.GetString(), true)
                    : Enum.ToObject(type, json.GetInt64());
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText(), type,
                    System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type) && s_Describing != null && json.ValueKind == JsonValueKind.String
                && (json.GetString() == "." || json.GetString().StartsWith("./", StringComparison.Ordinal) || json.GetString().StartsWith("../", StringComparison.Ordinal)))
            {
                var child = json.GetString() == "." ? s_Describing.transform
                    : json.GetString().StartsWith("../", StringComparison.Ordinal) ? s_Describing.transform.parent?.Find(json.GetString().Substring(3))
                    : s_Describing.transform.Find(json.GetString().Substring(2));
                return child == null ? null : type == typeof(GameObject) ? child.gameObject : child.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return json.ValueKind == JsonValueKind.String ? Load(json.GetString(), type) : null;
            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select(item => Convert(item, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (var i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in json.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0]));
                return list;
            }

            var instance = type.IsValueType ? Activator.CreateInstance(type) : Create(type);
            // A base class's private fields too (an AssetReferenceGameObject's GUID is its base AssetReference's).
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var field in t.GetFields(FieldFlags))
                    if (!field.IsStatic && json.TryGetProperty(field.Name, out var value))
                        field.SetValue(instance, Convert(value, field.FieldType));
            (instance as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return instance;
        }

        /// <summary>
        /// What Unity's deserializer leaves where the data has nothing: empty strings, arrays and lists, new
        /// serializable objects; in a placeholder prefab a Component field takes the component of its type that the
        /// description put on the same object, else (like a GameObject field) a blank child.
        /// </summary>
        private static void FillDefaults(object target, int depth, GameObject owner)
        {
            if (depth > MaxPlaceholderDepth) return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                var serializableClass = !type.IsValueType && !typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                                        && type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false);
                if (field.GetValue(target) is object existing && !(existing is Object engineObject && !engineObject))
                {
                    if (serializableClass) FillDefaults(existing, depth + 1, owner);
                    continue;
                }

                object value = null;
                if (type == typeof(string)) value = string.Empty;
                else if (type.IsArray && type.GetArrayRank() == 1) value = Array.CreateInstance(type.GetElementType(), 0);
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
                else if (owner != null && type == typeof(GameObject)) value = BlankChild(owner, field.Name, null, depth);
                else if (owner != null && typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type)
                         && owner.GetComponent(type) is Component sibling && !ReferenceEquals(sibling, target))
                    value = sibling;
                else if (owner != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    value = BlankChild(owner, field.Name, type, depth);
                else if (serializableClass)
                {
                    value = Create(type);
                    FillDefaults(value, depth + 1, owner);
                }

                if (value != null) field.SetValue(target, value);
            }
        }

        private static object BlankChild(GameObject owner, string name, Type componentType, int depth)
        {
            var child = new GameObject(name, true);
            child.transform.m_Parent = owner.transform;
            owner.transform.m_Children.Add(child.transform);
            if (componentType == null) return child;
            var component = child.AddComponent(componentType);
            FillDefaults(component, depth + 1, child);
            return component;
        }

        private static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
