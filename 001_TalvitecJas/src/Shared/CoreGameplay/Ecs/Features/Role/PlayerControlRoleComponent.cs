/*
 * Client flag that ClientActivatePlayerRoleSystem sets and that the other role systems require
 * before entering their states.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    [Client]
    public class PlayerControlRoleComponent : IComponent { }
}
