/*
 * Mirrors server characters onto the client in stages spread across frames. For each server actor
 * with a spawned character, SpawnCharacter first creates a client entity copied from the server
 * one. It then starts loading the view asynchronously and records the task on a separate request
 * entity keyed by the character id. Later calls poll that task. Once the view has loaded, it adds
 * health and returns true, and Execute then creates client copies of the character's abilities.
 * The client entity and the request entity together hold the state carried between frames.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hierarchy;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Systems.Client
{
    public class ClientCharacterSpawnSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientCharacterSpawnSystem>();
        
        private readonly Contexts _contexts;
        private readonly CcgActorId _localPlayerActorId;
        private readonly IViewService _viewService;
        /// <summary>
        /// Every server entity with an Actor component; Execute walks this group on each call.
        /// </summary>
        private readonly IGroup<ServerEntity> _actors;
        private readonly JasGameConfig _gameConfig;

        public ClientCharacterSpawnSystem(
            Contexts contexts,
            JasGameConfig gameConfig,
            IViewService viewService,
            CcgActorId localPlayerActorId)
        {
            _contexts = contexts;
            _viewService = viewService;
            _localPlayerActorId = localPlayerActorId;
            _gameConfig = gameConfig;
            _actors = contexts.server.GetGroup(ServerMatcher.Actor);
        }

        /// <summary>
        /// At most one character is finished per call. After the first SpawnCharacter that returns
        /// true, the loop breaks, so actors later in the group wait for the next call.
        /// </summary>
        public void Execute()
        {
            foreach (var actor in _actors) {
                var actorId = actor.actor.ActorId;
                var hasSpawnedCharacter = actor.hasSpawnedCharacter;

                if (!hasSpawnedCharacter)
                    continue;
                
                var charterEntityId = actor.spawnedCharacter.CharacterId;
                if (SpawnCharacter(actor, actorId, charterEntityId, out var clientCharacter, out var characterDescription)) {
                    var serverCharacterAbilities = new List<ServerEntity>();
                    // Abilities are the server children of the character that carry an Ability
                    // component. They are gathered only after the view is ready, because
                    // SpawnCharacterAbilities reads slot data from the loaded view.
                    foreach (var serverEntity in _contexts.server.GetEntitiesWithParent(charterEntityId)) {
                        if (serverEntity.hasAbility) {
                            serverCharacterAbilities.Add(serverEntity);
                        }
                    }
                    
                    SpawnCharacterAbilities(actorId, clientCharacter, characterDescription, serverCharacterAbilities);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Advances one character by a stage. Returns true only on the call that applies a finished
        /// view load; every other path returns false with a null description. The stage is told
        /// apart by two lookups: the client entity with this identity, and the loading request
        /// keyed by the same id.
        /// </summary>
        private bool SpawnCharacter(
            ServerEntity actor, 
            CcgActorId actorId,
            CcgEntityId charterEntityId, 
            out ClientEntity clientCharacter,
            out ICharacterDescription characterDescription)
        {
            clientCharacter = _contexts.client.GetEntityWithEntityIdentity(charterEntityId);
            var viewControllerLoadingRequest = _contexts.client.GetEntityWithViewControllerLoadingRequest(charterEntityId);
            
            // A client entity without a pending request means the character is already fully
            // spawned, or its load failed earlier, so there is nothing to do.
            if (clientCharacter != null && viewControllerLoadingRequest == null) {
                characterDescription = null;
                return false;
            }
            
            // Read without a null check, so the actor's SpawnedCharacter id must match a live
            // server entity.
            var serverCharacter = _contexts.server.GetEntityWithEntityIdentity(charterEntityId);
            var entityId = serverCharacter.entityIdentity.value;
            var characterComponent = serverCharacter.character;
            var description = _gameConfig.Characters[characterComponent.id];
            
            // Если персонаж уже создан - вешаем на него вьюху.
            if (clientCharacter != null && viewControllerLoadingRequest != null) {
                var viewControllerLoadingTask = viewControllerLoadingRequest.viewControllerLoadingRequest.loadingTask;
                // Task still running: keep the request and poll again on a later call.
                if (!viewControllerLoadingTask.IsCompleted && !viewControllerLoadingTask.IsFaulted) {
                    characterDescription = null;
                    return false;
                }

                // On failure the request is destroyed but the client entity stays. Later calls
                // therefore stop at the first check, and the load is not retried.
                if (viewControllerLoadingTask.IsFaulted || viewControllerLoadingTask.IsCanceled) {
                    viewControllerLoadingRequest.Destroy();
                    Log.Warn(
                        $"Character view loading failed (" +
                        $"actor_id={actorId}," +
                        $"entity_id={charterEntityId})");
                    characterDescription = null;
                    return false;
                }

                var viewController = viewControllerLoadingTask.Result;
                // Destroying the request here makes this branch run only once, so health and the
                // ability index are added to the entity only once.
                viewControllerLoadingRequest.Destroy();
                
                // The cast throws if the loaded view controller does not implement
                // ICharacterDescription. Health and MaxHealth both start at the view's HitPoints.
                characterDescription = (ICharacterDescription) viewController;
                clientCharacter.AddHealth(characterDescription.HitPoints);
                clientCharacter.AddMaxHealth(characterDescription.HitPoints);
                clientCharacter.isPhysicalDamageAcceptor = true;
                
                Log.Debug(
                    $"Spawn character (" +
                    $"actor_id={actorId}," +
                    $"entity_id={charterEntityId}," +
                    $"character_type={characterComponent.id.Value})");
                
                return true;
            }

            // Создадим сущность, если её ещё нет.
            var assetName = description.AssetRemap.GetOrElse(characterComponent.id.Value);
            
            // Reached whenever no client entity has this identity. The asset name is the config's
            // remap for the character id if one exists, otherwise the id value itself.
            clientCharacter = _contexts.client.CreateEntity();
            clientCharacter.AddAsset(assetName);
            clientCharacter.AddCharacter(characterComponent.id, characterComponent.level, characterComponent.perksLevels);
            clientCharacter.AddReplicationId(serverCharacter.replicationId.Value);
            clientCharacter.AddOwnerId(actorId);
            clientCharacter.AddEntityIdentity(entityId);
            clientCharacter.AddPosition(serverCharacter.position.value);
            clientCharacter.AddOrderedDistanceToCamera(0, 0.0f);

            if (serverCharacter.hasDirection) {
                clientCharacter.AddDirection(serverCharacter.direction.value);
            }

            if (actor.hasTeam) {
                clientCharacter.AddTeam(actor.team.value);
            }

            if (actorId == _localPlayerActorId) {
                AttachCamera(clientCharacter);
            }

            // The character controlled by the local player gets Replication; every other character
            // gets Interpolation.
            if (serverCharacter.ControlledBy(_localPlayerActorId)) {
                clientCharacter.AddReplication();
            }
            else {
                clientCharacter.AddInterpolation();
            }
            
            // The view is created asynchronously and its task is stored on a request entity keyed
            // by the character id. Because the client entity now exists, the next call takes the
            // polling branch above. Returning false keeps Execute from building abilities before
            // the slot data is available.
            var viewControllerCreationTask = _viewService.CreateViewAsync(_contexts, clientCharacter, assetName, null);
            viewControllerLoadingRequest = _contexts.client.CreateEntity();
            viewControllerLoadingRequest.AddViewControllerLoadingRequest(charterEntityId, viewControllerCreationTask);
            
            characterDescription = null;
            return false;
        }

        private static void AttachCamera(ClientEntity character) {
            character.isAttachCamera = true;
        }
        
        /// <summary>
        /// Creates a client entity for each server ability that has no client counterpart yet, then
        /// records the new ids in the character's ability index. Replication versus Interpolation
        /// is decided here by actor id, whereas the character used ControlledBy.
        /// </summary>
        private void SpawnCharacterAbilities(
            CcgActorId actorId,
            ClientEntity character,
            ICharacterDescription characterDescription,
            IEnumerable<ServerEntity> serverAbilities)
        {
            var abilityIndex = new List<CcgEntityId>();

            foreach (var serverCharacterAbility in serverAbilities) {
                var abilityEntityId = serverCharacterAbility.entityIdentity.value;
                var abilityEntity = _contexts.client.GetEntityWithEntityIdentity(abilityEntityId);
                // Abilities already present on the client are skipped and left out of the index.
                if (abilityEntity != null) {
                    continue;
                }
                
                var abilityId = serverCharacterAbility.ability.abilityId;
                var slotNumber = serverCharacterAbility.characterSlotNumber.value;
                // Slot numbers are 1-based: slot 1 reads Abilities[0], and a slot of 0 would give
                // index -1.
                var weaponSlot = characterDescription.Abilities[(int) slotNumber - 1];
                
                abilityEntity = _contexts.client.CreateEntity();
                abilityEntity.AddReplicationId(serverCharacterAbility.replicationId.Value);
                abilityEntity.AddEntityIdentity(abilityEntityId);
                abilityEntity.AddOwnerId(actorId);
                abilityEntity.AddParent(character.entityIdentity.value);
                abilityEntity.AddAbility(abilityId, character.character.id);
                abilityEntity.AddCharacterSlotNumber(slotNumber);
                abilityEntity.AddAbilityDescription(weaponSlot.AbilityDescription);

                // The server's cooldown description wins and is copied into a component obtained
                // through GetOrAdd. The slot's client-side cooldown is only a fallback, and using
                // it is logged.
                if (serverCharacterAbility.hasCooldownDescription) {
                    serverCharacterAbility.cooldownDescription.CopyTo(EntityUtils.GetOrAdd<CooldownDescriptionComponent>(abilityEntity, null));
                }
                else {
                    Log.Warn(
                        $"Server cooldown not found. Client cooldown will used (" +
                        $"character={character.character.id.Value}," +
                        $"ability_id={abilityId.Value})");
                    
                    abilityEntity.AddCooldownDescription(weaponSlot.CooldownDescription);
                }

                if (weaponSlot.AbilityDescription.IsMountable) {
                    abilityEntity.RequestMountToParentSlot(slotNumber, HierarchyNodeTag.Ability);
                }
                
                var behaviour = weaponSlot.AbilityDescription.Behaviour;
                behaviour.EmbedToCharacter(_gameConfig, _contexts, character, abilityEntity);

                // Client callbacks are attached only when the behaviour implements the matching
                // interface.
                if (behaviour is IAbilityUseOnClientCallback onClientCallback) {
                    abilityEntity.AddAbilityUseOnClientCallback(onClientCallback);
                }

                if (behaviour is IAbilityStopOnClientCallback onClientStopCallback) {
                    abilityEntity.AddAbilityStopOnClientCallback(onClientStopCallback);
                }
                
                // Спавн видимого оружия
                if (weaponSlot.AbilityDescription.AssetFactory.TryGet(out var viewFactory)) {
                    viewFactory.CreateClient(abilityEntity, abilityId.Value, weaponSlot.AbilityDescription);
                }

                if (actorId == _localPlayerActorId) {
                    abilityEntity.AddReplication();
                } else {
                    abilityEntity.AddInterpolation();
                }

                abilityIndex.Add(abilityEntity.entityIdentity.value);
            }

            // Added once per character, because the caller reaches this only on the single call
            // where the view load completes.
            character.AddCharacterAbilityIndex(abilityIndex);
        }
    }
}
