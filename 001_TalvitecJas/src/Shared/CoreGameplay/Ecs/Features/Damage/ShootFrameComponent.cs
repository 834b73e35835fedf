/*
 * Shoot frame component present on client and server, built on a shared unsigned-int replication
 * base.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client, Server]
    public class ShootFrameComponent : UintRIComponentBase<ShootFrameComponent>
    {
    }
}
