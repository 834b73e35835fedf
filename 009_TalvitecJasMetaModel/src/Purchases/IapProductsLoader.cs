/*
 * Builds the product collection from game config by turning each blueprint tagged "iap" into a
 * product, using the blueprint id as product id.
 */
using System.Linq;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    public static class IapProductsLoader
    {
        public static IapProductsCollection Load(GameConfig gameConfig, RewardsCollection goodsCollection)
        {
            // The blueprint's "Goods" field is read as a string and resolved through
            // goodsCollection.GetById.
            return new IapProductsCollection(gameConfig.Blueprints.FindByTag(IapConstants.IapTag).Select(blueprint =>
                new IapProduct(new IapProductId(blueprint.Id.Value), goodsCollection.GetById(blueprint[IapConstants.IapGoods].AsString()))));
        }
    }
}
