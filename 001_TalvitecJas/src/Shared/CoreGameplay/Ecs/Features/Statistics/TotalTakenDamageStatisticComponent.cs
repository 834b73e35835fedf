/*
 * Server component holding a single uint value through UintRIComponentBase, with nothing added
 * here.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    [Server]
    public class TotalTakenDamageStatisticComponent: UintRIComponentBase<TotalTakenDamageStatisticComponent>
    {
    }
}
