/*
 * A server-side damage zone group id, marked as a primary index so a single entity can be looked
 * up by id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    [Server]
    public class DamageZoneGroupComponent : IComponent
    {
        [PrimaryEntityIndex]
        public DamageZoneGroupId id;
    }
}
