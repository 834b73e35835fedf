/*
 * Server statistic keyed by damage source; all of its behaviour comes from
 * BaseDamageSourceStatisticComponent.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics
{
    [Server]
    public class KillsComponent: BaseDamageSourceStatisticComponent<KillsComponent>
    { 
    }
}
