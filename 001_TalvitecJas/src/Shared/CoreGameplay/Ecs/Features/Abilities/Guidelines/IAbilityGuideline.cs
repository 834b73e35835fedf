/*
 * Aiming guideline for an ability: Show it in an environment, Execute it with a deltaTime, and
 * Hide it. Hide reports through an out bool whether the ability should be applied.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines
{
    public interface IAbilityGuideline
    {
        bool IsActive { get; }
        void Show(GuidelineEnvironment environment);
        void Execute(float deltaTime);
        void Hide(out bool shouldApplyAbility);
    }
}
