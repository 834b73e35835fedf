/*
 * Client- and server-context component built solely on UintRIComponentBase, parameterised with its
 * own type.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server
{
    [Client]
    [Server]
    public class LastKnownServerStateComponent : UintRIComponentBase<LastKnownServerStateComponent>
    {
    }
}
