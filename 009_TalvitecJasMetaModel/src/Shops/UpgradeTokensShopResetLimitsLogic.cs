/*
 * These extension methods price paid limit resets by how many have been used. The stored count
 * indexes the description's price list, and once it reaches the list length no reset is offered.
 * Consuming a reset withdraws the price and adds one to the count, and dropping the count restarts
 * from the first price.
 */
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Meta.Model.Shops
{
    public static class UpgradeTokensShopResetLimitsLogic
    {
        private static readonly ICurrencyMoveReason ResetLimitsReason = CurrencyMoveReason.Generic("upgrade_tokens_shop", "reset", Maybe<string>.None);

        public static bool IsLimitsResetAvailable(this UpgradeTokensShopResetLimits.Data data)
        {
            return data.GetLimitsResetPrice().TryGet(out Price _);
        }
        
        public static Maybe<Price> GetLimitsResetPrice(this UpgradeTokensShopResetLimits.Data data)
        {
            int resetCount = data.Item.Find(UpgradeTokensShopResetLimits.Keys.Item.ResetUsagesCount)
                .Map(value => value.AsInt())
                .GetOrElse(0);
            // For example, with three prices and two resets used, the third price is returned;
            // after a third reset the result is None.
            if (resetCount < data.Description.ResetPrices.Count)
            {
                return Maybe<Price>.Some(data.Description.ResetPrices[resetCount]);
            }

            return Maybe<Price>.None;
        }

        public static void ConsumeUpgradeTokensShopLimitReset(this UpgradeTokensShopResetLimits.Data data, JasWallet wallet)
        {
            if (!data.GetLimitsResetPrice().TryGet(out Price price))
            {
                throw new MetaEngineException("Reset of limits are not available.");
            }
            
            // The count is raised only after the withdrawal call returns.
            wallet.Withdraw(price, ResetLimitsReason);
            
            int resetCount = data.Item.Find(UpgradeTokensShopResetLimits.Keys.Item.ResetUsagesCount)
                .Map(value => value.AsInt())
                .GetOrElse(0);
            data.Item[UpgradeTokensShopResetLimits.Keys.Item.ResetUsagesCount] = resetCount + 1;
        }

        public static void DropResetLimitsUsagesCount(this UpgradeTokensShopResetLimits.Data data)
        {
            data.Item.Remove(UpgradeTokensShopResetLimits.Keys.Item.ResetUsagesCount);
        }
    }
}
