/*
 * Two server systems that end an active invisibility early. Both consider an ability only when its
 * remaining auto-deactivation time is at most secondDuration, and both need its parent character.
 * The hit system collects, each frame, the parents still flagged invisible and requests an
 * Interrupted deactivation on the first kinetic DamageDoneEvent against each. The shoot system
 * keeps each weapon's last shot count across frames and marks the weapons whose count changed this
 * frame. It requests a Manual deactivation when any weapon of the ability's parent shows such a
 * change.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.Logging;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Invisibility
{
    public class ServerInvisibilityAbilityDeactivateOnHitSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerInvisibilityAbilityDeactivateOnHitSystem>();

        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _damageEvents;
        private readonly IGroup<ServerEntity> _activeInvisibleAbilities;
        /// <summary>
        /// Maps a parent id to its character and ability; rebuilt each frame and emptied in
        /// Execute's finally block even when processing throws.
        /// </summary>
        private readonly IDictionary<CcgEntityId, (ServerEntity TargetEntity, ServerEntity Ability)> _invisibleEntities;

        public ServerInvisibilityAbilityDeactivateOnHitSystem(Contexts contexts)
        {
            _contexts = contexts;
            _invisibleEntities = new Dictionary<CcgEntityId, (ServerEntity, ServerEntity)>();
            _damageEvents = contexts.events.GetGroup(
                EventsMatcher.DamageDoneEvent);
            _activeInvisibleAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.InvisibilityAbility,
                ServerMatcher.Active,
                ServerMatcher.Parent));
        }

        public void Execute()
        {
            try
            {
                EnrichInvisibleEntities();
                ProcessEvents();
            }
            finally
            {
                _invisibleEntities.Clear();
            }
        }

        private void EnrichInvisibleEntities()
        {
            if (_activeInvisibleAbilities.count == 0)
            {
                return;
            }

            // can be less or equals only, long enough deactivation time for restart without a problem
            foreach (var ability in _activeInvisibleAbilities)
            {
                var parent = ability.parent.Value;
                // With activationDelay 0.5, firstDuration 2 and secondDuration 3, activation sets
                // the value to 5.5, which is skipped; the ability is considered only at 3 or
                // below.
                var maxTillDeactivationTime = ability.invisibilityAbility.secondDuration.value;
                // An ability without AutoDeactivate counts as 0 and always passes the check.
                var timeTillDeactivation = ability.hasAutoDeactivate ? ability.autoDeactivate.timeTillDeactivation : 0f;
                if (timeTillDeactivation > maxTillDeactivationTime)
                {
                    continue;
                }
                var character = _contexts.server.GetEntityWithEntityIdentity(parent);
                // A character whose Invisible flag is already off is not tracked, so hits on it
                // are ignored.
                if (!character.isInvisible)
                {
                    continue;
                }
                // Indexer assignment: if two qualifying abilities share a parent, the later one in
                // group order is the one deactivated.
                _invisibleEntities[parent] = (character, ability);
            }
        }

        private void ProcessEvents()
        {
            if (_damageEvents.count == 0)
            {
                return;
            }

            foreach (var damageEvent in _damageEvents)
            {
                var damage = damageEvent.damageDoneEvent;
                // Only kinetic damage to a tracked victim interrupts; other damage kinds pass
                // through.
                if (damage.damageKind == DamageKind.Kinetic && _invisibleEntities.TryGetValue(damage.victimId, out var victimData))
                {
                    var ability = victimData.Ability;
                    ability.RequestInternalDeactivation(DeactivationReason.Interrupted);
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug($"Interrupt invisibility deactivation requested (game_id={_contexts.server.game.id.Value}," +
                                  $"ability_id={ability.entityIdentity.value}," +
                                  $"ability_owner_id={ability.ownerId.Value}" +
                                  $"ability_parent_entity_id={ability.parent.Value})");
                    }

                    // Removing the victim keeps later kinetic hits on it in the same frame from
                    // requesting again.
                    _invisibleEntities.Remove(damage.victimId);
                }
            }
        }
    }

    public class ServerInvisibilityAbilityDeactivateOnShootSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ServerInvisibilityAbilityDeactivateOnShootSystem>();

        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _activeAbilities;
        private readonly IGroup<ServerEntity> _weapons;

        /// <summary>
        /// Maps a weapon identity to its last seen shot count; kept between frames, because the
        /// change test needs the previous value.
        /// </summary>
        private readonly Dictionary<CcgEntityId, Holder> _lastShotsCount;

        public ServerInvisibilityAbilityDeactivateOnShootSystem(Contexts contexts)
        {
            _contexts = contexts;
            _lastShotsCount = new Dictionary<CcgEntityId, Holder>();
            _weapons = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.Weapon,
                ServerMatcher.EntityIdentity,
                ServerMatcher.Parent));
            _activeAbilities = contexts.server.GetGroup(ServerMatcher.AllOf(
                ServerMatcher.InvisibilityAbility,
                ServerMatcher.Parent,
                ServerMatcher.Active));
        }

        public void Execute()
        {
            // Weapons are refreshed before abilities so the changed flags describe this frame.
            UpdateWeapons();
            UpdateAbilities();
        }

        private void UpdateWeapons()
        {
            if (_weapons.count == 0)
            {
                return;
            }

            foreach (var weapon in _weapons)
            {
                if (!_lastShotsCount.TryGetValue(weapon.entityIdentity.value, out var holder))
                {
                    holder = new Holder();
                    _lastShotsCount.Add(weapon.entityIdentity.value, holder);
                }
                var prev = holder.value;
                // A weapon without ShotsCount counts as 0.
                var current = weapon.hasShotsCount ? weapon.shotsCount.value : 0U;
                holder.value = (int)current;
                // The int and uint values are compared after both widen to long. A weapon seen for
                // the first time starts from 0, so one already at 4 shots is marked changed on
                // that first frame.
                holder.changed = prev != current;
            }
        }

        private void UpdateAbilities()
        {
            if (_activeAbilities.count == 0)
            {
                return;
            }

            // can be less or equals only, long enough deactivation time for restart without a problem
            foreach (var ability in _activeAbilities)
            {
                var parent = ability.parent.Value;
                var maxTillDeactivationTime = ability.invisibilityAbility.secondDuration.value;
                var timeTillDeactivation = ability.hasAutoDeactivate ? ability.autoDeactivate.timeTillDeactivation : 0f;
                if (timeTillDeactivation > maxTillDeactivationTime)
                {
                    continue;
                }
                // Every entity with this parent; non-weapons are skipped below.
                var ownerWeapons = _contexts.server.GetEntitiesWithParent(parent);
                foreach (var weapon in ownerWeapons)
                {
                    if (!weapon.hasWeapon)
                    {
                        continue;
                    }

                    // The indexer needs the entry UpdateWeapons made for this weapon; a missing
                    // key throws KeyNotFoundException.
                    var shotWasMade = _lastShotsCount[weapon.entityIdentity.value].changed;
                    // RequestInternalDeactivation runs only when a shot was seen, and its result
                    // only gates the debug log. The loop goes on requesting for each further
                    // changed weapon.
                    if (shotWasMade && ability.RequestInternalDeactivation(DeactivationReason.Manual))
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug($"Invisibility deactivation requested via shooting (game_id={_contexts.server.game.id.Value}," +
                                      $"ability_id={ability.entityIdentity.value}," +
                                      $"ability_owner_id={ability.ownerId.Value}" +
                                      $"ability_parent_entity_id={ability.parent.Value}," +
                                      $"trigger_weapon_id={weapon.entityIdentity.value})");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mutable box, so dictionary entries are updated in place without reinsertion.
        /// </summary>
        private class Holder
        {
            public int value;
            public bool changed;
        }
    }
}
