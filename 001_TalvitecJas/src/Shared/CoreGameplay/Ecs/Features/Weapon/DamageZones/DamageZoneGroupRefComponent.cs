/*
 * Links a zone entity to its damage zone group. ClientDamageZoneUtils sets it, and
 * ClientDamageZoneViewController reads it to build a group zone id.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    [Client, Server]
    public class DamageZoneGroupRefComponent : IComponent
    {
        public DamageZoneGroupId groupId;
    }
}
