using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Analytics
{
    /// <summary>
    /// Reads a product's price and currency from the store catalog for the attribution SDKs.
    /// </summary>
    public static class AnalyticsPurchaseHelper
    {
        /// <summary>
        /// A product the store does not know, or one without metadata, gives 0 and a null currency.
        /// </summary>
        public static (double price, string currency) GetPurchasePriceAndCurrency(string productId)
        {
            var metadata = CodelessIAPStoreListener.Instance.GetProduct(productId)?.metadata;
            return metadata == null
                ? (0d, null)
                : ((double) metadata.localizedPrice, metadata.isoCurrencyCode);
        }
    }
}
