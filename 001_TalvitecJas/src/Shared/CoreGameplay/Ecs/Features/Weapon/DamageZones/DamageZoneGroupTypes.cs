/*
 * How damage zones are grouped: none, by slot, by character or by team.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public enum DamageZoneGroupTypes : byte
    {
        None,
        Slot,
        Character,
        Team
    }
}
