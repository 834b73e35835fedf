
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    /// <summary>
    /// Beacon defenses, keyed by damage source rather than by character.
    /// </summary>
    [Server]
    public class BeaconDefendedStatisticComponent: BaseDamageSourceStatisticComponent<BeaconDefendedStatisticComponent>
    {
    }
}
