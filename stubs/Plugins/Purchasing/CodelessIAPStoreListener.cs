// Stand-in for UnityEngine.Purchasing.CodelessIAPStoreListener: the store and its catalog, which it loads when
// it starts from the product catalog that ships in Resources (IAPProductCatalog: each product's id and price).
// Billing answers unpaid: every purchase the game starts is declined. Only a test's own call to
// CompletePurchase makes one succeed.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener : IStoreController
    {
        private static CodelessIAPStoreListener _instance;

        private readonly Dictionary<string, Product> _catalog = new();
        private readonly List<IAPListener> _listeners = new();
        private readonly HashSet<Product> _pendingPurchases = new();

        public static CodelessIAPStoreListener Instance => _instance ??= new CodelessIAPStoreListener();

        private CodelessIAPStoreListener()
        {
            var catalog = Resources.Load<TextAsset>("IAPProductCatalog");
            if (catalog == null) return;
            using var document = JsonDocument.Parse(catalog.text);
            foreach (var item in document.RootElement.GetProperty("products").EnumerateArray())
            {
                var price = item.GetProperty("googlePrice").GetProperty("num").GetDecimal();
                var id = item.GetProperty("id").GetString();
                _catalog[id] = new Product(new ProductDefinition(id),
                    new ProductMetadata("$" + price.ToString("0.00", CultureInfo.InvariantCulture), price, "USD"));
            }
        }

        public IStoreController StoreController => this;

        public IReadOnlyCollection<Product> PendingPurchases => _pendingPurchases;

        /// <summary>
        /// Null for an id the catalog does not hold.
        /// </summary>
        public Product GetProduct(string productId)
        {
            return _catalog.TryGetValue(productId, out var product) ? product : null;
        }

        public void InitiatePurchase(string productId)
        {
            var product = GetProduct(productId);
            var reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
            product ??= new Product(new ProductDefinition(productId), null);
            Debug.Log($"Purchase of {productId} failed: {reason}");
            foreach (var listener in _listeners.ToArray())
            {
                listener.onPurchaseFailed.Invoke(product, reason);
            }
        }

        /// <summary>
        /// For tests only: the store reports the product as paid with the given receipt. The
        /// purchase stays pending until the game confirms it.
        /// </summary>
        public Product CompletePurchase(string productId, string receipt)
        {
            var product = GetProduct(productId);
            product.receipt = receipt;
            _pendingPurchases.Add(product);
            foreach (var listener in _listeners.ToArray())
            {
                listener.onPurchaseComplete.Invoke(product);
            }

            return product;
        }

        public void ConfirmPendingPurchase(Product product)
        {
            _pendingPurchases.Remove(product);
        }

        internal void AddListener(IAPListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        internal void RemoveListener(IAPListener listener)
        {
            _listeners.Remove(listener);
        }
    }
}
