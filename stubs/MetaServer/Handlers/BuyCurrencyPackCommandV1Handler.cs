// Stands in for the meta server's handler of 009's BuyCurrencyPackCommandV1: the soft pack is paid
// and its rewards granted.
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class BuyCurrencyPackCommandV1Handler : IHandler<BuyCurrencyPackCommandV1>
    {
        public void Handle(Context context, BuyCurrencyPackCommandV1 command)
        {
            var player = JasSession.Of(context);
            var pack = player.Config.Value.CurrencyShopDescription.SoftEntries.First(entry => entry.Id == command.PackId);
            player.Wallet.Withdraw(pack.Price, CurrencyMoveReason.CurrencyPack(command.PackId));
            new DefaultRewardsGranter(player, RewardGrantReason.CurrencyPack(command.PackId), RewardSource.Void)
                .Grant(pack.RewardsContainer);
        }
    }
}
