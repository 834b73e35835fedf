/*
 * A pool that creates each item of T through its parameterless constructor and returns the new
 * item through the ref parameter as its IPoolable.
 */
using System;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.GenericPool
{
    public class GenericPool<T> : AbstractPool<T>
        where T : class, IPoolable, new()
    {
        protected override T CustomCreateItem(ref IPoolable poolable)
        {
            var item = Activator.CreateInstance<T>();
            poolable = item;

            return item;
        }
    }
}
