/*
 * Settings for a dropped turret: all drop-item settings plus an array of AbilityWeapon.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public interface IDropItemTurretAbilitySettings : IDropItemAbilitySettings
    {
        AbilityWeapon[] Weapons { get; }
    }
}
