/*
 * Nothing is reused here: each GetItem call returns a new instance from Activator.CreateInstance.
 */
using System;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System
{
    public class SimpleUniversalPool : IUniversalPool
    {
        public T GetItem<T>() where T : class, IPoolable, new()
        {
            return Activator.CreateInstance<T>();
        }
    }
}
