/*
 * Member-less flag component that AimPointMoveSystem recomputes as isAimPointFocused on each pass.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    public class AimPointFocusedComponent : IComponent
    {
        
    }
}
