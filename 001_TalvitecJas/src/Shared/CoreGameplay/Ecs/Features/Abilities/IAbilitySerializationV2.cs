namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    /// <summary>
    /// Marks ability descriptions that become client-only ability entities.
    /// </summary>
    public interface IAbilitySerializationV2
    {
    }
}
