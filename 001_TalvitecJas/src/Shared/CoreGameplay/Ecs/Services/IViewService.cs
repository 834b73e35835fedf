using System.Threading.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Creates the scene views of client entities from assets or existing objects (pooled where
    /// the prefab allows) and destroys them.
    /// </summary>
    public interface IViewService
    {
        IViewController CreateView(Contexts contexts, ClientEntity entity, string assetName, string group = null);

        Task<IViewController> CreateViewAsync(Contexts contexts, ClientEntity entity, string assetName, string group = null);

        IViewController CreateView(Contexts contexts, ClientEntity entity, GameObject gameObject, string group = null);

        IViewController CreateVfx(Contexts contexts, ClientEntity entity, string vfxName, Vector3 position, Vector3 direction, GameObject owner = null);

        void PrewarmPool(string assetPath, int count, string group = null);

        void CleanupPools();

        void DestroyView(ClientEntity clientEntity, IViewController view);
    }
}
