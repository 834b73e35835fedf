/*
 * Ability description that also exposes jump settings.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Jump
{
    public interface IJumpAbilityDescription : IAbilityDescription
    {
        IJumpAbilitySettings JumpSettings { get; }
    }
}
