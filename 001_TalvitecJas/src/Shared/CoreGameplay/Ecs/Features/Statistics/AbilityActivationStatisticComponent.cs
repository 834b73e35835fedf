
/*
 * Server per-character uint statistic; all of its behaviour comes from
 * BaseCharacterStatisticComponent.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    [Server]
    public class AbilityActivationStatisticComponent : BaseCharacterStatisticComponent<AbilityActivationStatisticComponent>
    {
    }
}
