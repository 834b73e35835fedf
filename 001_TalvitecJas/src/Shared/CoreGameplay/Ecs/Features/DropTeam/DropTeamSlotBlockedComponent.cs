/*
 * Declares a server-only boolean replication component built on BoolRIComponentBase.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam {

    [Server]
    public class DropTeamSlotBlockedComponent : BoolRIComponentBase<DropTeamSlotBlockedComponent> { }
}
