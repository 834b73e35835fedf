// Stands in for the meta server's handler of 009's BuyUpgradeTokensCommandV1: upgrade tokens are
// bought from the day's offer.
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class BuyUpgradeTokensCommandV1Handler : IHandler<BuyUpgradeTokensCommandV1>
    {
        public void Handle(Context context, BuyUpgradeTokensCommandV1 command)
        {
            var player = JasSession.Of(context);
            player.UpgradeTokensShop.BuyUpgradeToken(command.PurchaseDate, Currency.ValueOf(command.Token),
                command.Count ?? BuyUpgradeTokensCommandV1.DefaultUpgradeTokensToBuyCount, player.Wallet);
        }
    }
}
