/*
 * Client request to step the aim target once, forward or backward.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client]
    public class NextTargetRequest : IComponent
    {
        public bool isForward;
    }
}
