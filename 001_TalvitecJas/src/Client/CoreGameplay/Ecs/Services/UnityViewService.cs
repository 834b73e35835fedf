/*
 * Creates, pools and destroys the Unity GameObjects that act as views for client ECS entities.
 * CreateView and CreateViewAsync load a prefab and get an instance from CreateGameObject. That
 * method leases from a per-prefab ObjectsPool when the prefab carries IPoolView, and instantiates
 * it otherwise. The instance is then wired to the entity through InitializeView, AddView and each
 * enabled IViewControllerPart. DestroyView reverses this: pooled views go back to their pool, and
 * other views release their resource handle and are destroyed. _poolsByPrefab and _groups are
 * shared by every call, CleanupPools trims pools over time, and OnDispose disposes all pools and
 * drops both dictionaries.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading.Tasks;
    using Shared.CoreGameplay.Ecs.Features.Meta;
    using Shared.CoreGameplay.Ecs.Features.VisualEffects;
    using Shared.CoreGameplay.Ecs.Features.Weapon;
    using Talvitec.Jas.Meta.Model.Config;
    using global::Services.ResourcesStorageService;
    using Shared;
    using Shared.Collections;
    using Shared.CoreGameplay.Ecs.Features.Animation;
    using Shared.CoreGameplay.Ecs.Services;
    using Shared.CoreGameplay.Ecs.Views;
    using Shared.Exceptions;
    using Shared.Extensions;
    using Shared.Hierarchy;
    using Shared.Logging;
    using Shared.ResourceSystem;
    using UnityEngine;

    public class UnityViewService : UnityBaseService, IViewService
    {
        #region Fields

        /// <summary>
        /// Passed to WeaponBalance when a weapon view is created; the CreateView methods use the
        /// contexts given with each call instead.
        /// </summary>
        private readonly Contexts _contexts;
        /// <summary>
        /// Obsolete-entry timeout given to every ObjectsPool this service creates.
        /// </summary>
        private readonly TimeSpan _poolsCleanupTimeout;
        private readonly JasGameConfig _gameConfig;
        /// <summary>
        /// Keyed by the prefab asset, not by an instance. A null value marks a prefab that was
        /// checked and found to have no IPoolView, so TryGetPool skips the GetComponent lookup for
        /// it next time.
        /// </summary>
        private Dictionary<GameObject, ObjectsPool<IPoolView>> _poolsByPrefab = new Dictionary<GameObject, ObjectsPool<IPoolView>>();
        /// <summary>
        /// Maps a group name to the root GameObject that views of that group are parented under;
        /// each root is created on first use.
        /// </summary>
        private Dictionary<string, GameObject> _groups = new Dictionary<string, GameObject>();
        /// <summary>
        /// Scratch list reused by CleanupPools, because keys can't be removed from _poolsByPrefab
        /// while it is being enumerated.
        /// </summary>
        private readonly List<GameObject> _prefabsToDelete = new List<GameObject>();

        #endregion

        #region Constructor

        public UnityViewService(
            Contexts contexts,
            string resourcesContextName,
            IResourceContextManager resourceContextManager,
            TimeSpan poolsCleanupTimeout,
            JasGameConfig gameConfig) : base(resourceContextManager, resourcesContextName)
        {
            _contexts = contexts;
            _poolsCleanupTimeout = poolsCleanupTimeout;
            _gameConfig = gameConfig;
        }

        #endregion

        #region CreateView

        /// <summary>
        /// An entity that already has a view gets its existing controller back, and nothing is
        /// loaded. Otherwise the prefab is loaded and checked for an IViewController. The load
        /// handle is stored on the entity so DestroyView can release it for non-pooled views.
        /// </summary>
        public IViewController CreateView(Contexts contexts, ClientEntity entity, string assetName, string group = null)
        {
            if (entity.hasView)
            {
                return entity.view.Controller;
            }

            IResourceRequestHandle<GameObject> prefabResult = LoadPrefab(contexts.client, entity, assetName);
            GameObject go = CreateGameObject(prefabResult.Value, prefabResult);
            entity.AddResourceHolder(ResourceContextManager, prefabResult);
            SetObjectName(go, entity);
            return CreateView(contexts, entity, go, group);
        }

        /// <summary>
        /// Same steps as CreateView, but the prefab is loaded asynchronously. The handle's wait
        /// enumeration is stepped with Task.Yield between items, so the calling context is not
        /// blocked while the load runs. The IViewController check made by the synchronous
        /// LoadPrefab is not applied on this path.
        /// </summary>
        public async Task<IViewController> CreateViewAsync(Contexts contexts, ClientEntity entity, string assetName, string group = null)
        {
            if (entity.hasView)
            {
                return entity.view.Controller;
            }

            IAsyncResourceRequestHandle<GameObject> resourceHolder = LoadPrefabAsync(entity, assetName);
            foreach (var managedResource in resourceHolder.WaitAsEnumerable())
            {
                await Task.Yield();
            }

            // A failed load throws before any instance exists and before the handle is attached to
            // the entity.
            if (resourceHolder.Status == LoadingStatus.Failed)
            {
                throw new JasException($"Can't load '{assetName}'. Loading operation failed.");
            }

            var go = CreateGameObject(resourceHolder.Value, resourceHolder);
            entity.AddResourceHolder(ResourceContextManager, resourceHolder);
            SetObjectName(go, entity);
            return CreateView(contexts, entity, go, group);
        }

        /// <summary>
        /// Fills the pool for assetPath with count instances, optionally parented under group. The
        /// prefab must carry IPoolView, because its component is read without a null check here and
        /// in ReturnToPool.
        /// </summary>
        public void PrewarmPool(string assetPath, int count, string group = null)
        {
            var instances = new List<GameObject>();

            // All instances are created before any is returned. Returning each one right away
            // would let the next CreateGameObject lease it back, so a count of 3 would leave one
            // instance in the pool instead of three.
            for (var i = 0; i < count; i++)
            {
                // Each new instance keeps its own load handle, released when it is destroyed; a reused
                // instance keeps its first one, so this handle is released at once.
                var prefabResult = LoadPrefab(assetPath);
                var go = CreateGameObject(prefabResult.Value, prefabResult);
                if (go.GetComponent<IPoolView>().ResourceHolder != prefabResult)
                {
                    ResourceContextManager.ReleaseAssetHolder(prefabResult);
                }
                instances.Add(go);
                if (group != null)
                {
                    AttachViewToGroup(go, group);
                }
            }

            // If the pool fills up, ReturnToPool destroys the remaining instances instead of
            // keeping them.
            foreach (var go in instances)
            {
                var view = go.GetComponent<IViewController>();
                var poolView = go.GetComponent<IPoolView>();
                ReturnToPool(view, poolView);
            }
        }

        /// <summary>
        /// Binds an already created instance to the entity, and the order matters. Position and
        /// facing are applied and the object is activated before ResourceLoad and InitializeView
        /// run. AddView follows InitializeView, so the entity only receives a view that is already
        /// set up.
        /// </summary>
        public IViewController CreateView(Contexts contexts, ClientEntity entity, GameObject gameObject, string group = null)
        {
            IViewController viewController = gameObject.GetComponent<IViewController>();

            if (viewController is IPhysicsViewController)
            {
                entity.isPhysics = true;
            }

            if (entity.hasPosition)
            {
                Vector3 pos = entity.position.value;
                gameObject.transform.position = pos;
                // LookAt aims along the direction vector from the new position; without a position
                // component, direction sets no rotation.
                if (entity.hasDirection)
                {
                    gameObject.transform.LookAt(pos + entity.direction.value);
                }
            }

            gameObject.SetActive(true);

            if (viewController is IResourceInitializer initializer)
            {
                initializer.ResourceLoad();
            }
            
            // Both helpers return early when they don't apply: weapon balance is added only if the
            // entity has none and the root has an IWeaponDescription, and meta slaves are prepared
            // only on character entities.
            TryAttachWeaponDescription(gameObject, entity);
            TryFillMetaDataSlaves(gameObject, entity);

            var hierarchyLocator = HierarchyLocator.CreateFrom(gameObject.transform);
            viewController.InitializeView(hierarchyLocator, contexts, entity);
            entity.AddView(viewController);

            if (group != null)
            {
                AttachViewToGroup(gameObject, group);
            }

            // Disabled parts are skipped here and also in DeactivateViewParts, so attach and
            // detach stay paired as long as a part's enabled state does not change in between.
            foreach (var viewControllerPart in gameObject.GetComponents<IViewControllerPart>())
            {
                if (((MonoBehaviour)viewControllerPart).enabled)
                {
                    viewControllerPart.EmbedToEntity(contexts, entity);
                }
            }

            return viewController;
        }

        /// <summary>
        /// Removes pools for which CleanObsolete returns true, plus the null entries cached for
        /// prefabs without IPoolView. A removed null entry is simply checked again on the next
        /// TryGetPool.
        /// </summary>
        public void CleanupPools()
        {
            try
            {
                foreach (var kvp in _poolsByPrefab)
                {
                    var prefab = kvp.Key;
                    var pool = kvp.Value;
                    if (pool == null || pool.CleanObsolete())
                    {
                        _prefabsToDelete.Add(prefab);
                    }
                }

                foreach (var prefabToDelete in _prefabsToDelete)
                {
                    _poolsByPrefab.Remove(prefabToDelete);
                }
            }
            finally
            {
                // Cleared in finally so an exception from CleanObsolete doesn't leave keys behind
                // for the next call.
                _prefabsToDelete.Clear();
            }
        }

        /// <summary>
        /// Disposes every pool, skipping null markers, then drops both dictionaries. The null
        /// checks let a second Dispose return without error. The group root GameObjects are not
        /// destroyed here.
        /// </summary>
        protected override void OnDispose()
        {
            if (_poolsByPrefab != null)
            {
                foreach (var kvp in _poolsByPrefab) kvp.Value?.Dispose();
                _poolsByPrefab.Clear();
                _poolsByPrefab = null;
            }

            if (_groups != null)
            {
                _groups.Clear();
                _groups = null;
            }
        }

        /// <summary>
        /// An existing weapon balance takes precedence, so creating a view again for the same
        /// entity does not replace it.
        /// </summary>
        private void TryAttachWeaponDescription(GameObject go, ClientEntity entity)
        {
            if (entity.hasWeaponBalance)
                return;
            var desc = go.GetComponent<IWeaponDescription>();
            if (desc != null)
            {
                WeaponBalance.AddWeaponBalance(entity, _contexts, _gameConfig, go, desc);
                WeaponVisualDefinitions.AddWeaponVisualDefinitions(entity, desc);
            }
        }

        /// <summary>
        /// Collects IMetaDataSlave components from the root and its children into a set. Unity's
        /// GetComponentsInChildren also returns the root's own components, so the set keeps any
        /// slave from being prepared twice.
        /// </summary>
        private void TryFillMetaDataSlaves(GameObject go, ClientEntity entity)
        {
            if (!entity.hasCharacter)
            {
                return;
            }

            var goChildrenMetaDataSlaves = go.GetComponentsInChildren<IMetaDataSlave>();
            var goMetaDataSlaves = go.GetComponents<IMetaDataSlave>();

            HashSet<IMetaDataSlave> slaves = null;

            if (goMetaDataSlaves != null && goMetaDataSlaves.Length > 0)
            {
                slaves = new HashSet<IMetaDataSlave>();
                foreach (var slave in goMetaDataSlaves)
                {
                    slaves.Add(slave);
                }

            }

            if (goChildrenMetaDataSlaves != null && goChildrenMetaDataSlaves.Length > 0)
            {
                slaves = slaves ?? new HashSet<IMetaDataSlave>();
                foreach (var slave in goChildrenMetaDataSlaves)
                {
                    slaves.Add(slave);
                }
            }

            if (slaves == null)
            {
                return;
            }

            // Each Prepare call is isolated: a failing slave is logged, and the remaining slaves
            // still run.
            foreach (var slave in slaves)
            {
                try
                {
                    slave.Prepare(_gameConfig, entity.character.id, entity);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Error on initialize meta slave.");
                }
            }
        }

        /// <summary>
        /// Instantiate names copies "Name(Clone)", and this method swaps that suffix for the ids.
        /// For example, owner id 5 and entity id 12 turn "Rifle(Clone)" into
        /// "Rifle(actor_id=5,entity_id=12)". A reused pooled instance was already renamed, so
        /// Replace finds nothing and the instance keeps its earlier ids.
        /// </summary>
        private static void SetObjectName(GameObject go, ClientEntity entity)
        {
            StringBuilder stringBuilder = null;
            if (entity.hasOwnerId)
            {
                stringBuilder = new StringBuilder();
                stringBuilder.Append($"actor_id={entity.ownerId.Value}");
            }

            if (entity.hasEntityIdentity)
            {
                // The comma is added only when the owner id was written first.
                if (stringBuilder?.Length > 0)
                    stringBuilder.Append(',');
                stringBuilder = stringBuilder ?? new StringBuilder();
                stringBuilder.Append($"entity_id={entity.entityIdentity.value.Value}");
            }
            if (stringBuilder?.Length > 0)
                go.name = go.name.Replace("(Clone)", $"({stringBuilder})");
        }

        #endregion

        #region Vfx

        /// <summary>
        /// Plays vfxName at position, facing direction. The prefab asset itself gets a
        /// VfxViewController if it lacks one, so every later instance has it too. A pool is
        /// registered for the prefab here, so CreateGameObject always takes the pooled path for
        /// effects. The handle goes to the entity, and a newly instantiated instance also keeps it
        /// as its own ResourceHolder.
        /// </summary>
        public IViewController CreateVfx(Contexts contexts, ClientEntity entity, string vfxName, Vector3 position, Vector3 direction, GameObject owner = null)
        {
            var vfx = LoadPrefab(vfxName);
            var go = vfx.Value;
            entity.AddResourceHolder(ResourceContextManager, vfx);

            if (go.GetComponent<VfxViewController>() == null)
            {
                go.AddComponent<VfxViewController>();
            }

            if (!_poolsByPrefab.TryGetValue(go, out var pool))
            {
                // Capacity is 1000. When the pool drops an entry, the view is destroyed and that
                // instance's own handle is released.
                pool = new ObjectsPool<IPoolView>(1000, _poolsCleanupTimeout, a =>
                {
                    DestroyViewInternal(a.ResourceHolder, a);
                });
                _poolsByPrefab.Add(go, pool);
            }

            var instance = CreateGameObject(go, vfx);

            var controller = instance.GetComponent<VfxViewController>();
            var locator = HierarchyLocator.CreateFrom(instance.transform);
            controller.InitializeView(locator, contexts, entity);
            var t = instance.transform;
            t.position = position;
            // A zero direction can't be aimed at, so the rotation is reset instead of keeping
            // whatever a reused pooled instance had.
            if (direction != Vector3.zero)
            {
                t.LookAt(position + direction);
            }
            else
            {
                t.rotation = Quaternion.identity;
            }

            // The owner is given to the controller as a virtual parent; the transform hierarchy
            // itself is not changed here.
            if (owner != null)
            {
                controller.SetVirtualParent(owner.transform);
            }

            foreach (var viewControllerPart in instance.GetComponents<IViewControllerPart>())
            {
                if (((MonoBehaviour)viewControllerPart).enabled)
                {
                    viewControllerPart.EmbedToEntity(contexts, entity);
                }
            }

            // Activated last, after placement and part embedding; CreateView instead activates the
            // object before initializing it.
            instance.SetActive(true);

            return controller;

        }

        #endregion

        #region Destroy Instances

        /// <summary>
        /// A pooled view goes back to its pool, and the entity's resource holder is left in place.
        /// For any other view, the handle is taken off the entity first, so the entity no longer
        /// refers to a released handle.
        /// </summary>
        public void DestroyView(ClientEntity clientEntity, IViewController view)
        {
            if (view is IPoolView poolView)
            {
                ReturnToPool(view, poolView);
                return;
            }

            IResourceHolder holder = null;
            if (clientEntity.hasResourceHolder)
            {
                holder = clientEntity.resourceHolder.holder;
                clientEntity.RemoveResourceHolder();
            }
            DestroyViewInternal(holder, view);
        }

        /// <summary>
        /// When the pool is at capacity, the view is destroyed, its own handle is released, and
        /// false is returned. Otherwise parts are detached and the object is deactivated before it
        /// enters the pool, so a leased instance stays inactive until its caller activates it.
        /// </summary>
        private bool ReturnToPool(IViewController view, IPoolView poolView)
        {
            var pool = poolView.Pool;
            if (pool.IsFull)
            {
                DestroyViewInternal(poolView.ResourceHolder, view);
                return false;
            }

            DeactivateViewParts(view);
            poolView.PrepareReturnToPool();
            poolView.GameObject.SetActive(false);
            pool.Return(poolView);
            return true;
        }

        /// <summary>
        /// The handle is released before the view is destroyed; a null handle only skips the
        /// release.
        /// </summary>
        private void DestroyViewInternal(IResourceHolder resourceHolder, IViewController view)
        {
            DeactivateViewParts(view);
            if (resourceHolder != null)
            {
                ResourceContextManager.ReleaseAssetHolder(resourceHolder);
            }

            view.DestroyView();
        }

        /// <summary>
        /// Only views that are MonoBehaviours and are still bound to an entity have parts to
        /// detach; all other views return unchanged.
        /// </summary>
        private static void DeactivateViewParts(IViewController view)
        {
            if (!(view is MonoBehaviour mb))
                return;
            var go = mb.gameObject;
            var entity = view.Entity;
            if (view.Entity == null)
                return;
            foreach (var viewControllerPart in go.GetComponents<IViewControllerPart>())
            {
                if (((MonoBehaviour)viewControllerPart).enabled)
                {
                    viewControllerPart.DetachFromEntity(entity);
                }
            }
        }

        /// <summary>
        /// A pooled prefab reuses a free leased instance when one exists; resourceHolder is
        /// recorded only on instances that are created new.
        /// </summary>
        private GameObject CreateGameObject(GameObject prefab, IResourceHolder resourceHolder)
        {
            return TryGetPool(prefab, out var pool)
                ? CreateGameObjectInternal(pool, prefab, resourceHolder)
                : CreateGameObjectInternal(prefab);
        }

        /// <summary>
        /// The first call for a prefab decides its entry. A prefab with IPoolView gets a new pool
        /// of capacity 1000, and one without it gets a null marker. Both are cached, and true is
        /// returned only for a real pool.
        /// </summary>
        private bool TryGetPool(GameObject prefab, out ObjectsPool<IPoolView> pool)
        {
            if (_poolsByPrefab.TryGetValue(prefab, out pool))
            {
                return pool != null;
            }

            var prefabPoolView = prefab.GetComponent<IPoolView>();
            pool = prefabPoolView == null
                ? null
                : new ObjectsPool<IPoolView>(1000, _poolsCleanupTimeout, a =>
                {
                    DestroyViewInternal(a.ResourceHolder, a);
                });
            _poolsByPrefab.Add(prefab, pool);
            return pool != null;
        }

        private static GameObject CreateGameObjectInternal(ObjectsPool<IPoolView> pool, GameObject prefab, IResourceHolder resourceHolder)
        {
            // An empty lease means no instance is free, so a new one is instantiated and bound to
            // this pool and handle. Restart runs on both new and reused instances.
            var lease = pool.Lease();
            GameObject go;
            IPoolView poolView;
            if (!lease.TryGet(out var retPoolView))
            {
                go = UnityEngine.Object.Instantiate(prefab);
                poolView = go.GetComponent<IPoolView>();
                poolView.Pool = pool;
                poolView.ResourceHolder = resourceHolder;
            }
            else
            {
                go = retPoolView.GameObject;
                poolView = retPoolView;
            }

            poolView.Restart();
            return go;
        }

        private static GameObject CreateGameObjectInternal(GameObject prefab)
        {
            return UnityEngine.Object.Instantiate(prefab);
        }

        #endregion

        #region Groups

        /// <summary>
        /// Group roots are plain scene objects, created once per name and reused. Setting
        /// transform.parent keeps the view's world position.
        /// </summary>
        private void AttachViewToGroup(GameObject view, string group)
        {
            if (!_groups.TryGetValue(group, out var groupGameObject))
            {
                groupGameObject = new GameObject(group);
                _groups.Add(group, groupGameObject);
            }

            view.transform.parent = groupGameObject.transform;
        }

        #endregion
    }
}
