/*
 * Flag component shared by client and server; all of its boolean state and behaviour comes from
 * BoolRIComponentBase.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Swarm
{
    [Client]
    [Server]
    public class SwarmAbilityBlockedComponent : BoolRIComponentBase<SwarmAbilityBlockedComponent>
    {
    }
}
