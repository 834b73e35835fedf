/*
 * Keeps one Puskar speed factor on every living member of each Puskar zone's population, and
 * removes factors from targets that left or died. Each frame, the zone's existing factors are
 * loaded into a map keyed by target. Members that still have a factor are struck off the map,
 * members without one get a new factor, and whatever remains in the map is destroyed.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    /// <inheritdoc />
    public class ServerPuskarApplyMoveDebuffSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _puskarZones;
        /// <summary>
        /// Per-zone scratch map from target id to the speed-factor entity this zone applied to that
        /// target.
        /// </summary>
        private readonly Dictionary<CcgEntityId, ServerEntity> _zoneDebuffsForRemove;

        /// <inheritdoc />
        public ServerPuskarApplyMoveDebuffSystem(Contexts contexts)
        {
            _contexts = contexts;
            _zoneDebuffsForRemove = new Dictionary<CcgEntityId, ServerEntity>();

            _puskarZones = contexts.server
                .GetGroup(ServerMatcher.PuskarAbility);
        }

        /// <inheritdoc />
        public void Execute()
        {
            if (_puskarZones.count == 0)
            {
                return;
            }

            var server = _contexts.server;

            foreach (var puskarZoneEntity in _puskarZones)
            {
                try
                {
                    var zoneEntityId = puskarZoneEntity.entityIdentity.value;
                    var zoneConfig = puskarZoneEntity.puskarAbility;


                    var zoneSpeedFactors = server.GetEntitiesWithPhysicsMoveSpeedFactorParent(zoneEntityId);
                    foreach (var zoneSpeedFactor in zoneSpeedFactors)
                    {
                        var comp = zoneSpeedFactor.physicsMoveSpeedFactor;
                        // Dictionary.Add throws on a repeated key, so this relies on a zone
                        // keeping at most one factor per target.
                        _zoneDebuffsForRemove.Add(comp.target, zoneSpeedFactor);
                    }

                    if (puskarZoneEntity.hasZonePopulated)
                    {
                        var zonePopulation = puskarZoneEntity.zonePopulated.population;
                        foreach (var zoneChild in zonePopulation)
                        {
                            var characterEntity = server.GetEntityWithEntityIdentity(zoneChild);
                            var characterIsDead = characterEntity is null || characterEntity.hasDead;
                            // Dead or missing members are skipped without leaving the map, so
                            // their factor is destroyed below.
                            if (characterIsDead)
                            {
                                continue;
                            }

                            // Example: with factors on A and B and a population of B and C, B
                            // keeps its factor, C gets a new one, and A's factor is destroyed.
                            if (_zoneDebuffsForRemove.Remove(zoneChild))
                            {
                                continue;
                            }

                            PhysicsMoveSpeedFactorComponentHelper
                                .AddSpeedFactor(_contexts.server, zoneChild, zoneEntityId,
                                    zoneConfig.zoneSpeedFactor.value);
                        }
                    }

                    foreach (var (_, speedFactor) in _zoneDebuffsForRemove)
                    {
                        speedFactor.Destroy();
                    }
                }
                finally
                {
                    // The map is cleared in finally, so a failure on one zone does not leak its
                    // entries into the next zone.
                    _zoneDebuffsForRemove.Clear();
                }
            }
        }
    }
}
