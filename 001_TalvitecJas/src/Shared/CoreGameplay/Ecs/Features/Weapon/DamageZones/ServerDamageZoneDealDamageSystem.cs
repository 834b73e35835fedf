/*
 * Applies damage from populated server damage zones at most once per whole second of game time,
 * and only in the battle state. Each zone with a population and an overwrite damage value deals
 * its damage directly when it has its own entity identity. Otherwise the damage is split among the
 * owners of its damage group. Every player entity in the zone's population receives kinetic damage
 * through DamageUtils.DoDamage.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Model;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public class ServerDamageZoneDealDamageSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly IGroup<ServerEntity> _damageZones;

        /// <summary>
        /// Whole second of TimeSinceStart at which damage was last applied. It is seeded at
        /// construction, so no tick fires in the first partial second.
        /// </summary>
        private int _lastSecond;

        public ServerDamageZoneDealDamageSystem(Contexts contexts, ITimeService timeService)
        {
            _contexts = contexts;
            _timeService = timeService;
            _lastSecond = Mathf.FloorToInt(_timeService.TimeSinceStart);
            _damageZones = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.ZonePopulated,
                ServerMatcher.SrvOverwriteDamage));
        }

        public void Execute()
        {
            if (!GameUtils.IsBattleState(_contexts))
            {
                return;
            }

            // Returns true while the floored second is unchanged. At 4.2 and 4.9 both floor to 4
            // and are skipped; at 5.0 damage runs and 5 is stored. A frame that jumps several
            // seconds still deals only one tick.
            if (WaitStabPeriod())
            {
                return;
            }

            foreach (var damageZone in _damageZones)
            {
                var damage = damageZone.srvOverwriteDamage.value;
                // A zone without its own identity falls back to group damage.
                if (!DoDamageForSpecificZone(damageZone, damage))
                {
                    DoDamageForDamageGroup(damageZone, damage);
                }
            }
        }

        private bool DoDamageForSpecificZone(ServerEntity damageZone, uint damage)
        {
            if (!damageZone.hasEntityIdentity)
            {
                return false;
            }

            var damageZoneEntityId = damageZone.entityIdentity.value;
            foreach (var playerEntityId in damageZone.zonePopulated.population)
            {
                DamageUtils.DoDamage(_contexts, damageZone.ownerId.Value, damageZoneEntityId, playerEntityId,
                    DamageKind.Kinetic,
                    false, 1, damage);
            }

            return true;
        }

        private void DoDamageForDamageGroup(ServerEntity damageZone, uint damage)
        {
            if (!damageZone.hasDamageZoneGroup || !damageZone.hasZoneOwners)
            {
                return;
            }

            var owners = damageZone.zoneOwners.ids;
            // Integer division: damage 10 shared by 3 owners gives 3 each, and the remainder is
            // dropped.
            var damagePerOwnerPerPlayer = damage / owners.Count;
            foreach (var ownerId in owners)
            {
                // Owners no longer in the server context are skipped, and their share is not
                // passed to anyone else.
                var zoneOwner = _contexts.server.GetEntityWithEntityIdentity(ownerId);
                if (zoneOwner == null)
                {
                    continue;
                }

                // Damage is attributed to this owner's own owner id and entity id, not the zone's.
                var ownerAsset = zoneOwner.ownerId.Value;

                foreach (var playerEntityId in damageZone.zonePopulated.population)
                {
                    DamageUtils.DoDamage(_contexts, ownerAsset, ownerId, playerEntityId,
                        DamageKind.Kinetic,
                        false, 1, (uint)damagePerOwnerPerPlayer);
                }
            }
        }

        private bool WaitStabPeriod()
        {
            var currentSecond = Mathf.FloorToInt(_timeService.TimeSinceStart);
            if (currentSecond == _lastSecond)
            {
                return true;
            }

            _lastSecond = currentSecond;
            return false;
        }
    }
}
