/*
 * Server-context component holding an integer connection count.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Network
{
    [Server]
    public class ConnectionsCountComponent : IComponent
    {
        public int value;
    }
}
