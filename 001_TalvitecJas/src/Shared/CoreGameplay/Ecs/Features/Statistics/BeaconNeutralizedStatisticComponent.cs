
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    /// <summary>
    /// Per-character count of beacon neutralizations, with a running total.
    /// </summary>
    [Server]
    public class BeaconNeutralizedStatisticComponent: BaseCharacterStatisticComponent<BeaconNeutralizedStatisticComponent>
    {
    }
}
