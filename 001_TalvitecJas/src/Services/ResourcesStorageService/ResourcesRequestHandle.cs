/*
 * Handle for a batch of assets loaded together. It keeps the typed list and, built once in the
 * constructor, a copy as objects for non-generic callers.
 */
using System.Collections.Generic;

namespace Services.ResourcesStorageService
{
    public struct ResourcesRequestHandle<T> : IResourcesRequestHandle<T>, ICommonResourcesRequestHandle, IResourceHolder
    {
        public int Id { get; }
        public IList<T> Value { get; }
        public IList<object> CommonValue { get; }

        public ResourcesRequestHandle(int id, IList<T> value)
        {
            Id = id;
            Value = value;
            // value must not be null; its Count presizes the copy.
            CommonValue = new List<object>(value.Count);
            foreach (var obj in Value)
            {
                CommonValue.Add(obj);
            }
        }
    }
}
