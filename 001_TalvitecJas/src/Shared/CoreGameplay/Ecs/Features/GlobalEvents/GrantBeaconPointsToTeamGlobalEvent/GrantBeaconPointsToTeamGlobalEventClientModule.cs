/*
 * Client-side registration for the grant-beacon-points event. It adds the load system that reads
 * the event's points amount from source objects into meta entities.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    public static class GrantBeaconPointsToTeamGlobalEventClientModule
    {
        public static void Init(ClientGameBuilder builder)
        {
            builder.AddLoadMetaSystem(new GrantBeaconPointsToTeamGlobalEventLoadSystem());
        }
    }
}
