/*
 * Command naming a loot box shop slot to buy by its string id; each factory copies only the Id,
 * whether given a slot description or a player slot.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Jas.Meta.Model.Shops.LootBox;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class BuyLootBoxShopSlotCommand : ICommand
    {
        public string SlotId { get; set; }

        public static BuyLootBoxShopSlotCommand Create(LootBoxShopSlotDescription slot)
        {
            return new BuyLootBoxShopSlotCommand{SlotId = slot.Id};
        }
        
        public static BuyLootBoxShopSlotCommand Create(PlayerLootBoxShopSlot slot)
        {
            return new BuyLootBoxShopSlotCommand{SlotId = slot.Id};
        }
    }
}
