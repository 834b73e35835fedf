/*
 * Resolves queued swarm mount requests on the client each update. For every request it looks up
 * the ability in both the server and client contexts and waits while the client ability or its
 * owner is missing. Otherwise it finds the SwarmAbilityDescription in the owner's view whose slot
 * number matches the ability's, and sets the ability's mount point from it. Resolved and
 * unresolvable requests are collected during the loop and destroyed only afterwards, so the group
 * is not changed while being iterated.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public class SwarmClientInitAbilitySystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<SwarmClientScheduleInitAbilitySystem>();

        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _requests;
        /// <summary>
        /// Reused between updates and cleared at the end of Execute, so it is empty at each start.
        /// </summary>
        private readonly List<ClientEntity> _entitiesToDestroy;


        public SwarmClientInitAbilitySystem(Contexts contexts)
        {
            _contexts = contexts;
            _requests = contexts.client.GetGroup(ClientMatcher.SwarmClientInitAbilityRequest);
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

            // All initialization is eventually (server state can not be updated
            // on the exact moment) should be resolved here.
            foreach (var request in _requests)
            {
                var abilityId = request.swarmClientInitAbilityRequest.abilityEntityId;

                // Entities are eventually consistent if the server state is newer.
                var serverAbility = serverContext.GetEntityWithEntityIdentity(abilityId);
                // A null client ability leaves the request in place to be tried again next update.
                var clientAbility = clientContext.GetEntityWithEntityIdentity(abilityId);
                // Race: It is a valid situation when abilities received from server
                // earlier in time than its owner and controller/view.
                if (clientAbility != null)
                {
                    // The server ability is already gone, so there is nothing to mount.
                    if (serverAbility == null)
                    {
                        // A client ability whose server counterpart is gone can never be mounted,
                        // so the request is dropped.
                        _entitiesToDestroy.Add(request);
                        continue;
                    }

                    var owner = _contexts.client.GetEntityWithEntityIdentity(serverAbility.parent.Value);
                    // The owner may arrive later than the ability; keep the request and retry.
                    if (owner == null)
                    {
                        continue;
                    }

                    // Still need to be cleared afterwards.
                    _entitiesToDestroy.Add(request);
                    // From this point the request is always dropped, even when the owner has no
                    // view or no description matches the slot.
                    if (!owner.hasView)
                    {
                        Log.Error("Owner does not has view. Possible wrong execution order?");
                        continue;
                    }

                    var ownerController = (MonoBehaviour)owner.view.Controller;
                    var attachedSlotNumber = clientAbility.characterSlotNumber.value;

                    // Several descriptions can sit under one owner; the slot number on each one's
                    // AbilityUnitySlotNumber picks the one for this ability, and only the first
                    // match is used.
                    var attachedAbilities = ownerController.GetComponentsInChildren<SwarmAbilityDescription>();
                    foreach (var attachedAbility in attachedAbilities)
                    {
                        var slotNumber = attachedAbility.GetComponent<AbilityUnitySlotNumber>().slotNumber;
                        if (slotNumber == attachedSlotNumber)
                        {
                            // A second mount is refused and logged rather than replacing the
                            // existing point.
                            if (clientAbility.hasMountPoint)
                            {
                                Log.Error(
                                    "Unexpected attempt to attach swarm mount point, which already mounted"
                                    + LogUtils.DumpSignificantEntity(clientContext, clientAbility));
                                break;
                            }

                            var mountPoint = GetMountPoint(ownerController.transform, attachedAbility);
                            clientAbility.AddMountPoint(mountPoint);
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
        /// Falls back to the owner's transform when the pivot is unset or reading it throws,
        /// logging a warning in both cases.
        /// </summary>
        private static Transform GetMountPoint(Transform ownerTransform, SwarmAbilityDescription attachedAbility)
        {
            try
            {
                if (attachedAbility.targetingPivot != null)
                {
                    return attachedAbility.targetingPivot;
                }

                Log.Warn("Swarm targeting pivot not set. Character position will used as fallback.");
                return ownerTransform;
            }
            catch (System.Exception exception)
            {
                Log.Warn("Error on get swarm targeting pivot. Character position will used as fallback.\r\n" + exception);
                return ownerTransform;
            }
        }
    }
}
