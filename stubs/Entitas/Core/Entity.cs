// Stand-in for Entitas.Entity: the base class of every generated entity. Components sit in an array by
// index; a removed or replaced component goes back to its index's pool, which CreateComponent draws on.
using System;
using System.Collections.Generic;
using System.Text;

namespace Entitas
{
    public class Entity : IEntity
    {
        public event EntityComponentChanged OnComponentAdded;
        public event EntityComponentChanged OnComponentRemoved;
        public event EntityComponentReplaced OnComponentReplaced;
        public event EntityEvent OnEntityReleased;
        public event EntityEvent OnDestroyEntity;

        int _creationIndex;
        bool _isEnabled;
        int _totalComponents;
        IComponent[] _components;
        Stack<IComponent>[] _componentPools;
        ContextInfo _contextInfo;
        IAERC _aerc;

        IComponent[] _componentsCache;
        int[] _componentIndicesCache;
        string _toStringCache;

        public int totalComponents => _totalComponents;
        public int creationIndex => _creationIndex;
        public bool isEnabled => _isEnabled;
        public Stack<IComponent>[] componentPools => _componentPools;
        public ContextInfo contextInfo => _contextInfo;
        public IAERC aerc => _aerc;
        public int retainCount => _aerc.retainCount;

        public void Initialize(int creationIndex, int totalComponents, Stack<IComponent>[] componentPools, ContextInfo contextInfo = null, IAERC aerc = null)
        {
            Reactivate(creationIndex);
            _totalComponents = totalComponents;
            _components = new IComponent[totalComponents];
            _componentPools = componentPools;
            _contextInfo = contextInfo ?? createDefaultContextInfo();
            _aerc = aerc ?? new SafeAERC(this);
        }

        ContextInfo createDefaultContextInfo()
        {
            var componentNames = new string[_totalComponents];
            for (int i = 0; i < componentNames.Length; i++)
            {
                componentNames[i] = i.ToString();
            }

            return new ContextInfo("No Context", componentNames, null);
        }

        public void Reactivate(int creationIndex)
        {
            _creationIndex = creationIndex;
            _isEnabled = true;
        }

        public void AddComponent(int index, IComponent component)
        {
            if (!_isEnabled)
            {
                // Every guard in this stub throws a plain EntitasException, where Entitas throws
                // dedicated subclasses, for instance for a disabled entity or a component that is
                // already there; a catch of EntitasException still sees them.
                throw new EntitasException("Cannot add component '" + componentName(index) + "' to " + this + "!",
                    "The entity is destroyed: it is no longer enabled.");
            }

            if (HasComponent(index))
            {
                throw new EntitasException("Cannot add component '" + componentName(index) + "' to " + this + "!",
                    "The entity already has a component at index " + index + ". Use ReplaceComponent().");
            }

            _components[index] = component;
            clearCaches();
            OnComponentAdded?.Invoke(this, index, component);
        }

        public void RemoveComponent(int index)
        {
            if (!_isEnabled)
            {
                throw new EntitasException("Cannot remove component '" + componentName(index) + "' from " + this + "!",
                    "The entity is destroyed: it is no longer enabled.");
            }

            if (!HasComponent(index))
            {
                throw new EntitasException("Cannot remove component '" + componentName(index) + "' from " + this + "!",
                    "The entity has no component at index " + index + ".");
            }

            replaceComponent(index, null);
        }

        public void ReplaceComponent(int index, IComponent component)
        {
            if (!_isEnabled)
            {
                throw new EntitasException("Cannot replace component '" + componentName(index) + "' on " + this + "!",
                    "The entity is destroyed: it is no longer enabled.");
            }

            if (HasComponent(index))
            {
                replaceComponent(index, component);
            }
            else if (component != null)
            {
                AddComponent(index, component);
            }
        }

        void replaceComponent(int index, IComponent replacement)
        {
            var previousComponent = _components[index];
            if (replacement != previousComponent)
            {
                _components[index] = replacement;
                _componentsCache = null;
                if (replacement != null)
                {
                    OnComponentReplaced?.Invoke(this, index, previousComponent, replacement);
                }
                else
                {
                    _componentIndicesCache = null;
                    _toStringCache = null;
                    OnComponentRemoved?.Invoke(this, index, previousComponent);
                }

                GetComponentPool(index).Push(previousComponent);
            }
            else
            {
                OnComponentReplaced?.Invoke(this, index, previousComponent, replacement);
            }
        }

