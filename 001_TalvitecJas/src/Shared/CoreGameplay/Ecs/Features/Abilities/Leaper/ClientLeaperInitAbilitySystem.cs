/*
 * Resolves each pending leaper init request into a mount point on the client ability entity. The
 * request's id is looked up in both the client and server contexts. The server ability supplies
 * the parent character, and that character's view hierarchy is searched for the leaper description
 * with the ability's slot number. Once the client ability exists, a request is consumed whatever
 * happens next, and requests are destroyed only after the whole group has been walked.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using IExecuteSystem = Entitas.IExecuteSystem;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public class ClientLeaperInitAbilitySystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientLeaperInitAbilitySystem>();

        private readonly Contexts _contexts;
        /// <summary>
        /// Pending requests, created on the client context by
        /// ClientLeaperScheduleInitAbilitySystem.
        /// </summary>
        private readonly IGroup<ClientEntity> _requests;
        /// <summary>
        /// Reused buffer of handled requests; destroying them inside the foreach would change the
        /// group being enumerated.
        /// </summary>
        private readonly List<ClientEntity> _entitiesToDestroy;

        public ClientLeaperInitAbilitySystem(Contexts contexts)
        {
            _contexts = contexts;
            _requests = contexts.client.GetGroup(ClientMatcher.ClientLeaperInitAbilityRequest);
            _entitiesToDestroy = new List<ClientEntity>();
        }

        public void Execute()
        {
            if (_requests.count == 0)
            {
                return;
            }

            var client = _contexts.client;
            var server = _contexts.server;

            foreach (var request in _requests)
            {
                var abilityEntityId = request.clientLeaperInitAbilityRequest.abilityEntityId;
                var serverAbility = server.GetEntityWithEntityIdentity(abilityEntityId);
                var clientAbility = client.GetEntityWithEntityIdentity(abilityEntityId);
                // A request whose client ability does not exist yet is left alive, so it is
                // retried on a later frame.
                if (clientAbility is null)
                {
                    continue;
                }

                _entitiesToDestroy.Add(request);

                // The server ability is already gone, so there is nothing to mount.
                if (serverAbility is null)
                {
                    continue;
                }

                var parentEntity = client.GetEntityWithEntityIdentity(serverAbility.parent.Value);
                // The request is already queued for destruction at this point, so this logged case
                // is not retried.
                if (!parentEntity.hasView)
                {
                    Log.Error("Leaper ability parent does not has view. Possible wrong execution order? " +
                              "(parent=" + client.DumpSignificantEntity(parentEntity) + ")");
                    continue;
                }

                var ownerTransform = (MonoBehaviour) parentEntity.view.Controller;
                var slotNumber = clientAbility.characterSlotNumber.value;
                // Only the first description whose AbilityUnitySlotNumber matches the ability's
                // slot is used. If none matches, no mount point is added.
                var abilityDescriptions = ownerTransform.GetComponentsInChildren<LeaperAbilityDescription>();
                foreach (var ability in abilityDescriptions)
                {
                    if (ability.GetComponent<AbilityUnitySlotNumber>().slotNumber != slotNumber)
                    {
                        continue;
                    }

                    clientAbility.AddMountPoint(GetMountPoint(ownerTransform.transform, ability));
                    break;
                }
            }

            foreach (var entity in _entitiesToDestroy)
            {
                entity.Destroy();
            }

            // Clearing the buffer keeps the next frame from destroying these entities again.
            _entitiesToDestroy.Clear();
        }

        /// <summary>
        /// Prefers the description's collision center pivot and falls back to the owner transform,
        /// both when the pivot is unset and when reading it throws.
        /// </summary>
        private static Transform GetMountPoint(Transform ownerTransform, LeaperAbilityDescription attachedAbility)
        {
            try
            {
                // Unity's overloaded != also treats a destroyed pivot object as null here.
                if (attachedAbility.collisionCenterPivot != null)
                {
                    return attachedAbility.collisionCenterPivot;
                }

                Log.Warn("Leaper collision center pivot not set. Character position will used as fallback.");
                return ownerTransform;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error on get leaper collision center pivot zone" +
                              " pivot. Character position will used as fallback.");
                return ownerTransform;
            }
        }
    }
}
