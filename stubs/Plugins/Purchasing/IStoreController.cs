// Stand-in for UnityEngine.Purchasing.IStoreController: confirms purchases the game has processed.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        void ConfirmPendingPurchase(Product product);
    }
}
