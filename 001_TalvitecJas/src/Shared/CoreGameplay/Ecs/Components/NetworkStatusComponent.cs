/*
 * Client component recording the connection state, the time spent in that state and a connection
 * count.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client]
    public class NetworkStatusComponent : IComponent {
        public bool connected;
        public float timeInState;
        public int connectionsCount;
    }
}
