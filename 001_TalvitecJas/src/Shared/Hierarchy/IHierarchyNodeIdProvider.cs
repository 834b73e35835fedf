namespace Talvitec.Jas.Shared.Hierarchy
{
	/// <summary>
	/// Gives the id that the hierarchy nodes on its transform are registered under.
	/// </summary>
	public interface IHierarchyNodeIdProvider
	{
		HierarchyId Id { get; }
	}
}
