/*
 * Receives completed in-app purchases as Products; the player manager is supplied through a
 * setter, not a constructor.
 */
using Talvitec.Jas.Client.Meta;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Purchases
{
    public interface IJasIapListener
    {
        void SetPlayerManager(IPlayerManagerHighLevel playerManager);
        void OnPurchaseCompleted(Product product);
    }
}
