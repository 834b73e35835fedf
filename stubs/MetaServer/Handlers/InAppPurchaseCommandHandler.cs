// Stands in for the meta server's handler of 006's InAppPurchaseCommand: a paid SKU grants its
// subscription from the subscriptions shop, or else the goods of its IAP product. It is reached only
// through a receipt that a test marked paid (GatewayConnection.HandleReceipt); the same command sent
// by a client is refused before it.
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Purchases;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Purchases;

namespace MetaServer.Handlers
{
    public sealed class InAppPurchaseCommandHandler : IHandler<InAppPurchaseCommand>
    {
        public void Handle(Context context, InAppPurchaseCommand command)
        {
            var player = JasSession.Of(context);
            if (player.Config.Value.SubscriptionsShop.FindBySku(command.SkuId).TryGet(out var entry))
                player.Subscriptions.GrantSubscription(context.Now, entry.Subscription, entry.Duration);
            else
                new DefaultRewardsGranter(player, RewardGrantReason.Iap(command.SkuId), RewardSource.Void)
                    .Grant(player.Config.Value.IapProducts.Get(new IapProductId(command.SkuId)).Goods);
        }
    }
}
