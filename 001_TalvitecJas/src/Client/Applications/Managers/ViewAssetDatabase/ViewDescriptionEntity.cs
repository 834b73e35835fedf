/*
 * Gathers the ViewDescriptionComponent instances on its own GameObject into a read-only map keyed
 * by each component's Id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ViewDescriptionEntity : MonoBehaviour
    {
        private Dictionary<string, ViewDescriptionComponent> _components;
        public IReadOnlyDictionary<string, ViewDescriptionComponent> Components
        {
            get
            {
                // The map is built on first access and then cached, so components added or removed
                // later are not seen. Dictionary.Add throws ArgumentException if two components
                // share an Id.
                if (_components is null)
                {
                    var components = GetComponents<ViewDescriptionComponent>();
                    _components = new Dictionary<string, ViewDescriptionComponent>(components.Length);

                    foreach (var component in components)
                    {
                        _components.Add(component.Id, component);
                    }
                }

                return _components;
            }
        }
    }
}
