/*
 * Entitas unique component holding a single HierarchyLocator.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.Hierarchy
{
	[ServiceLocator]
	[Unique]
	public sealed class HierarchyLocatorComponent : IComponent
	{
		public HierarchyLocator locator;
	}
}
