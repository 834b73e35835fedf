namespace Talvitec.Jas.Shared.Hierarchy
{
	/// <summary>
	/// Raised by a hierarchy node when it goes away.
	/// </summary>
	public delegate void HierarchyNodeRemovedEvent();
}
