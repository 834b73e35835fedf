namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemWallShield
{
    /// <summary>
    /// Settings of the wall shield ability: the drop item settings, with nothing added.
    /// </summary>
    public interface IDropItemWallShieldAbilitySettings : IDropItemAbilitySettings
    {
    }
}
