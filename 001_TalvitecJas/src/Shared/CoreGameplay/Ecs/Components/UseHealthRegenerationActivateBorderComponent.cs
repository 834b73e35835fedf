/*
 * Replicated boolean setting shared by client and server, with its value handling inherited from
 * the bool base.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class UseHealthRegenerationActivateBorderComponent : BoolRIComponentBase<UseHealthRegenerationActivateBorderComponent> {
    }
}
