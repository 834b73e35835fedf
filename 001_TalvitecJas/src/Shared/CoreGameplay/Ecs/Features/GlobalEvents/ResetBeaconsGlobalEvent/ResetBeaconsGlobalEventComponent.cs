/*
 * Flag component, server-side and meta, marking an entity whose death resets beacons. It is read
 * and set as isResetBeaconsGlobalEvent.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    [Server]
    [Meta]
    public class ResetBeaconsGlobalEventComponent : BoolRIComponentBase<ResetBeaconsGlobalEventComponent>
    {
    }
}
