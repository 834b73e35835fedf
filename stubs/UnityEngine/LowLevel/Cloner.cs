// Stand-in for Unity's Instantiate: a deep copy through what Unity serializes. A GameObject is copied with its children and
// components; each serialized field is copied (public or [SerializeField] fields of the project's scripts, all fields of the
// engine's own components), references into the copied hierarchy point at the copies, others stay; a copied serializable
// class is told after it is read back (OnAfterDeserialize), as Unity's deserializer tells it. The copies join the scene
// only once complete, so Awake sees every field set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.LowLevel
{
    /// <summary>
    /// Copies by reflection rather than through Unity's serializer, so OnBeforeSerialize never runs
    /// and a copied component gets no OnAfterDeserialize, while Unity's Instantiate sends both.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            switch (original)
            {
                case GameObject go:
                    return CloneGameObject(go, parent, worldPositionStays, position, rotation, map);
                case Component c:
                    CloneGameObject(c.gameObject, parent, worldPositionStays, position, rotation, map);
                    return (Object)map[c];
            }
            var copy = (Object)Create(original.GetType());
            map[original] = copy;
            CopyFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) ScriptableObject.Awaken(so);
            return copy;
        }

        private static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays, Vector3? position,
            Quaternion? rotation, Dictionary<object, object> map)
        {
            var root = Build(original.transform, map);
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component src)) continue;
                CopyFields(src, pair.Value, map, 0);
                if (src is Behaviour b) ((Behaviour)pair.Value).enabledInternal(b.enabled);
            }
            root.name = original.name + "(Clone)";
            foreach (var go in map.Values.OfType<GameObject>())
            {
                go.m_IsAsset = false;
                EngineLoop.Register(go);
            }
            var t = root.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (parent.m_GameObject.m_IsAsset)
                    EngineLoop.Reparented(root);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else if (worldPositionStays && parent != null)
            {
                t.position = original.transform.position;
                t.rotation = original.transform.rotation;
            }
            EngineLoop.Refresh(root);
            return root;
        }

        private static GameObject Build(Transform src, Dictionary<object, object> map)
        {
            var srcGo = src.m_GameObject;
            var go = new GameObject(srcGo.name, true)
            {
                m_ActiveSelf = srcGo.m_ActiveSelf,
                tag = srcGo.tag,
                layer = srcGo.layer,
                isStatic = srcGo.isStatic,
            };
            map[srcGo] = go;
            if (src.GetType() != typeof(Transform)) go.ReplaceTransform((Transform)Create(src.GetType()));
            map[src] = go.transform;
            go.transform.localPosition = src.localPosition;
            go.transform.localRotation = src.localRotation;
            go.transform.localScale = src.localScale;
            foreach (var component in srcGo.m_Components.ToArray())
            {
                if (component is Transform || component.m_Destroyed) continue;
                var copy = (Component)Create(component.GetType());
                go.Attach(copy);
                map[component] = copy;
            }
            foreach (var child in src.m_Children.ToArray())
            {
                var childGo = Build(child, map);
                childGo.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childGo.transform);
            }
            return go;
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

        private static bool IsEngineBase(Type t)
            => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
               || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(GameObject);

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            if (f.IsDefined(typeof(SerializeReference), true)) return true;
            if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            // Jagged arrays and lists of lists pass here, though Unity does not serialize nested
            // containers.
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(type.GetGenericArguments()[0]);
            if (type.Assembly == typeof(Object).Assembly) return true;
            if (type.IsAbstract || type.IsInterface || type.Assembly == typeof(object).Assembly) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null value stays null, while Unity's serializer fills a null field of a plain
            // serializable class with a new instance.
            if (value == null) return null;
            var type = value.GetType();
            // Structs are returned whole, so a serializable struct's list or class fields stay
            // shared with the original, while Unity copies them.
            if (type.IsValueType || value is string) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Object) return value;
            if (depth >= MaxDepth || value is Delegate) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            var result = Create(type);
            // The map makes repeated references to one serializable object share one copy; outside
            // SerializeReference, Unity gives each field its own copy.
            map[value] = result;
            CopyFields(value, result, map, depth + 1);
            (result as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return result;
        }
    }
}
