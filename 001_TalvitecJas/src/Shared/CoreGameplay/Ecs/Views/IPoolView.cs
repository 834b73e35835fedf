using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    /// <summary>
    /// A view that the view service reuses: it goes back to its pool instead of being destroyed,
    /// and is restarted when leased again.
    /// </summary>
    public interface IPoolView : IViewController
    {
        GameObject GameObject { get; }

        ObjectsPool<IPoolView> Pool { get; set; }

        /// <summary>
        /// The holder of the resource request that created the instance; it releases the prefab
        /// when the pool finally destroys the view.
        /// </summary>
        IResourceHolder ResourceHolder { get; set; }

        void Restart();

        void PrepareReturnToPool();
    }
}
