// Stands in for the meta server's handler of 009's UpgradeShopUnlockNextDayCommand: the next day
// of the upgrade-tokens shop is unlocked for its price.
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class UpgradeShopUnlockNextDayCommandHandler : IHandler<UpgradeShopUnlockNextDayCommand>
    {
        public void Handle(Context context, UpgradeShopUnlockNextDayCommand command)
        {
            var player = JasSession.Of(context);
            player.UpgradeTokensShop.UnlockNextDay(command.UnlockDate ?? context.Now, command.Category, player.Wallet);
        }
    }
}
