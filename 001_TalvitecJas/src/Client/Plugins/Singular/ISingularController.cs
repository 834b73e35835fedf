/*
 * Interface to the Singular plugin: sets the user id, sends a purchased Product, and looks up a
 * Product by typed IapProductId or by raw string id.
 */
using Talvitec.Jas.Meta.Model.Purchases;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Plugins.Singular
{
    public interface ISingularController
    {
        void SetUserId(string id);
        void SendPurchase(Product product);
        
        Product GetProduct(IapProductId id);
        Product GetProduct(string id);
    }
}
