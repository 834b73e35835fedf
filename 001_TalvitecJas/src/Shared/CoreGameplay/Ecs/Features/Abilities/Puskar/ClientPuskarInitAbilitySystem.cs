/*
 * Resolves Puskar spawn requests on the client each time Execute runs. Each request needs the
 * client entity with the same id, and until that entity exists the request stays and is retried on
 * the next run. Once the entity is found, the server's Puskar component is copied onto it. When
 * the owner has a view, a mount point transform is then chosen from the owner's Unity hierarchy by
 * slot number.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public class ClientPuskarInitAbilitySystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientPuskarInitAbilitySystem>();
        
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _requests;
        /// <summary>
        /// Holds the requests handled in this run. They are destroyed only after the group loop, so
        /// the group is not changed while it is being enumerated.
        /// </summary>
        private readonly List<ClientEntity> _entitiesToDestroy;

        public ClientPuskarInitAbilitySystem(
            Contexts contexts)
        {
            _contexts = contexts;
            _requests = contexts.client.GetGroup(ClientMatcher.ClientPuskarAbilitySpawnRequest);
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
                var abilityEntityId = request.clientPuskarAbilitySpawnRequest.abilityEntityId;
                var serverEntity = serverContext.GetEntityWithEntityIdentity(abilityEntityId);
                var clientEntity = clientContext.GetEntityWithEntityIdentity(abilityEntityId);
                
                // With no client entity yet, the request is left alive and not queued for
                // destruction, so it is tried again on a later run.
                if (clientEntity == null)
                {
                    continue;
                }
                
                _entitiesToDestroy.Add(request);
                
                // The server ability is already gone, so there is nothing to mount.
                if (serverEntity == null)
                {
                    continue;
                }

                serverEntity.puskarAbility.CopyTo(clientEntity);

                // The server ability's parent id names the owning character, which is looked up in
                // the client context.
                var ownerEntity = _contexts.client.GetEntityWithEntityIdentity(serverEntity.parent.Value);
                if (!ownerEntity.hasView)
                {
                    Log.Error("Owner does not has view. Possible wrong execution order?");
                }
                else
                {
                    var ownerTransform = (MonoBehaviour)ownerEntity.view.Controller;
                    var slotNumber = clientEntity.characterSlotNumber.value;

                    // Picks the first child description whose slot number equals the ability's
                    // slot, so slot 2 matches only the child marked 2. With no match, no mount
                    // point is added.
                    foreach (var attachedAbility in ownerTransform.GetComponentsInChildren<PuskarUnityAbilityDescription>())
                    {
                        if (attachedAbility.GetComponent<AbilityUnitySlotNumber>().slotNumber == slotNumber)
                        {
                            clientEntity.AddMountPoint(GetMountPoint(ownerTransform.transform, attachedAbility));
                            break;
                        }
                    }
                }
            }
            
            foreach (var entity in _entitiesToDestroy)
            {
                entity.Destroy();
            }
            _entitiesToDestroy.Clear();
        }

        /// <summary>
        /// Falls back to the owner's own transform when the pivot is unset or reading it throws, so
        /// a transform is returned in every case.
        /// </summary>
        private static Transform GetMountPoint(
            Transform ownerTransform,
            PuskarUnityAbilityDescription attachedAbility)
        {
            try
            {
                if (attachedAbility.damageZonePivot != null)
                {
                    return attachedAbility.damageZonePivot;
                }
                
                Log.Warn("Puskar damage zone pivot not set. Character position will used as fallback.");
                return ownerTransform;
            }
            catch (Exception e)
            {
                Log.Warn("Error on get puskar damage zone pivot. Character position will used as fallback.\r\n" + e);
                return ownerTransform;
            }
        }
    }
}
