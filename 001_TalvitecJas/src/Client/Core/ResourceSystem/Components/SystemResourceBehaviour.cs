/*
 * Plain C# IResourceBehaviour whose Components list starts empty and is filled by callers.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public class SystemResourceBehaviour : IResourceBehaviour
    {
        public bool TryGet<T>(out T component) where T : IResourceComponent
        {
            var type = typeof(T);
            foreach (var resourceComponentBase in Components)
            {
                // Matches the exact runtime type only, as ResourceBehaviour does, and returns the
                // first hit.
                if (resourceComponentBase.GetType() == type)
                {
                    component = (T) resourceComponentBase;
                    return true;
                }
            }

            component = default;
            return false;
        }

        public List<IResourceComponent> Components { get; } = new List<IResourceComponent>();
    }
}
