namespace Talvitec.Jas.Shared.Model
{
    /// <summary>
    /// The player factions as an enum (FactionUtils converts to and from the meta model's Faction);
    /// AllFactions lists them in this order.
    /// </summary>
    public enum FactionType
    {
        Bastion = 0,
        Hermit = 1,
        Empyreal = 2,
    }
}
