/*
 * Queues a network message by putting it on a new events entity as an RpcComponent, which
 * ClientSendRpcSystem then sends and destroys.
 */
using Talvitec.Jas.Shared.Network;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Rpc
{
    [Events]
    public class RpcComponent : IComponent
    {
        public INetworkMessage message;
    }

    public static class Rpc
    {
        public static void ScheduleRpcCall(this Contexts contexts, INetworkMessage message)
        {
            contexts.events.CreateEntity().AddRpc(message);
        }
    }
}
