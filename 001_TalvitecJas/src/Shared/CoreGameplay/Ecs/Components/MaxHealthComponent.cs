/*
 * Replicated maximum health value built on the unsigned replication base.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class MaxHealthComponent : UintRIComponentBase<MaxHealthComponent> {
    }
}
