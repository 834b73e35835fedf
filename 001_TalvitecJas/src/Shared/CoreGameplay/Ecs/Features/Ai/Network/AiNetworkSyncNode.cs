/*
 * Behavior-tree gate that lets the local player claim an AI. It fails when another player last
 * controlled it from a different node. Otherwise it stamps its own node id and the local player id
 * and succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Network"), UsedImplicitly]
    public class AiNetworkSyncNode : AiEcsActionBase
    {
        private int _nodeId;
        /// <summary>
        /// Static counter shared by all instances, so each node awakened in this process takes the
        /// next id.
        /// </summary>
        private static int _lastNodeId;

        public override void OnAwake()
        {
            base.OnAwake();
            _nodeId = _lastNodeId++;
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            var localPlayerId = contexts.client.localPlayer.Id.Value;
            if (entity.hasAiNetworkSync)
            {
                var aiSync = entity.aiNetworkSync;
                // Fails only when both differ. Matching either the local player or this node's id
                // lets the claim through.
                if (aiSync.lastControllingAgent != localPlayerId
                    && aiSync.lastSyncNodeId != _nodeId)
                {
                    return TaskStatus.Failure;
                }
            }

            var comp = entity.GetOrAdd<AiNetworkSyncComponent>();
            comp.lastSyncNodeId = _nodeId;
            comp.lastControllingAgent = localPlayerId;
            return TaskStatus.Success;
        }
    }
}
