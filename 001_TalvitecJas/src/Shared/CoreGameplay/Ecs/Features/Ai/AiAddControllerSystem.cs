/*
 * Attaches AI controllers to client entities for server AI entities waiting in a shared set,
 * creating at most one controller per Execute call. A queued entity that is disabled is dropped
 * from the set. One whose client entity cannot be found yet stays queued for a later call. The
 * controller name comes from the AiAssignBehaviour component, falls back to a default and is
 * forced under the "Ai/" prefix. Any controller already on the client entity is destroyed before
 * the new one is added. Removals are gathered during the loop and applied afterwards, because the
 * set cannot change while it is being enumerated.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiAddControllerSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<AiAddControllerSystem>();
        private const string AiLocationPrefix = "Ai/";
        private const string AiDefaultController = "Ai/AiDefaultController";
        private readonly Contexts _contexts;
        private readonly IAiBehaviourFactory _aiBehaviourFactory;
        /// <summary>
        /// Pending server AI entities. This system only reads and removes entries.
        /// </summary>
        private readonly HashSet<ServerEntity> _assignAiQueue;

        public AiAddControllerSystem(Contexts contexts, IAiBehaviourFactory aiBehaviourFactory,
            HashSet<ServerEntity> assignAiQueue)
        {
            _contexts = contexts;
            _aiBehaviourFactory = aiBehaviourFactory;
            _assignAiQueue = assignAiQueue;
        }

        public void Execute()
        {
            if (_assignAiQueue.Count == 0)
            {
                return;
            }

            // Created lazily, so a call that removes nothing allocates nothing.
            List<ServerEntity> toRemove = null;
            foreach (ServerEntity ai in _assignAiQueue)
            {
                if (!ai.isEnabled)
                {
                    toRemove ??= new List<ServerEntity>();
                    toRemove.Add(ai);
                    continue;
                }

                CcgEntityId entityIdentity = ai.entityIdentity.value;
                ClientEntity entity = _contexts.client.GetEntityWithEntityIdentity(entityIdentity);
                if (entity == null)
                {
                    // The client entity does not exist yet, so the entry stays in the set and is
                    // tried again on the next call.
                    continue;
                }

                if (entity.hasAiBehaviour)
                {
                    // The old controller must be destroyed before AddAiBehaviour, which would
                    // otherwise find the component already present.
                    DestroyPreviousBehavior(entity);
                }

                // An empty Maybe means no behaviour was named, so the default controller path is
                // used.
                if (!ai.aiAssignBehaviour.behaviour.TryGet(out string controllerName))
                {
                    controllerName = AiDefaultController;
                }

                // Example: "Sniper" becomes "Ai/Sniper", while "Ai/Sniper" and the default path
                // are left unchanged.
                if (!controllerName.StartsWith(AiLocationPrefix))
                {
                    controllerName = AiLocationPrefix + controllerName;
                }

                if (Log.IsDebugEnabled())
                {
                    Log.Debug($"Assign '{controllerName}' to AI entity. " +
                              $"{_contexts.server.DumpSignificantEntity(ai)}");
                }

                IAiController controller = _aiBehaviourFactory.CreateController(controllerName, entity);
                ((MonoBehaviour) controller).gameObject.name = GetControllerName(entity);
                entity.AddAiBehaviour(controller);
                toRemove ??= new List<ServerEntity>();
                toRemove.Add(ai);
                // Breaking here also means that disabled entries later in the set stay queued
                // until a later call reaches them.
                break;
            }

            if (toRemove == null)
            {
                return;
            }

            foreach (ServerEntity entity in toRemove)
            {
                _assignAiQueue.Remove(entity);
            }
        }

        /// <summary>
        /// The controller is read before RemoveAiBehaviour, because after that it can no longer be
        /// reached from the entity.
        /// </summary>
        private void DestroyPreviousBehavior(ClientEntity clientEntity)
        {
            IAiController controller = clientEntity.aiBehaviour.controller;
            _aiBehaviourFactory.DestroyController(controller);
            clientEntity.RemoveAiBehaviour();
        }

        /// <summary>
        /// Builds a label from the entity id. The owner actor id is added when the entity has an
        /// owner, and the player name is added when that actor exists and has one.
        /// </summary>
        private string GetControllerName(ClientEntity entity)
        {
            if (!entity.hasOwnerId)
            {
                return $"AI Controller (entity_id={entity.entityIdentity.value})";
            }

            ServerEntity ownerActor = _contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (ownerActor == null || !ownerActor.hasPlayerName)
            {
                return $"AI Controller (entity_id={entity.entityIdentity.value},actor_id={entity.ownerId.Value})";
            }

            return $"AI Controller (entity_id={entity.entityIdentity.value}," +
                   $"actor_id={entity.ownerId.Value}," +
                   $"name={ownerActor.playerName.name})";
        }
    }
}
