/*
 * Client flag component with no data; only its presence on an entity matters.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Client]
    public class EndAbilityWatcherComponent : IComponent
    {
    }
}
