/*
 * Client-side registration for the reset-beacons event, adding the load system that sets the event
 * flag on meta entities.
 */
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    public static class ResetBeaconsGlobalEventClientModule
    {
        public static void Init(ClientGameBuilder builder)
        {
            builder.AddLoadMetaSystem(new ResetBeaconsGlobalEventLoadSystem());
        }
    }
}