        public IComponent GetComponent(int index)
        {
            if (!HasComponent(index))
            {
                throw new EntitasException("Cannot get component '" + componentName(index) + "' from " + this + "!",
                    "The entity has no component at index " + index + ".");
            }

            return _components[index];
        }

        public IComponent[] GetComponents()
        {
            if (_componentsCache == null)
            {
                var components = new List<IComponent>();
                foreach (var component in _components)
                {
                    if (component != null)
                    {
                        components.Add(component);
                    }
                }

                _componentsCache = components.ToArray();
            }

            return _componentsCache;
        }

        public int[] GetComponentIndices()
        {
            if (_componentIndicesCache == null)
            {
                var indices = new List<int>();
                for (int i = 0; i < _components.Length; i++)
                {
                    if (_components[i] != null)
                    {
                        indices.Add(i);
                    }
                }

                _componentIndicesCache = indices.ToArray();
            }

            return _componentIndicesCache;
        }

        public bool HasComponent(int index) => _components[index] != null;

        public bool HasComponents(int[] indices)
        {
            foreach (var index in indices)
            {
                if (_components[index] == null)
                {
                    return false;
                }
            }

            return true;
        }

        public bool HasAnyComponent(int[] indices)
        {
            foreach (var index in indices)
            {
                if (_components[index] != null)
                {
                    return true;
                }
            }

            return false;
        }

        public void RemoveAllComponents()
        {
            _toStringCache = null;
            for (int i = 0; i < _components.Length; i++)
            {
                if (_components[i] != null)
                {
                    replaceComponent(i, null);
                }
            }
        }

        public Stack<IComponent> GetComponentPool(int index)
        {
            var componentPool = _componentPools[index];
            if (componentPool == null)
            {
                componentPool = new Stack<IComponent>();
                _componentPools[index] = componentPool;
            }

            return componentPool;
        }

        public IComponent CreateComponent(int index, Type type)
        {
            var componentPool = GetComponentPool(index);
            return componentPool.Count > 0 ? componentPool.Pop() : (IComponent)Activator.CreateInstance(type);
        }

        public T CreateComponent<T>(int index) where T : new()
        {
            var componentPool = GetComponentPool(index);
            return componentPool.Count > 0 ? (T)componentPool.Pop() : new T();
        }

        public void Retain(object owner)
        {
            _aerc.Retain(owner);
            _toStringCache = null;
        }

        public void Release(object owner)
        {
            _aerc.Release(owner);
            _toStringCache = null;
            if (_aerc.retainCount == 0)
            {
                OnEntityReleased?.Invoke(this);
            }
        }

        /// <summary>
        /// Asks the owning context to destroy this entity; the context removes every component and
        /// then lets the entity go once no owner retains it.
        /// </summary>
        public void Destroy()
        {
            if (!_isEnabled)
            {
                throw new EntitasException("Cannot destroy " + this + "!", "The entity is already destroyed.");
            }

            OnDestroyEntity?.Invoke(this);
        }

        public void InternalDestroy()
        {
            _isEnabled = false;
            RemoveAllComponents();
            OnComponentAdded = null;
            OnComponentReplaced = null;
            OnComponentRemoved = null;
            OnDestroyEntity = null;
        }

        public void RemoveAllOnEntityReleasedHandlers()
        {
            OnEntityReleased = null;
        }

        void clearCaches()
        {
            _componentsCache = null;
            _componentIndicesCache = null;
            _toStringCache = null;
        }

        string componentName(int index)
        {
            var names = _contextInfo?.componentNames;
            return names != null && index >= 0 && index < names.Length ? names[index] : index.ToString();
        }

        /// <summary>
        /// This stub lists components by the context's component names, or by index without names.
        /// Entitas writes each component's type name instead, or the component's own ToString when
        /// its type overrides it.
        /// </summary>
        public override string ToString()
        {
            if (_toStringCache == null)
            {
                var sb = new StringBuilder();
                sb.Append("Entity_").Append(_creationIndex).Append("(");
                var indices = GetComponentIndices();
                for (int i = 0; i < indices.Length; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.Append(componentName(indices[i]));
                }

                sb.Append(")");
                _toStringCache = sb.ToString();
            }

            return _toStringCache;
        }
    }
}
