
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    /// <summary>
    /// Per-character count of beacon captures, with a running total.
    /// </summary>
    [Server]
    public class BeaconCapturedStatisticComponent: BaseCharacterStatisticComponent<BeaconCapturedStatisticComponent>
    {
    }
}
