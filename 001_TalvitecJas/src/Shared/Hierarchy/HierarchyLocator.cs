/*
 * Builds a lookup from (id, tag) keys to hierarchy node components, taken from one transform
 * subtree or from all loaded scene roots. RegisterNode resolves each node's id and tags and throws
 * on inconsistent or duplicate entries. It also subscribes a removal handler, so a destroyed node
 * drops its keys from the dictionary. Callers read the result with FindNode, which reports
 * absence, or GetNode, which throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.Hierarchy
{
	public sealed class HierarchyLocator
	{
		/// <summary>
		/// Shared locator over a dictionary that no registration path receives, so every lookup on
		/// it fails.
		/// </summary>
		public static readonly HierarchyLocator Empty
			= new HierarchyLocator(new Dictionary<HierarchyEntryKey, IHierarchyNode>(0));

		/// <summary>
		/// The removal handlers change this dictionary after construction, whenever a registered
		/// node raises OnHierarchyNodeRemoved.
		/// </summary>
		private readonly Dictionary<HierarchyEntryKey, IHierarchyNode> _nodes;

		private HierarchyLocator(Dictionary<HierarchyEntryKey, IHierarchyNode> nodes)
		{
			_nodes = nodes;
		}

		/// <summary>
		/// Registers every node component on this transform, then recurses into each child.
		/// </summary>
		private static void RegisterNodes(
			Transform root,
			Dictionary<HierarchyEntryKey, IHierarchyNode> nodes)
		{
			foreach (var node in root.GetComponents<IHierarchyNode>())
			{
				RegisterNode(node, nodes);
			}

			// The root's own components are always scanned, even when the root is itself a view
			// controller; only children that are view controllers are skipped, with their whole
			// subtree.
			foreach (Transform child in root)
			{
				if (child.GetComponent<IViewController>() != null)
				{
					// Do not collect nodes from other entities rigs
					continue;
				}

				RegisterNodes(child, nodes);
			}
		}

		private static void RegisterNode(IHierarchyNode node, Dictionary<HierarchyEntryKey, IHierarchyNode> nodes)
		{
			var idOption = FindNodeId(node.Transform, node);
			var nodeTags = GetNodeTypes(node);

			// A node with neither id nor tags is skipped quietly; a node with only one of the two
			// is a configuration error.
			if (!idOption.HasValue && nodeTags.Count == 0)
			{
				return;
			}

			if (!idOption.TryGet(out var id))
			{
				throw new InvalidOperationException("Node with tags but without id (" +
													$"node_transform={node.Transform})");
			}

			if (nodeTags.Count == 0)
			{
				throw new InvalidOperationException("Node with id but without tags (" +
													$"node_id={id.Name}," +
													$"node_type={node.GetType()}," +
													$"node_transform={node.Transform})");
			}

			foreach (var tag in nodeTags)
			{
				var key = new HierarchyEntryKey(id, tag);
				// A second node with the same id and tag makes TryAdd fail and throws; keys added
				// earlier in this loop remain.
				if (!nodes.TryAdd(key, node))
				{
					throw new InvalidOperationException("Duplicate node found (" +
														$"node_id={id.Name}," +
														$"node_tag={tag})");
				}

				// Each key gets its own handler, so destroying the node removes every key it
				// registered.
				node.OnHierarchyNodeRemoved += OnNodeRemoved(nodes, node, key);
			}
		}

		/// <summary>
		/// Declaring handler as null first lets the lambda refer to itself and unsubscribe.
		/// </summary>
		private static HierarchyNodeRemovedEvent OnNodeRemoved(IDictionary<HierarchyEntryKey, IHierarchyNode> nodes,
			IHierarchyNode node, HierarchyEntryKey key)
		{
			// ReSharper disable once AccessToModifiedClosure it's ok here
			HierarchyNodeRemovedEvent handler = null;
			handler = () =>
			{
				// Unsubscribing before removing means the handler runs at most once, even if the
				// event fires again.
				node.OnHierarchyNodeRemoved -= handler;
				nodes.Remove(key);
			};

			return handler;
		}

		/// <summary>
		/// An id supplied by the node itself wins. Otherwise the first id provider on the same
		/// transform is used, unless that provider is itself a node. For example, a
		/// ViewControllerBase sharing an object with a NodeLocator gets no id; having no tags by
		/// default, it is then skipped.
		/// </summary>
		private static Maybe<HierarchyId> FindNodeId(Transform transform, IHierarchyNode component)
		{
			if (component is IHierarchyNodeIdProvider componentIdProvider)
			{
				return Maybe.Some(componentIdProvider.Id);
			}

			if (transform.GetComponent<IHierarchyNodeIdProvider>() is IHierarchyNodeIdProvider transformIdProvider)
			{
				if (transformIdProvider is IHierarchyNode)
				{
					return Maybe<HierarchyId>.None;
				}

				return Maybe.Some(transformIdProvider.Id);
			}

			return Maybe<HierarchyId>.None;
		}

		private static IReadOnlyCollection<HierarchyNodeTag> GetNodeTypes(IHierarchyNode component)
		{
			return component.NodeTags;
		}

		/// <summary>
		/// Throws InvalidOperationException naming the id and tag when no node is registered under
		/// them.
		/// </summary>
		public IHierarchyNode GetNode(HierarchyId id, HierarchyNodeTag tag)
		{
			if (!FindNode(id, tag, out var node))
			{
				return NodeNotFound(id, tag);
			}

			return node;
		}

		public bool FindNode(HierarchyId id, HierarchyNodeTag tag, out IHierarchyNode node)
		{
			var key = new HierarchyEntryKey(id, tag);
			if (_nodes.TryGetValue(key, out var finded))
			{
				node = finded;
				return true;
			}

			node = null;
			return false;
		}

		/// <summary>
		/// Declared to return a node so that GetNode can return its call, though it always throws.
		/// </summary>
		private static IHierarchyNode NodeNotFound(HierarchyId id, HierarchyNodeTag tag)
		{
			throw new InvalidOperationException($"Node not found (node_id={id.Name},tag={tag})");
		}

		/// <summary>
		/// Unlike CreateFrom, this registers every node under each loaded scene root, including
		/// those inside view-controller subtrees. GetComponentsInChildren without includeInactive
		/// skips inactive objects.
		/// </summary>
		public static HierarchyLocator CreateFromCurrentScene()
		{
			var nodes = new Dictionary<HierarchyEntryKey, IHierarchyNode>();
			var roots = SceneUtils.GetAllLoadedSceneRoots();
			var nodeLocators = roots.SelectMany(it => it.GetComponentsInChildren<IHierarchyNode>());
			foreach (var nodeLocator in nodeLocators)
			{
				RegisterNode(nodeLocator, nodes);
			}

			return new HierarchyLocator(nodes);
		}
		
		public static HierarchyLocator CreateFrom(Transform root)
		{
			var nodes = new Dictionary<HierarchyEntryKey, IHierarchyNode>();
			RegisterNodes(root, nodes);
			return new HierarchyLocator(nodes);
		}
	}
}
