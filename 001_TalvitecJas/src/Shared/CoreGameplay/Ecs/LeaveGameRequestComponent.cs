/*
 * Client-context boolean request flag built on BoolRIComponentBase, with no fields of its own.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    [Client]
    public class LeaveGameRequestComponent : BoolRIComponentBase<LeaveGameRequestComponent>
    {
    }
}
