using System;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.Exceptions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.UnityObjectsPool
{
    /// <summary>
    /// Default implementation of the IPoolable interface for the Unity components.
    /// How to use:
    /// 1. Create new component, that inherits from this
    /// 2. Override PreDispose method for redefine this object mono-flow behavior
    /// 3. Use this component when using IPoolable of UniversalPool
    /// </summary>
    public class UnityPoolableObject : MonoBehaviour, IPoolable
    {
        public object Target { get; set; }

        public event Action<IPoolable> OnDispose;

        /// <summary>
        /// PreDispose is the last method of the dispose logic before disposing itself (before invoking OnDispose).
        /// Use it for redefine the last psycho logic of this object. Or leave it like this.
        /// </summary>
        protected virtual void PreDispose()
        {
        }

        /// <summary>
        /// PreDispose always runs before the OnDispose subscribers.
        /// </summary>
        public void Dispose()
        {
            PreDispose();
            // With no subscribers, only PreDispose takes effect.
            OnDispose?.Invoke(this);
        }

        public virtual void Use()
        {
        }

        /* Dispose-related method */
        public static void DisposeAny(Object target)
        {
            // Unity's overloaded == makes destroyed objects count as null here as well.
            if (target == null)
            {
                throw new PoolableException(null, "Unity Object dispose exception. Target can not be null");
            }

            // Objects that implement IPoolable dispose themselves directly.
            if (target is IPoolable poolable)
            {
                poolable.Dispose();
                return;
            }

            if (target is GameObject gameObject)
            {
                // The GameObject must carry a UnityPoolableObject. Otherwise GetComponent returns
                // null and this call throws NullReferenceException.
                gameObject.GetComponent<UnityPoolableObject>().Dispose();
                return;
            }

            if (target is Component component)
            {
                // Same precondition: the component's GameObject must carry a UnityPoolableObject.
                component.GetComponent<UnityPoolableObject>().Dispose();
                return;
            }

            throw new PoolableException(null, "Unity Object dispose exception. Can't dispose object {0} of type {1}, cos it's niether {2} nor {3} or {4}",
                target, target.GetType().Name, typeof(IPoolable), typeof(GameObject), typeof(Component));
        }
    }
}
