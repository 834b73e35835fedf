// Stand-in for UnityEngine.Rendering.VolumeProfile: the effects (VolumeComponents) a Volume applies.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (var c in components)
                if (c is T t)
                {
                    component = t;
                    return true;
                }
            component = null;
            return false;
        }

        /// <summary>
        /// overrides is ignored, and a second component of the same type is added, unlike Unity,
        /// which throws on a duplicate.
        /// </summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent
        {
            var component = CreateInstance<T>();
            components.Add(component);
            return component;
        }

        public bool Has<T>() where T : VolumeComponent => TryGet<T>(out _);
    }
}
