/*
 * Hierarchy node configured in the inspector that supplies its own id and tags. It raises node
 * removal when destroyed, so a locator drops its entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.Hierarchy
{
	public sealed class NodeLocator : MonoBehaviour, IHierarchyNodeIdProvider, IHierarchyNode
	{
		[SerializeField]
		private string id;

		[SerializeField]
		private HierarchyNodeTag[] tags;

		/// <summary>
		/// Each read goes through ValueOf, so the serialized string is interned and compared
		/// lower-cased.
		/// </summary>
		public HierarchyId Id => HierarchyId.ValueOf(id);
		
		public IReadOnlyCollection<HierarchyNodeTag> NodeTags => tags;
		
		public Transform Transform => transform;

		public event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;

		private void OnDestroy()
		{
			OnHierarchyNodeRemoved?.Invoke();
		}
	}
}
