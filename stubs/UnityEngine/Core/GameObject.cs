// Stand-in for UnityEngine.GameObject: a named, activatable holder of components with a Transform; new objects join the
// scene (EngineLoop), and activating one sends Awake/OnEnable to its scripts, deactivating sends OnDisable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        // An asset (a prefab loaded from Resources) or an object being cloned: outside the scene, never awake.
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            EngineLoop.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            m_Transform = new Transform();
            Attach(m_Transform);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy => !m_IsAsset && !m_Destroyed && ActiveInTree;

        internal bool ActiveInTree
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                ReplaceTransform((Transform)Activator.CreateInstance(componentType, true));
                return m_Transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            if (component is MonoBehaviour mb) EngineLoop.UpdateState(mb);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour mb) EngineLoop.Track(mb);
            if (component is IEngineUpdate) EngineLoop.TrackEngine(component);
        }

        internal void ReplaceTransform(Transform replacement)
        {
            var old = m_Transform;
            replacement.m_GameObject = this;
            replacement.CopyFrom(old);
            m_Components[m_Components.IndexOf(old)] = replacement;
            m_Transform = replacement;
            old.m_Destroyed = true;
        }

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);

        public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type && !c.m_Destroyed);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            component = GetComponent(type);
            return component != null;
        }

        public T[] GetComponents<T>() => Own(typeof(T)).Cast<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(Own(typeof(T)).Cast<T>());
        }

        public Component[] GetComponents(Type type) => Own(type).ToArray();

        private IEnumerable<Component> Own(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToList();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
            => InChildren(type, includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(InChildren(typeof(T), includeInactive).Cast<T>());
        }

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();

        private IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            Collect(m_Transform, type, includeInactive, result);
            return result;
        }

        private static void Collect(Transform t, Type type, bool includeInactive, List<Component> result)
        {
            var go = t.m_GameObject;
            if (!includeInactive && !go.ActiveInTree) return;
            result.AddRange(go.Own(type));
            foreach (var child in t.m_Children.ToArray()) Collect(child, type, includeInactive, result);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => InParents(typeof(T), includeInactive).Cast<T>().FirstOrDefault();

        public Component GetComponentInParent(Type type) => InParents(type, false).FirstOrDefault();

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive) => InParents(typeof(T), includeInactive).Cast<T>().ToArray();

        private IEnumerable<Component> InParents(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.ActiveInTree) result.AddRange(t.m_GameObject.Own(type));
            return result;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            var found = false;
            foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
            {
                Messages.Invoke(mb, methodName, value, true, out var has);
                found |= has;
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);

        /// <summary>
        /// options is ignored and a missing receiver is never reported, unlike Unity, which logs an
        /// error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>())
                Messages.Invoke(mb, methodName, parameter, true, out _);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                var rootName = path.Split('/')[0];
                foreach (var root in EngineLoop.RootGameObjects())
                {
                    if (root.name != rootName || !root.activeInHierarchy) continue;
                    var rest = path.Length > rootName.Length ? path.Substring(rootName.Length + 1) : string.Empty;
                    var found = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return EngineLoop.AllGameObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }
}
