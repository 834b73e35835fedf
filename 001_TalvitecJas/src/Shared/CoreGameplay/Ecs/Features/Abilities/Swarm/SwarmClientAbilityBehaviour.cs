/*
 * Client-side behaviour of the swarm ability, shared as a single instance. IsAbilityCanBeUsed
 * rejects use when the replicated server ability is missing or blocked, or when a client swarm
 * state already exists for that id. Use repeats the last check, gives the ability a mount point if
 * it has none, and starts SwarmClientShootProcess on a new entity carrying SwarmClientState.
 */
using System;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    public class SwarmClientAbilityBehaviour : IAbilityBehaviour, IAbilityUseOnClientCallback
    {
        public static readonly SwarmClientAbilityBehaviour Instance = new SwarmClientAbilityBehaviour();

        private SwarmClientAbilityBehaviour()
        {
        }

        public bool IsAbilityCanBeUsed(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // Command enrichment knows nothing about prediction. If client already predicted
            // swarm activation, another one should be ignored here.
            var swarmId = ability.entityIdentity.value;
            var server = contexts.server.GetEntityWithEntityIdentity(swarmId);
            if (server == null)
            {
                return false; // Race. Server destroy swarm ability.
            }

            if (server.isSwarmAbilityBlocked)
            {
                return false;
            }

            // A SwarmClientState entity for this id means a shoot process was already started
            // locally.
            return contexts.client.GetEntityWithSwarmClientState(swarmId) == null;
        }

        public void Use(Contexts contexts, ClientEntity character, ClientEntity swarm)
        {
            var clientContext = contexts.client;

            var swarmId = swarm.entityIdentity.value;
            if (clientContext.GetEntityWithSwarmClientState(swarmId) != null)
            {
                // Client already activated swarm. See IsAbilityCanBeUsed
                return;
            }

            // The mount point is normally set by SwarmClientInitAbilitySystem; if that has not
            // happened yet, it is resolved here from the owner's view the same way, with the
            // owner's transform as fallback.
            if (!swarm.hasMountPoint)
            {
                var transform = ((MonoBehaviour)contexts.client.GetEntityWithEntityIdentity(swarm.parent.Value).view.Controller).transform;
                var component = transform.GetComponentInChildren<SwarmAbilityDescription>();
                var mountPoint = component.targetingPivot != null ? component.targetingPivot : transform;
                swarm.AddMountPoint(mountPoint);
            }

            var processEntity = contexts.client.CreateEntity();
            // Keyed by swarm id through a primary index, this entity is what IsAbilityCanBeUsed
            // and the early return above look up.
            processEntity.AddSwarmClientState(swarmId);
            processEntity.AddProcess(SwarmClientShootProcess.ProcessName, SwarmClientShootProcess.Instance);
        }

        public void EmbedToCharacter(JasGameConfig gameConfig, Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            // Description holds enriched data for ability.
        }

        public Maybe<Type> EnrichActivationParameters(Contexts contexts, ClientEntity character, ClientEntity ability)
        {
            return Maybe<Type>.None;
        }
    }
}
