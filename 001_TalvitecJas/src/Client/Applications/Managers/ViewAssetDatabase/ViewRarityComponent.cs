/*
 * Named view component carrying a Rarity value from the Inspector, read-only to code.
 */
using Talvitec.Jas.Meta.Model.Shops.LootBox;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public sealed class ViewRarityComponent : ViewDescriptionComponent
    {
        [field: UnityEngine.SerializeField]
        public Rarity Rarity { get; private set; }
    }
}
