// Stands in for the meta server's handler of 009's BuyLootBoxShopSlotCommand: the slot's loot box
// is paid and its rewards granted.
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class BuyLootBoxShopSlotCommandHandler : IHandler<BuyLootBoxShopSlotCommand>
    {
        public void Handle(Context context, BuyLootBoxShopSlotCommand command)
        {
            var player = JasSession.Of(context);
            var slot = player.LootBoxShop.GetSlot(command.SlotId);
            player.LootBoxShop.Buy(command.SlotId, context.Now, player.Wallet, player.Analytics,
                new DefaultRewardsGranter(player, RewardGrantReason.LootBoxShop(command.SlotId), RewardSource.LootBoxShop(slot.Description)));
        }
    }
}
