/*
 * Pairs an in-app product id with the rewards container the purchase grants.
 */
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    public class IapProduct
    {
        public readonly IapProductId Id;
        public readonly RewardsContainer Goods;

        public IapProduct(IapProductId id, RewardsContainer goods)
        {
            Id = id;
            Goods = goods;
        }
    }
}
