/*
 * Command carrying a purchase's SKU id with the localized currency code and price, all settable.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Meta.Engine.Core.Engine.Purchases
{
    public class InAppPurchaseCommand : ICommand
    {
        public string SkuId { get; set; }
        public string LocalizedIsoCurrencyCode { get; set; }
        public double LocalizedPrice { get; set; }
    }
}
