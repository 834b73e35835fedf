namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Dummy
{
    /// <summary>
    /// Settings of the Dummy ability, which has none of its own.
    /// </summary>
    public interface IDummyAbilitySettings : IAbilitySettings
    {
    }
}
