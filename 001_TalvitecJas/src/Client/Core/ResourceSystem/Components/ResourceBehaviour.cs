/*
 * MonoBehaviour that exposes its Inspector-assigned resource components and finds one of them by
 * exact type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public class ResourceBehaviour : MonoBehaviour, IResourceBehaviour
    {
        [SerializeField]
        private List<BaseResourceComponent> components;
        private List<IResourceComponent> _innerComponents;

        public List<IResourceComponent> Components
        {
            get
            {
                // The serialized list is copied only on first access, so later changes to the
                // serialized field do not show up in Components.
                if (_innerComponents == null)
                {
                    _innerComponents = new List<IResourceComponent>();
                    _innerComponents.AddRange(components);
                }

                return _innerComponents;
            }
        }

        public bool TryGet<T>(out T component) where T : IResourceComponent
        {
            var type = typeof(T);
            foreach (var resourceComponentBase in Components)
            {
                // Matches the exact type only, so a subclass of T is never returned; the first
                // matching entry wins.
                if (resourceComponentBase.GetType() == type)
                {
                    component = (T) resourceComponentBase;
                    return true;
                }
            }

            component = default;
            return false;
        }
    }
}
