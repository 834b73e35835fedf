/*
 * Declares a uint replication component marked for both client and server and tagged with
 * IAutoReplicationMarker.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam {
    [Client]
    [Server]
    public class DropTeamSlotComponent : UintRIComponentBase<DropTeamSlotComponent>, IAutoReplicationMarker, IComponent { }
}
