/*
 * Replicated Vector3 direction whose serialization comes entirely from the Vector3 base.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class ViewDirectionComponent : Vector3RIComponentBase<ViewDirectionComponent> {
    }
}
