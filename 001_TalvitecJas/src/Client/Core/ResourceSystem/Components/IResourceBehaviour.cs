/*
 * Holds a list of resource components and finds one by type through TryGet's out parameter.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Core.ResourceSystem.Components
{
    public interface IResourceBehaviour
    {
        List<IResourceComponent> Components { get; }
        bool TryGet<T>(out T component) where T : IResourceComponent;
    }
}
