namespace Talvitec.Jas.Shared.Hierarchy
{
	/// <summary>
	/// What a hierarchy node is for. Weapon slots register with the default tag, Weapon.
	/// </summary>
	public enum HierarchyNodeTag
	{
		Weapon = 0,
		Ability = 1,
		ContestZoneTrigger = 2,
	}
}
