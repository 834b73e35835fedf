// Stands in for the meta server's handler of 009's ResetUpgradeShopLimitsCommandV1: the day's
// upgrade-token limits are reset for the reset price.
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class ResetUpgradeShopLimitsCommandV1Handler : IHandler<ResetUpgradeShopLimitsCommandV1>
    {
        public void Handle(Context context, ResetUpgradeShopLimitsCommandV1 command)
        {
            var player = JasSession.Of(context);
            player.UpgradeTokensShop.ResetDailyLimits(command.ResetDate ?? context.Now, player.Wallet);
        }
    }
}
