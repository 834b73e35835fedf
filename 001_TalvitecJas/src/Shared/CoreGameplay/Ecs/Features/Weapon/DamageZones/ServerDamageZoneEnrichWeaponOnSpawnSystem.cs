/*
 * Runs when a weapon spawns on the server and turns each damage-zone description among the
 * weapon's child meta entities into a damage group. GetDamageZoneGroupId resolves the group id
 * through DamageGroupIdManager according to the description's group type. A new group gets a fresh
 * server entity carrying the group id and the zone's damage. A shared group keeps the highest
 * damage of all weapons that joined it. Finally, the pairs of zone asset name and group id are
 * stored on the weapon in a DamageZoneGroupsMapComponent and marked for Init replication.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ServerDamageZoneEnrichWeaponOnSpawnSystem : ISpawnChildrenSystem
    {
        private readonly Contexts _contexts;
        private readonly DamageGroupIdManager _damageGroupIdManager;
        /// <summary>
        /// Scratch list reused across Execute calls. It is cleared at the start of each call, so
        /// pairs from an earlier weapon do not leak in.
        /// </summary>
        private readonly List<(string zoneSource, DamageZoneGroupId id)> _reusableDamageGroupAssigment; 

        public ServerDamageZoneEnrichWeaponOnSpawnSystem(Contexts contexts, DamageGroupIdManager damageGroupIdManager)
        {
            _contexts = contexts;
            _damageGroupIdManager = damageGroupIdManager;
            _reusableDamageGroupAssigment = new List<(string zoneSource, DamageZoneGroupId id)>();
        }

        public void Execute(ServerEntity weapon)
        {
            _reusableDamageGroupAssigment.Clear();
            
            var weaponMetaId = weapon.metaRef.value;
            foreach (var metaEntity in _contexts.meta.GetEntitiesWithMetaParentId(weaponMetaId))
            {
                if (!metaEntity.hasDamageZoneDescription)
                {
                    continue;
                }
                
                var descriptionComponent = metaEntity.damageZoneDescription;
                // The zone asset name identifies the zone kind, both when looking up shared groups
                // and in the weapon's map.
                var zoneInstanceLink = metaEntity.metaSourceLink.link.AssetName;
                var damageZoneGroupType = (DamageZoneGroupTypes)descriptionComponent.damageGroupType.value;

                var groupId = GetDamageZoneGroupId(weapon, zoneInstanceLink, damageZoneGroupType, out var isNewGroup);
                _reusableDamageGroupAssigment.Add((zoneInstanceLink, groupId));
                if (isNewGroup)
                {
                    var server = _contexts.server.CreateEntity();
                    server.AddDamageZoneGroup(groupId);
                    server.AddSrvOverwriteDamage(descriptionComponent.damage.value);
                    continue;
                }

                var entityWithDamageZoneGroup = _contexts.server.GetEntityWithDamageZoneGroup(groupId);
                var zoneDamageRef = entityWithDamageZoneGroup.srvOverwriteDamage;
                // An existing group keeps the larger damage: a group at 20 joined by a zone of 35
                // becomes 35, while a zone of 10 leaves it at 20.
                zoneDamageRef.value = Math.Max(zoneDamageRef.value, descriptionComponent.damage.value);
            }
            
            // Weapons with no damage zones get no map component and no replication.
            if (_reusableDamageGroupAssigment.Count == 0)
            {
                return;
            }
            // The initializer empties the component's list, creating it if null, so a reused
            // component drops earlier pairs before the new ones are appended.
            weapon.GetOrAdd<DamageZoneGroupsMapComponent>(
                c =>
                {
                    if (c.zones == null)
                    {
                        c.zones = new List<(string zoneSource, DamageZoneGroupId id)>();
                    }
                    c.zones.Clear();
                })
                .zones.AddRange(_reusableDamageGroupAssigment);
            weapon.AddReplication<DamageZoneGroupsMapComponent>(ReplicationKind.Init);
        }

        private DamageZoneGroupId GetDamageZoneGroupId(ServerEntity weapon, string damageZoneSourceLink, DamageZoneGroupTypes damageZoneGroupType, out bool isNewGroup)
        {
            switch (damageZoneGroupType)
            {
                // Ungrouped zones always get a fresh unique id, so each gets its own damage
                // entity.
                case DamageZoneGroupTypes.None:
                    isNewGroup = true;
                    return _damageGroupIdManager.NewUniqueDamageGroupId();
                case DamageZoneGroupTypes.Slot:
                    // Slot groups are keyed by the weapon's parent, the zone asset and the
                    // weapon's character slot number, so the weapon needs both a parent and a slot
                    // component.
                    return _damageGroupIdManager.GetSlotDamageGroupId(weapon.parent.Value, damageZoneSourceLink, weapon.characterSlotNumber.value, out isNewGroup);
                case DamageZoneGroupTypes.Character:
                    return _damageGroupIdManager.GetCharacterDamageGroupId(weapon.parent.Value, damageZoneSourceLink, out isNewGroup);
                case DamageZoneGroupTypes.Team:
                    if (!weapon.GetTeam(_contexts).TryGet(out Team team))
                    {
                        // A weapon with no team falls back to a per-character group.
                        return _damageGroupIdManager.GetCharacterDamageGroupId(weapon.parent.Value, damageZoneSourceLink, out isNewGroup);
                    }
                    return _damageGroupIdManager.GetTeamDamageGroupId(team, damageZoneSourceLink, out isNewGroup);
                default:
                    // Any value outside the known group types throws.
                    throw new ArgumentOutOfRangeException(nameof(damageZoneGroupType), damageZoneGroupType, null);
            }
        }
    }
}
