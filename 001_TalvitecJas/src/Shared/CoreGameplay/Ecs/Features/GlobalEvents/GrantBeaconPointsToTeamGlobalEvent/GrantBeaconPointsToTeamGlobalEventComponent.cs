/*
 * Server-side meta component holding how many beacon points a team receives when the event entity
 * dies. The integer field is created through the auto-replication base.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    [Server]
    [Meta]
    public class GrantBeaconPointsToTeamGlobalEventComponent : AutoReplicationBase
    {
        public IntField pointsAmount;

        public GrantBeaconPointsToTeamGlobalEventComponent()
        {
            pointsAmount = Int();
        }
    }
}
