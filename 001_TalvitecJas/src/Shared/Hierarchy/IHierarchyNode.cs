using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.Hierarchy
{
	/// <summary>
	/// A scene node that HierarchyLocator registers under its id and each of its tags. Raising
	/// OnHierarchyNodeRemoved drops its entries.
	/// </summary>
	public interface IHierarchyNode
	{
		IReadOnlyCollection<HierarchyNodeTag> NodeTags { get; }

		Transform Transform { get; }

		event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;
	}
}
