// Stand-in for UnityEngine.Purchasing.IAPListener: a scene component that hands the store's purchase
// results to the handlers wired to its events.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class IAPListener : MonoBehaviour
    {
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        private void OnEnable()
        {
            CodelessIAPStoreListener.Instance.AddListener(this);
        }

        private void OnDisable()
        {
            CodelessIAPStoreListener.Instance.RemoveListener(this);
        }
    }
}
