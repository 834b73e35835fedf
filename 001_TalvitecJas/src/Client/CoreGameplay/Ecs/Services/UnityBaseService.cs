/*
 * Base for client services that load prefabs from one named resource context through a resource
 * context manager. Synchronous loads pick an asset path from the entity's components and fetch the
 * asset with GetAsset. They throw a JasException when the asset is missing, and entity loads also
 * throw when the prefab has no IViewController. Asynchronous loads only return the handle for the
 * caller to wait on. Dispose forwards to OnDispose, which each subclass supplies.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using System;
    using Features;
    using Shared.CoreGameplay.Ecs.Features.Logging;
    using Services;
    using global::Services.ResourcesStorageService;
    using Shared;
    using Shared.CoreGameplay.Ecs.Services.Database;
    using Shared.CoreGameplay.Ecs.Views;
    using Shared.Exceptions;
    using Shared.Logging;
    using UnityEngine;

    public abstract class UnityBaseService : IDisposable
    {
        protected readonly IResourceContextManager ResourceContextManager;
        protected readonly ILog Log;
        protected readonly string ResourcesContextName;

        protected UnityBaseService(IResourceContextManager resourceContextManager, string resourcesContextName)
        {
            ResourceContextManager = resourceContextManager;
            ResourcesContextName = resourcesContextName;

            // The log is named after the concrete subclass, because GetType() returns the runtime
            // type rather than this base class.
            Log = LogManager.CreateLog(GetType());
        }

        /// <summary>
        /// Resolves the path, loads the asset, then checks the prefab for an IViewController; the
        /// handle is returned to the caller only if both steps succeed.
        /// </summary>
        protected IResourceRequestHandle<GameObject> LoadPrefab(ClientContext context, ClientEntity entity, string assetName)
        {
            string assetPath = GetAssetPath(entity, assetName);
            IResourceRequestHandle<GameObject> resourceHolder = LoadPrefab(assetPath);
            EnrichPrefabWithGenericViewController(context, resourceHolder.Value, entity);
            return resourceHolder;
        }

        protected IResourceRequestHandle<GameObject> LoadPrefab(string assetPath)
        {
            IResourceRequestHandle<GameObject> resourceHolder = ResourceContextManager.GetAsset<GameObject>(assetPath, ResourcesContextName);
            // A missing asset is logged and thrown as a JasException carrying the path, so no
            // handle with a null value reaches callers.
            if (resourceHolder.Value == null)
            {
                string message = $"Prefab not found (asset_path={assetPath})";
                Log.Error(message);
                throw new JasException(message);
            }

            return resourceHolder;
        }

        protected IAsyncResourceRequestHandle<GameObject> LoadPrefabAsync(ClientEntity entity, string assetName)
        {
            string assetPath = GetAssetPath(entity, assetName);
            return LoadPrefabAsync(assetPath);
        }
        
        protected IAsyncResourceRequestHandle<GameObject> LoadPrefabAsync(string assetPath)
        {
            return ResourceContextManager.LoadAsset<GameObject>(assetPath, ResourcesContextName);
        }

        /// <summary>
        /// Only checks that the prefab root has an IViewController and adds nothing to the prefab;
        /// otherwise it throws with a dump of the entity's significant components.
        /// </summary>
        private static void EnrichPrefabWithGenericViewController(ClientContext context, GameObject prefab, ClientEntity entity)
        {
            if (prefab.GetComponent<IViewController>() != null)
            {
                return;
            }

            throw new JasException("Can't resolve generic view controller:\r\n" + LogUtils.DumpSignificantEntity(context, entity, "prefab=" + prefab.name));
        }

        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// Checks run in a fixed order and the first matching component decides, so an entity with
        /// both weapon and character uses the weapons path. Projectiles use assetName as the full
        /// path, and a null name becomes an empty string. An entity matching none of the checks
        /// also uses assetName unchanged.
        /// </summary>
        private string GetAssetPath(ClientEntity entity, string assetName)
        {
            if (entity.hasProjectile)
            {
                return assetName ?? "";
            }

            if (entity.hasWeapon)
            {
                return ResourcesPathUtils.MakeWeaponsPath(assetName);
            }

            if (entity.hasCharacter)
            {
                return ResourcesPathUtils.MakeCharacterPath(assetName);
            }

            if (entity.hasAbility)
            {
                return "Abilities/" + assetName;
            }

            if (entity.hasDamageZoneDescription)
            {
                return "DamageZones/" + assetName;
            }

            if (entity.hasDropItem)
            {
                return "DropItems/" + assetName;
            }

            if (entity.isExplosion)
            {
                return "Explosions/" + assetName;
            }

            return assetName;
        }

        protected abstract void OnDispose();
    }
}
