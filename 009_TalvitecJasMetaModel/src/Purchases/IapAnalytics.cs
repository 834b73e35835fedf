/*
 * Event name and attribute key constants for purchase analytics events.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    public static class IapAnalytics
    {
        public const string PurchaseEventName = "purchase";
        
        public const string ProductId = "product_id";        
    }
}
