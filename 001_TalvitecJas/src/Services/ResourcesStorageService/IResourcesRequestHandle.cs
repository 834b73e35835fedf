/*
 * A resource holder that gives the list of assets a request returned.
 */
using System.Collections.Generic;

namespace Services.ResourcesStorageService
{
    public interface IResourcesRequestHandle<T> : IResourceHolder
    {
        IList<T> Value { get; }
    }
}
