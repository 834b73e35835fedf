/*
 * Server-only boolean component whose value handling comes from the bool base.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Server]
    public class ImmortalComponent : BoolRIComponentBase<ImmortalComponent> {
    }
}
