// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.JSONDeserialization: builds the task tree that a behavior
// keeps serialized with its object. The tree is JSON: {"type": "Full.Task.Type", field: value, ..., "children": [...]};
// a field takes its task's serialized value (a shared variable its value, or {"name": N} the behavior's variable N; an
// object field "./child/path" below the behavior's object or "." the object itself; a struct {field: value, ...}), and a
// parent task's children follow in order.
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    internal static class JSONDeserialization
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Reads this stub's own JSON layout and returns the root task, whereas Behavior Designer's
        /// Load takes TaskSerializationData and fills a BehaviorSource.
        /// </summary>
        public static Task Load(string json, Behavior owner)
        {
            using (var document = JsonDocument.Parse(json))
            {
                return ReadTask(document.RootElement, owner);
            }
        }

        private static Task ReadTask(JsonElement json, Behavior owner)
        {
            var typeName = json.GetProperty("type").GetString();
            // A type name that no loaded assembly has throws here, whereas Behavior Designer puts
            // an UnknownTask (or UnknownParentTask) in the task's place.
            var type = FindType(typeName) ?? throw new InvalidOperationException("Unknown task type " + typeName);
            var task = (Task)Activator.CreateInstance(type, true);
            task.Bind(owner);
            for (var t = type; t != typeof(Task) && t != typeof(ParentTask); t = t.BaseType)
            {
                foreach (var field in t.GetFields(FieldFlags))
                {
                    if (json.TryGetProperty(field.Name, out var value))
                    {
                        field.SetValue(task, Convert(value, field.FieldType, owner));
                    }
                }
            }

            if (task is ParentTask parent && json.TryGetProperty("children", out var children))
            {
                foreach (var child in children.EnumerateArray())
                {
                    parent.children.Add(ReadTask(child, owner));
                }
            }

            return task;
        }

        private static object Convert(JsonElement json, Type type, Behavior owner)
        {
            if (typeof(SharedVariable).IsAssignableFrom(type))
            {
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("name", out var name))
                {
                    // A named variable is the behavior's one variable of that name, which every task naming it shares.
                    var shared = owner.GetVariable(name.GetString());
                    if (shared == null)
                    {
                        shared = (SharedVariable)Activator.CreateInstance(type, true);
                        owner.SetVariable(name.GetString(), shared);
                    }

                    return shared;
                }

                var variable = (SharedVariable)Activator.CreateInstance(type, true);
                var valueType = type;
                while (!valueType.IsGenericType || valueType.GetGenericTypeDefinition() != typeof(SharedVariable<>))
                {
                    valueType = valueType.BaseType;
                }

                variable.SetValue(Convert(json, valueType.GetGenericArguments()[0], owner));
                return variable;
            }

            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                var path = json.GetString();
                var target = path == "." ? owner.transform : owner.transform.Find(path.Substring(2));
                return target == null ? null : type == typeof(GameObject) ? target.gameObject : target.GetComponent(type);
            }

            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select(item => Convert(item, type.GetElementType(), owner)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (var i = 0; i < items.Length; i++)
                {
                    array.SetValue(items[i], i);
                }

                return array;
            }

            if (type.IsEnum)
            {
                return Enum.Parse(type, json.GetString(), true);
            }

            if (type.IsValueType && json.ValueKind == JsonValueKind.Object)
            {
                // A serialized struct (a condition case): its fields as named, the others left at their defaults.
                var value = Activator.CreateInstance(type);
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (json.TryGetProperty(field.Name, out var fieldValue))
                    {
                        field.SetValue(value, Convert(fieldValue, field.FieldType, owner));
                    }
                }

                return value;
            }

            if (type == typeof(string))
            {
                return json.GetString();
            }

            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }

            return System.Convert.ChangeType(json.GetRawText(), type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(name, false);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
