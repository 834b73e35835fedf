/*
 * Runs on the client and ends an active transport-mode ability when its mount point overlaps an
 * obstacle. It walks server abilities that are active, finds each one's client entity and tests a
 * sphere around the mount point. On a hit it marks the client ability as stopped and schedules
 * StopTransportModeAbilityRPC with the activation number and entity id. The stopped marker carries
 * that activation number, so each activation sends at most one request. For example, once
 * activation 3 is stopped, later frames skip it while the server still reports 3, but a new
 * activation 4 is tested again.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Network;
using Talvitec.Jas.Shared.Network.Messages;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.TransportMode
{
    public class ClientTransportModeBreakSystem : IExecuteSystem
    {
        /// <summary>
        /// Reused hit buffer for OverlapSphereNonAlloc. Unity writes at most the array length, so
        /// only up to 10 colliders per test are considered.
        /// </summary>
        private readonly Collider[] _colliders = new Collider[10];
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _serverAbilities;

        public ClientTransportModeBreakSystem(Contexts contexts)
        {
            _contexts = contexts;
            _serverAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.TransportModeAbility,
                ServerMatcher.Activation, ServerMatcher.Active));
        }

        public void Execute()
        {
            var clientContext = _contexts.client;
            var serverContext = _contexts.server;
            foreach (var serverAbility in _serverAbilities)
            {
                // Abilities seen on the server but not yet created in the client context are
                // skipped until they appear.
                var ability = clientContext.GetEntityWithEntityIdentity(serverAbility.entityIdentity.value);
                if (ability != null)
                {
                    var activationNumber = serverAbility.activation.activationNumber.value;
                    
                    // Process only abilities in 'not active' state 
                    if (ability.hasTransportModeAbilityStopped &&
                        ability.transportModeAbilityStopped.activationNumber == activationNumber)
                    {
                        continue;
                    }
                    
                    // The owner is looked up by actor in the server context, and its ActorId
                    // decides which colliders count as the player's own.
                    var playerEntity = serverContext.GetEntityWithActor(serverAbility.ownerId.Value);
                    if (IsAbilityShouldBeStopped(playerEntity.actor.ActorId, ability))
                    {
                        // Marked before the RPC is sent, so the next Execute skips this activation
                        // even before the server responds.
                        ability.ReplaceTransportModeAbilityStopped(activationNumber);
                                
                        // Send Rpc
                        var request = StopTransportModeAbilityRPC.Get();
                        request.ActivationNumber = activationNumber;
                        request.EntityId = serverAbility.entityIdentity.value.Value;
                        _contexts.ScheduleRpcCall(request);
                    }
                }
            }
        }

        private bool IsAbilityShouldBeStopped(CcgActorId playerId, ClientEntity ability)
        {
            var radiusWorld = ability.transportModeAbility.radius.value;
            // The sphere is centred on the mount point pivot, with the radius taken from the
            // ability component. Layer mask 1409 limits which colliders are tested.
            return FindObstacle(playerId, ability.mountPoint.pivot.position, radiusWorld, 1409);
        }

        private bool FindObstacle(CcgActorId playerId, Vector3 pivotPosition, float radius, int mask)
        {
            var collidersCount = UnityEngine.Physics.OverlapSphereNonAlloc(pivotPosition, radius, _colliders, mask);
            var isObstacle = false;
            for (var i = 0; i < collidersCount; i++)
            {
                // The first collider that qualifies ends the scan, since one obstacle is enough to
                // stop the ability.
                if (IsCorrectTarget(playerId, _colliders[i].transform))
                {
                    isObstacle = true;
                    break;
                }
            }

            return isObstacle;
        }

        /// <summary>
        /// A collider counts as an obstacle if it has no view entity above it, or its entity has no
        /// owner, or its owner is not this player. Colliders owned by the same player never block.
        /// </summary>
        private bool IsCorrectTarget(CcgActorId playerId, Transform target)
        {
            var targetViewController = target.GetComponentInParent<IViewController>();
            if (targetViewController == null || targetViewController.Entity == null)
            {
                // found collider on the terrain or other environment
                return true;
            }

            var targetEntity = targetViewController.Entity;
            if (!targetEntity.hasOwnerId)
            {
                return true;
            }

            return targetEntity.ownerId.Value.Value != playerId.Value;
        }
    }
}
