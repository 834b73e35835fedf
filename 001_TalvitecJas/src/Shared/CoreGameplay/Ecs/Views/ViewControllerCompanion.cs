/*
 * Extension methods that look up nodes in a view controller's HierarchyLocator by id and tag. The
 * Find forms return false when nothing is found, and the generic Get form throws
 * InvalidOperationException in that case. The generic forms also throw when a node exists but is
 * not of the requested type, so a false result only ever means the node is absent. The non-generic
 * overloads pass straight through to the locator.
 */
using System;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Views
{
    public static class ViewControllerCompanion
    {
        public static TNode GetNode<TNode>(this IViewController viewController, HierarchyId id, HierarchyNodeTag tag)
        {
            if (!FindNode(viewController, id, tag, out TNode node))
            {
                // NodeNotFound always throws. It is declared to return TNode so the call can stand
                // in a return statement.
                return NodeNotFound<TNode>(id, tag);
            }

            return node;
        }

        public static IHierarchyNode GetNode(this IViewController viewController, HierarchyId id, HierarchyNodeTag tag)
        {
            return viewController.HierarchyLocator.GetNode(id, tag);
        }

        public static bool FindNode<TNode>(this IViewController viewController, HierarchyId id, HierarchyNodeTag tag, out TNode node)
        {
            var locator = viewController.HierarchyLocator;
            if (!locator.FindNode(id, tag, out var foundNode))
            {
                node = default;
                return false;
            }

            // A node found with the wrong type raises an exception instead of returning false, and
            // the message names both the found and the required type.
            if(foundNode is TNode findTypedNode)
            {
                node = findTypedNode;
            }
            else
            {
                throw new InvalidOperationException($"Found node type doesn't matched with required node type (found_node_type={foundNode.GetType().Name},required_node_type={typeof(TNode).Name})");
            }

            return true;
        }

        public static bool FindNode(this IViewController viewController, HierarchyId id, HierarchyNodeTag tag, out IHierarchyNode node)
        {
            return viewController.HierarchyLocator.FindNode(id, tag, out node);
        }

        private static TNode NodeNotFound<TNode>(HierarchyId id, HierarchyNodeTag tag)
        {
            throw new InvalidOperationException($"Node not found (node_id={id.Name},tag={tag})");
        }
    }
}
