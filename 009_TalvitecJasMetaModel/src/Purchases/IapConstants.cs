/*
 * Holds the tag that marks in-app purchase blueprints and the field that names their rewards.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    static class IapConstants
    {
        internal static readonly Tag IapTag = Tag.ValueOf("iap");
        internal static readonly BundleKey IapGoods = "Goods";
    }
}
