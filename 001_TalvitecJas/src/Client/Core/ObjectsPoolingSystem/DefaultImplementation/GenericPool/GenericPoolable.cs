/*
 * A pool item that is its own target: Target returns the item and ignores sets, and Dispose runs
 * PreDispose before raising OnDispose with the item.
 */
using System;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.GenericPool
{
    public class GenericPoolable : IPoolable
    {
        public object Target {
            get => this;
            set { }
        }
        
        public event Action<IPoolable> OnDispose;

        protected virtual void PreDispose()
        {}

        public void Dispose()
        {
            // Subclass cleanup runs before OnDispose listeners are notified.
            PreDispose();
            OnDispose?.Invoke(this);
        }

        public virtual void Use()
        {}
    }
}
