/*
 * Resolver holding a serializable node tree. For a known id it appends the tracker of the matching
 * node and every tracker below it to the caller's list. Search and walk are depth-first in
 * document order, as in AttentionMarkerTreeViewConfig.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class TreeTrackResolver : NewActionTrackerResolver
    {
        public Node node;

        public override bool TryResolveId(string id, ref List<IAttentionMarkerTracker> trackers)
        {
            if (TryGetRootNode(id, node, out var outNode))
            {
                // Appends without clearing, so trackers already in the list are kept; a miss adds
                // nothing.
                foreach (var tracker in GetSubNodeDependency(outNode))
                    trackers.Add(tracker);
                return true;
            }

            return false;
        }

        private bool TryGetRootNode(string nodeId, Node inNode, out Node outNode)
        {
            if (nodeId == inNode.id)
            {
                outNode = inNode;
                return true;
            }

            // The first match in pre-order wins; each node's nodes list must be non-null.
            foreach (var node in inNode.nodes)
                if (TryGetRootNode(nodeId, node, out outNode))
                    return true;

            outNode = null;
            return false;
        }

        private IEnumerable<IAttentionMarkerTracker> GetSubNodeDependency(Node inNode)
        {
            yield return inNode.actionTracker;

            foreach (var n in inNode.nodes)
            foreach (var node in GetSubNodeDependency(n))
                yield return node;
        }

        [System.Serializable]
        public class Node
        {
            public string id;
            public BaseAttentionMarkerLogicNode actionTracker;
            public List<Node> nodes;
        }
    }
}
