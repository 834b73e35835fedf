/*
 * Loot box rarity tiers: None is 0, and Tier1 to Tier3 follow as 1 to 3.
 */
namespace Talvitec.Jas.Meta.Model.Shops.LootBox
{
    public enum Rarity
    {
        None = 0,
        Tier1,
        Tier2,
        Tier3
    }
}
