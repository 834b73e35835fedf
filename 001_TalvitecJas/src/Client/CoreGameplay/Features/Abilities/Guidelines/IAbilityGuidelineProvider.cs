/*
 * Provider identified by an AbilityId that returns an IAbilityGuideline through Get.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;

    public interface IAbilityGuidelineProvider
    {
        AbilityId Id { get; }

        IAbilityGuideline Get();
    }
}
