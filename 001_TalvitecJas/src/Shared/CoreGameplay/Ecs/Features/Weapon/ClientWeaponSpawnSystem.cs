/*
 * Creates client-side weapon entities for server weapons in stages spread over several frames. The
 * nested reactive system sees Weapon added to a server entity that has no client entity with the
 * same identity yet. It calls SpawnWeapon, which checks the shooter and the config and then puts
 * the id into the shared deferred set. On later frames SpawnDeferredWeapon retries each queued id.
 * One pass builds the client prototype and starts loading its view; a later pass, after the load
 * ends, adds the remaining components and registers the weapon with its shooter, and the id then
 * leaves the set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class ClientWeaponSpawnSystem : IExecuteSystem
    {
        /// <summary>
        /// Limit on successful spawns per frame; ids that fail or must wait do not count toward it.
        /// With five ready ids, two finish this frame, two the next and one the frame after.
        /// </summary>
        private const int MaxSpawnsPerFrameCount = 2;
        private static readonly ILog Log = LogManager.CreateLog<ClientWeaponSpawnSystem>();
        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;
        private readonly CcgActorId _playerActorId;
        private readonly IViewService _viewService;
        private readonly ClientWeaponSpawnSystemReactive _reactive;

        /// <summary>
        /// Ids of server weapons waiting to spawn. An id stays here until its spawn returns true or
        /// its server entity disappears.
        /// </summary>
        private readonly HashSet<CcgEntityId> _deferredWeapons;
        /// <summary>
        /// Scratch list that IterateOver reuses each frame to walk the deferred set.
        /// </summary>
        private readonly List<CcgEntityId> _reusableIds = new List<CcgEntityId>();

        public ClientWeaponSpawnSystem(
            Contexts contexts,
            JasGameConfig gameConfig,
            CcgActorId playerActorId,
            IViewService viewService
        )
        {
            _contexts = contexts;
            _gameConfig = gameConfig;
            _playerActorId = playerActorId;
            _viewService = viewService;
            _deferredWeapons = new HashSet<CcgEntityId>();
            // The reactive system gets this same set instance, so ids it queues are seen by
            // SpawnDeferredWeapon.
            _reactive = new ClientWeaponSpawnSystemReactive(contexts, gameConfig, playerActorId, viewService, _deferredWeapons);
        }

        public void Execute()
        {
            // Deferred ids run before the reactive pass, so a weapon queued this frame is first
            // tried on the next frame.
            SpawnDeferredWeapon();
            _reactive.Execute();
        }

        private void SpawnDeferredWeapon()
        {
            if (_deferredWeapons.Count == 0)
            {
                return;
            }

            ServerContext serverContext = _contexts.server;
            int spawnCount = 0;
            // Ids are removed from the set inside this loop while it is walked through
            // _reusableIds.
            foreach (CcgEntityId entityId in _deferredWeapons.IterateOver(_reusableIds, true))
            {
                ServerEntity serverEntity = serverContext.GetEntityWithEntityIdentity(entityId);
                // The server weapon no longer exists, so its id is dropped instead of retried.
                if (serverEntity == null)
                {
                    _deferredWeapons.Remove(entityId);
                    continue;
                }

                bool success = SpawnWeapon(
                    _contexts,
                    _gameConfig,
                    _viewService,
                    _playerActorId,
                    _deferredWeapons,
                    serverEntity
                );
                // False means not ready yet, for example a missing or dead shooter, no parent
                // view, or a view still loading, so the id stays queued.
                if (success)
                {
                    _deferredWeapons.Remove(entityId);
                    spawnCount++;
                    if (spawnCount == MaxSpawnsPerFrameCount)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the id is finished and can leave the deferred set, and false when it
        /// should be retried. Any exception is logged and treated as finished, so a weapon that
        /// throws is not retried every frame.
        /// </summary>
        private static bool SpawnWeapon(
            Contexts contexts,
            JasGameConfig gameConfig,
            IViewService viewService,
            CcgActorId playerActorId,
            HashSet<CcgEntityId> deferredSpawns,
            ServerEntity serverWeapon
        )
        {
            try
            {
                return SpawnWeaponInternal(
                    contexts,
                    gameConfig,
                    viewService,
                    playerActorId,
                    deferredSpawns,
                    serverWeapon
                );
            }
            catch (Exception e)
            {
                Log.Error(e, "Unexpected error on spawn weapon");
                return true;
            }
        }

        private static bool SpawnWeaponInternal(
            Contexts contexts,
            JasGameConfig gameConfig,
            IViewService viewService,
            CcgActorId playerActorId,
            HashSet<CcgEntityId> deferredSpawns,
            ServerEntity serverWeapon
        )
        {
            CcgActorId shooterId = serverWeapon.ownerId.Value;
            CcgEntityId shooterEntityId = serverWeapon.parent.Value;
            ServerContext serverContext = contexts.server;
            ServerEntity serverShooter = contexts.server.GetEntityWithEntityIdentity(shooterEntityId);
            // A missing or dead shooter and an unknown blueprint all return false before queuing.
            // From the deferred loop the id is already in the set, so it stays queued.
            if (serverShooter == null)
            {
                Log.Error($"Unexpected attempt to create weapon with null server parent {serverContext.DumpSignificantEntity(serverWeapon)}");
                return false;
            }
            if (serverShooter.hasDead)
            {
                if (Log.IsDebugEnabled())
                {
                    Log.Debug($"Attempt to create weapon with dead parent {serverContext.DumpSignificantEntity(serverWeapon)}");
                }
                return false;
            }

            CcgEntityId entityId = serverWeapon.entityIdentity.value;
            WeaponComponent weapon = serverWeapon.weapon;

            BlueprintId id = weapon.id;
            if (!gameConfig.Weapons.TryGetValue(id, out WeaponDescription description))
            {
                Log.Error($"Can't spawn weapon. Meta definition not found (weapon_id={id.Value})");
                return false;
            }

            // HashSet.Add is true only when the id was not queued yet. The first call, from the
            // reactive system, just queues the id and returns. Later calls from the deferred loop
            // find it present and go on. Example: a weapon added on frame N is queued, frame N+1
            // builds its prototype, and a later frame finishes it.
            if (deferredSpawns.Add(entityId))
            {
                return false;
            }

            uint characterSlotNumber = serverWeapon.characterSlotNumber.value;
            ClientEntity parent = contexts.client.GetEntityWithEntityIdentity(shooterEntityId);
            // Without the shooter's client entity and its view, the weapon waits and its id stays
            // queued.
            if (parent == null || !parent.hasView)
            {
                return false;
            }

            ClientEntity weaponPrototype = contexts.client.GetEntityWithEntityIdentity(entityId);
            ClientEntity loadingRequest = contexts.client.GetEntityWithViewControllerLoadingRequest(entityId);
            // Both present means an earlier pass built the prototype and started the view load.
            // This branch finishes the spawn once the load task has ended.
            if (weaponPrototype != null && loadingRequest != null)
            {
                Task<IViewController> task = loadingRequest.viewControllerLoadingRequest.loadingTask;
                // A task that has ended, including a faulted one, passes this check; one still
                // running makes the weapon wait.
                if (!task.IsCompleted && !task.IsFaulted)
                {
                    return false;
                }

                // The request entity is destroyed so the lookup by this id no longer finds it.
                loadingRequest.Destroy();

                WeaponBalanceComponent weaponBalance = weaponPrototype.weaponBalance;
                // The clip starts full, at the clip size from the prototype's WeaponBalance
                // component.
                weaponPrototype.AddWeaponClip(weaponBalance.clipSize);
                if (serverWeapon.hasWeaponMultipleTargets)
                {
                    weaponPrototype.AddWeaponMultipleTargets(serverWeapon.weaponMultipleTargets.targetsCount);
                }

                if (serverWeapon.hasActivateByAbility)
                {
                    ActivateByAbilityComponent activateByAbil = serverWeapon.activateByAbility;
                    weaponPrototype.AddActivateByAbility(
                        activateByAbil.abilitySlot,
                        activateByAbil.abilityId,
                        activateByAbil.characterId
                    );
                }

                // The local player's own weapon gets Replication; weapons of other actors get
                // Interpolation.
                if (shooterId == playerActorId)
                {
                    weaponPrototype.AddReplication();
                }
                else
                {
                    weaponPrototype.AddInterpolation();
                }

                // The weapon is registered in the shooter's WeaponsCollection, which GetOrAdd
                // supplies when it is missing.
                parent
                    .GetOrAdd<WeaponsCollectionComponent>(cmp => cmp.weapons.Clear())
                    .AddWeapon(weaponPrototype);

                Log.Debug($"Spawn weapon ({$"actor_id={shooterId}," + $"entity_id={entityId}," + "character_type=" + weapon.id.Value})");
                return true;
            }

            // A prototype without a loading request, or a request without a prototype, is
            // inconsistent. Both cases return true so the id leaves the queue instead of looping
            // forever.
            if (weaponPrototype != null)
            {
                Log.Error($"Unexpected attempt to spawn weapon which prototype already exist. Spawn process will interrupted.");
                return true;
            }

            if (loadingRequest != null)
            {
                Log.Error($"Unexpected attempt to spawn weapon which prototype not exist but loading request not finished (server_entity={contexts.server.DumpSignificantEntity(serverWeapon)})");
                return true;
            }

            // Build the client prototype that mirrors the server weapon's identity, owner, parent
            // and weapon data, and request a mount in the shooter's slot under the Weapon tag.
            weaponPrototype = contexts.client.CreateEntity();
            weaponPrototype.AddReplicationId(serverWeapon.replicationId.Value);
            weaponPrototype.AddEntityIdentity(entityId);
            weaponPrototype.AddOwnerId(shooterId);
            weaponPrototype.AddParent(shooterEntityId);
            weaponPrototype.AddOrReplaceWith(serverWeapon.weapon);
            // The asset name comes from AssetRemap, with the weapon id value as fallback; the same
            // name goes to CreateViewAsync below.
            weaponPrototype.AddAsset(description.AssetRemap.GetOrElse(id.Value));
            weaponPrototype.AddCharacterSlotNumber(characterSlotNumber);
            weaponPrototype.AddProjectileSpawnResolver(WeaponProjectileSpawnResolver.Instance);
            weaponPrototype.RequestMountToParentSlot(characterSlotNumber, HierarchyNodeTag.Weapon);

            Task<IViewController> createViewTask = viewService.CreateViewAsync(
                contexts,
                weaponPrototype,
                description.AssetRemap.GetOrElse(id.Value)
            );
            // A separate entity indexed by the weapon id holds the load task. Returning false
            // keeps the id queued so later passes can poll the task.
            loadingRequest = contexts.client.CreateEntity();
            loadingRequest.AddViewControllerLoadingRequest(entityId, createViewTask);
            return false;
        }

        private class ClientWeaponSpawnSystemReactive : ReactiveSystem<ServerEntity>
        {
            private readonly Contexts _contexts;
            private readonly JasGameConfig _gameConfig;
            private readonly CcgActorId _playerActorId;
            private readonly IViewService _viewService;
            private readonly HashSet<CcgEntityId> _deferredSpawns;

            public ClientWeaponSpawnSystemReactive(
                Contexts contexts,
                JasGameConfig gameConfig, 
                CcgActorId playerActorId, 
                IViewService viewService, 
                HashSet<CcgEntityId> deferredSpawns
            )
                : base(contexts.server)
            {
                _contexts = contexts;
                _gameConfig = gameConfig;
                _playerActorId = playerActorId;
                _viewService = viewService;
                _deferredSpawns = deferredSpawns;
            }

            protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
            {
                // Fires for server entities that gained the Weapon component.
                return context.CreateCollector(ServerMatcher.Weapon.Added());
            }

            protected override bool Filter(ServerEntity entity)
            {
                CcgEntityId entityId = entity.entityIdentity.value;
                // Weapons that already have a client entity with the same identity are skipped.
                return _contexts.client.GetEntityWithEntityIdentity(entityId) == null;
            }

            protected override void Execute(List<ServerEntity> entities)
            {
                foreach (ServerEntity entity in entities)
                {
                    // The result is ignored here; a new id is only queued, and the deferred loop
                    // finishes the spawn.
                    SpawnWeapon(_contexts, _gameConfig, _viewService, _playerActorId, _deferredSpawns, entity);
                }
            }
        }
    }
}
