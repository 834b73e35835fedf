/*
 * Two empty Entitas components tagged [Client]; whether an entity has one is their only data.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Control
{
    [Client]
    public class LocalControlComponent : IComponent
    {
    }

    [Client]
    public class RemoteControlComponent : IComponent
    {
    }
}
