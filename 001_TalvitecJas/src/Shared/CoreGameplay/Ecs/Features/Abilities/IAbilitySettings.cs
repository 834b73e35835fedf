namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities
{
    /// <summary>
    /// Settings of an ability description; each ability kind extends it with its own values.
    /// </summary>
    public interface IAbilitySettings
    {
    }
}
