/*
 * Empty flag component, registered for the client, server and meta contexts.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication
{
    [Client]
    [Server]
    [Meta]
    public class AutoReplicationAppliedComponent: IComponent
    {
        
    }
}
