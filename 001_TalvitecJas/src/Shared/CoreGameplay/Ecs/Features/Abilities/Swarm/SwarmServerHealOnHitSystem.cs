using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    /// <summary>
    /// Schedules one delayed heal for the swarm owner per hit that a swarm-tagged weapon lands on a
    /// flesh victim.
    /// </summary>
    public class SwarmServerHealOnHitSystem : IEventSystem
    {
        private readonly Contexts _contexts;

        public SwarmServerHealOnHitSystem(Contexts contexts)
        {
            _contexts = contexts;
            EventsGroup = contexts.events.GetGroup(EventsMatcher.DamageDoneEvent);
        }

        public IGroup<EventsEntity> EventsGroup { get; }

        public void Handle(IReadOnlyCollection<EventsEntity> events)
        {
            var server = _contexts.server;

            // Assume that 99% of time here 0 events. Therefore iterators do not use
            // meta framework for avoid unnecessary allocations.
            foreach (var e in events)
            {
                var damageEvent = e.damageDoneEvent;
                if (damageEvent.isEffect || !IsVictimASourceOfHealth(server, damageEvent))
                {
                    // Do not heal on effect tick or if those entities not exist.
                    continue;
                }

                // Only weapons tagged by SwarmServerActivateAbilitySystem count. Damage from any
                // other source is ignored.
                var weapon = server.GetEntityWithEntityIdentity(damageEvent.sourceId);
                if (weapon == null || !weapon.hasSwarmWeapon)
                {
                    // Damage done not by weapon or not by swarm.
                    continue;
                }

                var swarmId = weapon.swarmWeapon.swarmAbilityId;
                var swarm = server.GetEntityWithEntityIdentity(swarmId);
                if (swarm == null)
                {
                    // May be destroyed by some other feature. For example, round transition in
                    // combination with disabling swarm targeting OnCharacterDeath (ChainTriggers + har shaman).
                    continue;
                }

                // Again, a few rare case
                var swarmSettings = swarm.swarmAbility;
                // One process per hit, each healing the full amount. A hitsCount of 0 schedules
                // nothing, and 3 hits schedule three heals after restoreHealthDelay.
                for (var i = 0; i < damageEvent.hitsCount; i++)
                {
                    // Enrich in each loop iteration is a bit faster than copy component instance.
                    ProcessUtils.CreateProcess(server, SwarmServerHealProcess.ProcessName, SwarmServerHealProcess.Instance, Maybe.Some(swarmSettings.restoreHealthDelay.value)).AddSwarmAbilityReference(swarmId);
                }
            }
        }

        /// <summary>
        /// Simple check if victim is a source of health.
        /// </summary>
        private static bool IsVictimASourceOfHealth(ServerContext server, DamageDoneEvent damageEvent)
        {
            var victim = server.GetEntityWithEntityIdentity(damageEvent.victimId);
            if (victim == null)
            {
                // It is normal situation, because AoE event work with last server state.
                // Which does not includes death.
                return false;
            }

            // Victims without HealthKind count as material. Any other kind gives no heal.
            return !victim.hasHealthKind || victim.healthKind.value == HealthKind.Material;
        }
    }
}
