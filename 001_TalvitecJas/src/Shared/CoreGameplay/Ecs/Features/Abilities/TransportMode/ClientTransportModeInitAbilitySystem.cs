/*
 * Finishes setting up transport mode abilities on the client. It consumes the request entities
 * queued by ClientTransportModeScheduleInitAbilitySystem. For each request whose client ability
 * entity already exists, it copies the server's TransportModeAbility data onto that entity. It
 * then finds the owner character's view and attaches the mount point taken from the ability
 * description whose slot number matches. Requests are destroyed only once their client entity
 * exists, so a request whose client entity has not yet appeared is kept and retried on later
 * frames.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ClientTransportModeInitAbilitySystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientTransportModeScheduleInitAbilitySystem>();
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _requests;
        /// <summary>
        /// Request entities are collected here and destroyed after the loop, so the group is not
        /// changed while it is being iterated.
        /// </summary>
        private readonly List<ClientEntity> _entitiesToDestroy;
    
        public ClientTransportModeInitAbilitySystem(Contexts contexts)
        {
            _contexts = contexts;
            _requests = contexts.client.GetGroup(ClientMatcher.ClientTransportModeInitAbilityRequest);
            _entitiesToDestroy = new List<ClientEntity>();
        }
    
        public void Execute()
        {
            if (_requests.count == 0)
            {
                return;
            }

            var clientContext = _contexts.client;
            var serverContext = _contexts.server;
        
            foreach (var request in _requests)
            {
                var entityId = request.clientTransportModeInitAbilityRequest.abilityEntityId;
                var serverEntity = serverContext.GetEntityWithEntityIdentity(entityId);
                var clientEntity = clientContext.GetEntityWithEntityIdentity(entityId);

                // With no client entity yet, the request is neither processed nor queued for
                // destruction, so it stays in the group for the next Execute.
                if (clientEntity != null)
                {
                    // The request is queued for destruction before any check below, so a missing
                    // view or a missing matching slot still consumes it and is not retried.
                    _entitiesToDestroy.Add(request);

                    // The server ability is already gone, so there is nothing to mount.
                    if (serverEntity == null)
                    {
                        continue;
                    }

                    serverEntity.transportModeAbility.CopyTo(clientEntity);

                    // The owner is the server ability's parent, looked up by that identity in the
                    // client context.
                    var ownerEntity = clientContext.GetEntityWithEntityIdentity(serverEntity.parent.Value);

                    // The owner's view must already exist, because the mount point comes from the
                    // Unity hierarchy under it.
                    if (!ownerEntity.hasView)
                    {
                        Log.Error(
                            $"TransportMode ability parent does not has view. Possible wrong execution order? (parent={LogUtils.DumpSignificantEntity(clientContext, ownerEntity)})");
                        continue;
                    }

                    var ownerView = (MonoBehaviour)ownerEntity.view.Controller;
                    var slotNumber = clientEntity.characterSlotNumber.value;
                
                    var abilitiesDescriptions = ownerView.GetComponentsInChildren<TransportModeAbilityUnityDescription>();
                    foreach (var abilityDescription in abilitiesDescriptions)
                    {
                        var slotNumberComponent = abilityDescription.GetComponent<AbilityUnitySlotNumber>();
                        // A description with no AbilityUnitySlotNumber component counts as being
                        // in the default slot, the same rule ClientTransportModeLoadMetaSystem
                        // uses when it records the slot.
                        var descriptionSlotNumber = slotNumberComponent != null ? slotNumberComponent.slotNumber : AbilityUnitySlotNumber.DefaultSlotNumber;
                        if (descriptionSlotNumber != slotNumber)
                        {
                            continue;
                        }

                        clientEntity.AddMountPoint(
                            GetMountPoint(ownerView.transform, abilityDescription)
                        );
                        // Only the first description whose slot matches supplies the mount point;
                        // if none matches, no MountPoint is added.
                        break;
                    }
                }
            }

            foreach (var entityToDestroy in _entitiesToDestroy)
            {
                entityToDestroy.Destroy();
            }
        
            _entitiesToDestroy.Clear();
        }
    
        /// <summary>
        /// Returns the description's collision center pivot when it is set. Otherwise, or if
        /// reading it throws, it logs the problem and returns the owner's transform, so a caller
        /// always gets a transform.
        /// </summary>
        private static Transform GetMountPoint(Transform ownerTransform, TransportModeAbilityUnityDescription attachedAbility)
        {
            try
            {
                if (attachedAbility.collisionCenterPivot != null)
                {
                    return attachedAbility.collisionCenterPivot;
                }

                Log.Warn("TransportMode collision center pivot not set. Character position will used as fallback.");
                return ownerTransform;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error on get TransportMode collision center pivot zone pivot. Character position will used as fallback.");
                return ownerTransform;
            }
        }
    }
}
