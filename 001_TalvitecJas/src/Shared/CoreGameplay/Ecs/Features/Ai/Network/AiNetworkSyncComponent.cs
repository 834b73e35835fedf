/*
 * Client-and-server ECS component that records which behavior-tree sync node last ran and which
 * player id last drove the AI. Both ints are serialized in a fixed order, copied and compared
 * field by field, and on interpolation the end value is taken instead of blending.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network
////////////////////////////////////////////////////////////
{
    [Client]
    [Server]
    public class AiNetworkSyncComponent : IReplicationComponent, IComponent, IInterpolationComponent
    {
        public int lastSyncNodeId;
        public int lastControllingAgent;

        /// <summary>
        /// The read order must match WriteTo: node id first, then the agent.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            lastSyncNodeId = reader.ReadInt();
            lastControllingAgent = reader.ReadInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(lastSyncNodeId);
            writer.WriteInt(lastControllingAgent);
        }

        /// <summary>
        /// The target must be an AiNetworkSyncComponent, or the cast throws.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            var copy = (AiNetworkSyncComponent) component;
            copy.lastSyncNodeId = lastSyncNodeId;
            copy.lastControllingAgent = lastControllingAgent;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var copy = (AiNetworkSyncComponent) component;
            return lastSyncNodeId == copy.lastSyncNodeId
                   && lastControllingAgent == copy.lastControllingAgent;
        }

        /// <summary>
        /// Integer ids cannot be blended, so start and progress are ignored and the end snapshot
        /// wins.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress)
        {
            var data = (AiNetworkSyncComponent) end;
            lastSyncNodeId = data.lastSyncNodeId;
            lastControllingAgent = data.lastControllingAgent;
        }
    }
}
