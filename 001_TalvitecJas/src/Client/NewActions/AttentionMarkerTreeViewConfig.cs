/*
 * Serializable tree of id-tagged nodes, each holding one logic node that counts attentions.
 * Looking up an id finds its node by depth-first search and returns that node's tracker plus every
 * tracker below it, so a parent id sums its whole subtree.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.NewActions
{
    public class AttentionMarkerTreeViewConfig : ScriptableObject
    {
        public Node node;

        public bool TryFillTrackers(string id, List<IAttentionMarkerTracker> trackers)
        {
            // Example: root R(a) with children X(b), which holds Y(c), and Z(d); id "X" fills [b,
            // c]. The list is cleared only on a match, so a miss leaves it as it was.
            if (TryGetRootNode(id, node, out var outNode))
            {
                trackers.Clear();

                foreach (var tracker in GetSubNodeDependency(outNode))
                    trackers.Add(tracker);

                return true;
            }

            return false;
        }

        public void Inject(DiContainer container)
        {
            foreach (var baseNode in GetSubNodeDependency(node))
            {
                container.Inject(baseNode);
            }
        }

        private bool TryGetRootNode(string nodeId, Node inNode, out Node outNode)
        {
            if (nodeId == inNode.id)
            {
                outNode = inNode;
                return true;
            }

            // Pre-order search: the first node in document order with the id wins; every node's
            // nodes list must be non-null for foreach.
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
