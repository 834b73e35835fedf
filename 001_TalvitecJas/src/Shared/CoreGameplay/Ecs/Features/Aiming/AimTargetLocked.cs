/*
 * Client flag component with no data; its presence is the signal.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    public class AimTargetLocked : IComponent
    {
    }
}
