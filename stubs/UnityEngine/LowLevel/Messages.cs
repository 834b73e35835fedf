// Stand-in helper for Unity's script messages: finds a method by name on a script's class (any visibility, up the class
// chain) and calls it; an exception in it is logged, as Unity does, and the loop goes on.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine.LowLevel
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly ConcurrentDictionary<(Type, string, bool), MethodInfo> s_Cache = new ConcurrentDictionary<(Type, string, bool), MethodInfo>();

        public static object Send(Object target, string name) => Invoke(target, name, null, false, out _);

        public static object Invoke(Object target, string name, object value, bool allowArgument, out bool found)
        {
            var method = s_Cache.GetOrAdd((target.GetType(), name, allowArgument), k => Lookup(k.Item1, k.Item2, k.Item3));
            found = method != null;
            if (method == null) return null;
            try
            {
                return method.GetParameters().Length == 0 ? method.Invoke(target, null) : method.Invoke(target, new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo Lookup(Type type, string name, bool allowArgument)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var count = m.GetParameters().Length;
                    if (count == 0 || (allowArgument && count == 1)) return m;
                }
            }
            return null;
        }
    }
}
