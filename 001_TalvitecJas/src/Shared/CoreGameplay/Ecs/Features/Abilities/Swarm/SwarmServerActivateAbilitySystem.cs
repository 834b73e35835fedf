using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    /// <summary>
    /// Handles activation events. It records the start time, sets the delay and block flags, and
    /// tags the weapons this swarm controls.
    /// </summary>
    public class SwarmServerActivateAbilitySystem : IEventSystem
    {
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;

        public SwarmServerActivateAbilitySystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            EventsGroup = contexts.events.GetGroup(EventsMatcher.ActivatedEvent);
        }

        public IGroup<EventsEntity> EventsGroup { get; }

        public void Handle(IReadOnlyCollection<EventsEntity> events)
        {
            foreach (var eventEntity in events)
            {
                var abilityId = eventEntity.activatedEvent.entityId;
                var ability = _contexts.server.GetEntityWithEntityIdentity(abilityId);

                // The component forces multiple actions
                if (ability.hasSwarmServerState || !ability.hasSwarmAbility)
                {
                    // A swarm that already has server state ignores repeated activations.
                    // Activations of other abilities pass through this group too.
                    continue;
                }

                var swarmServer = ability.GetOrAdd<SwarmServerStateComponent>();
                swarmServer.startTime = _timeService.TimeSinceStart;
                ref var waitWeaponShooting = ref swarmServer.waitWeaponShooting;
                // Entitas pools component instances, so a reused component may carry an old
                // dictionary. It is cleared rather than replaced.
                if (waitWeaponShooting == null)
                {
                    waitWeaponShooting = new Dictionary<CcgEntityId, int>();
                }
                waitWeaponShooting.Clear();

                ability.isSwarmShootDelay = true;
                // Both flags are replicated so the client shoot process and IsAbilityCanBeUsed see
                // them.
                ability.AddReplication<SwarmShootDelayComponent>(ReplicationKind.Public);

                ability.isSwarmAbilityBlocked = true;
                ability.AddReplication<SwarmAbilityBlockedComponent>(ReplicationKind.Public);

                CollectSwarmWeapon(ability.parent.Value, abilityId, ability.characterSlotNumber.value, waitWeaponShooting);
            }
        }

        /// <summary>
        /// Find all weapons activated by swarm ability and associate one with swarm process.
        /// Weapon activated by ability should have negative value of slot number.
        /// </summary>
        /// <param name="rootId">Id of character or weapon chain's root</param>
        /// <param name="swarmAbilityId">Id of swarm ability - parent for weapon</param>
        /// <param name="swarmSlotNumber">Slot number of swarm ability</param>
        /// <param name="outWeapons">Weapons collection to fill</param>
        private void CollectSwarmWeapon(CcgEntityId rootId, CcgEntityId swarmAbilityId, uint swarmSlotNumber, Dictionary<CcgEntityId, int> outWeapons)
        {
            var server = _contexts.server;

            var weaponChain = server.GetEntitiesWithParent(rootId);
            // A root with no children leaves the dictionary empty.
            if (weaponChain.Count == 0)
            {
                return;
            }

            // Collect all weapons, activated by this swarm. Weapon and ability occupies different
            // slots even if player characters has one in hands: weapon has negative value.
            foreach (var entity in weaponChain)
            {
                // Check, because even inactive weapon has this component.
                if (!entity.hasWeapon || !entity.hasActivateByAbility)
                {
                    continue;
                }

                // Ability-activated weapons store a negative slot, so an abilitySlot of -2 matches
                // swarm slot 2.
                if (Math.Abs(entity.activateByAbility.abilitySlot) != swarmSlotNumber)
                {
                    continue;
                }

                // A weapon without ShotsCount is recorded with 0 shots.
                var remainingShots = entity.hasShotsCount ? (int)entity.shotsCount.value : 0;
                // The tag is what SwarmServerHealOnHitSystem uses to credit hits to this swarm.
                entity.ReplaceSwarmWeapon(swarmAbilityId);
                outWeapons.Add(entity.entityIdentity.value, remainingShots);
            }
        }
    }
}
