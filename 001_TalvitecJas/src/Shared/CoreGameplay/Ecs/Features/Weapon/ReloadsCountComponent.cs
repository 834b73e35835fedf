/*
 * Declares a uint-valued replicated component present in both client and server contexts.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    [Client, Server]
    public class ReloadsCountComponent : UintRIComponentBase<ReloadsCountComponent> { }
}
