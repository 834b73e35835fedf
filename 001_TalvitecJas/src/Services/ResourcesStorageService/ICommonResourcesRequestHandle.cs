using System.Collections.Generic;

namespace Services.ResourcesStorageService
{
    /// <summary>
    /// A request handle whose assets are read without knowing their type.
    /// </summary>
    public interface ICommonResourcesRequestHandle
    {
        IList<object> CommonValue { get; }
    }
}
