using System;
using System.Collections.Concurrent;

namespace Talvitec.Meta.Engine.Commons.Serialization
{
    /// <summary>
    /// Names a type by its full name and finds it again among the loaded assemblies. Both sides
    /// must have the type loaded under the same name.
    /// </summary>
    public sealed class DefaultTypeRegistry : ITypeRegistry
    {
        private readonly ConcurrentDictionary<string, Type> _types = new ConcurrentDictionary<string, Type>();

        public string GetSerializationNameOfType(Type type)
        {
            Ensure.NotNull(type, nameof(type));
            _types.TryAdd(type.FullName, type);
            return type.FullName;
        }

        public Type GetTypeBySerializationName(string name)
        {
            Ensure.NotBlank(name, nameof(name));
            return _types.GetOrAdd(name, FindType);
        }

        private static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(name, false);
                if (type != null) return type;
            }

            throw new MetaEngineException($"Unknown serialized type '{name}'");
        }
    }
}
