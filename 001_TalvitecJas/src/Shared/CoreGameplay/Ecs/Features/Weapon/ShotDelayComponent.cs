/*
 * Float-valued shot delay component, declared for both the client and server contexts.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    [Server]
    public class ShotDelayComponent : FloatRIComponentBase<ShotDelayComponent>
    {
    }
}
