/*
 * Component on both client and server with no members of its own, marked for automatic
 * replication.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam
{
    [Client, Server]
    public class DropTeamComponent : BoolRIComponentBase<DropTeamComponent>, IAutoReplicationMarker
    {
    }
}
