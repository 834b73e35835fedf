// Stand-in for UnityEngine.Purchasing.ProductMetadata: the price the store shows for a product.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string priceString, decimal price, string currencyCode)
        {
            localizedPriceString = priceString;
            localizedPrice = price;
            isoCurrencyCode = currencyCode;
        }

        public string localizedPriceString { get; }

        public decimal localizedPrice { get; }

        public string isoCurrencyCode { get; }
    }
}
