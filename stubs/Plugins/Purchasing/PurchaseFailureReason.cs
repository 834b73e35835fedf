// Stand-in for UnityEngine.Purchasing.PurchaseFailureReason: why the store turned a purchase down.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
    }
}
