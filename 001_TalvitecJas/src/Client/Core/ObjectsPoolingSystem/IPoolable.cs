/*
 * Pooled item contract with Use and Dispose calls, an OnDispose event and a settable Target
 * object.
 */
using System;

namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem
{
    public interface IPoolable
    {
        object Target { get; set; }
        event Action<IPoolable> OnDispose;
        void Dispose();
        void Use();
    }
}
