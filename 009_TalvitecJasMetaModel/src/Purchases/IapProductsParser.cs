/*
 * Builds the list of in-app purchase blueprints from game config. It picks the blueprints tagged
 * as IAPs and checks that each names a non-empty goods container that exists in the rewards
 * config. Errors from every blueprint are gathered before the result is chosen, so one bad
 * blueprint doesn't hide the others.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Purchases
{
    public static class IapProductsParser
    {
        public static Validated<List<Blueprint>,Error> Parse(GameConfig gameConfig, RewardsIntermediateConfig rewards)
        {
            // Stays null until the first failure is collected, and that null check decides between
            // returning the list and returning the errors.
            List<Error> errors = null;
            var iaps =  gameConfig.Blueprints.FindByTag(IapConstants.IapTag);
            var result =  new List<Blueprint>();
            foreach (var blueprint in iaps)
            {
                var validated = ParseIap(blueprint, rewards);
                if (validated.CollectErrorsTo(ref errors)) continue;
                result.Add(validated.Model);
            }

            // Any error discards the whole list. Both branches convert implicitly to the Validated
            // result.
            return errors == null ? result : errors;
        }

        private static Validated<Blueprint, Error> ParseIap(Blueprint blueprint, RewardsIntermediateConfig rewards)
        {
            // The goods id is read and checked as a non-empty string first. Only if that passes
            // does Produce look it up in rewards, and a missing container fails with the
            // blueprint's source and the goods field as the location.
            return Validation.Join(
                    blueprint.ValidatedNotEmptyString(IapConstants.IapGoods),
                    out var goodsId)
                .Produce(() => rewards.Contains(goodsId)
                    ? blueprint
                    : Validated<Blueprint, Error>.Fail(new[]
                    {
                        new Error(
                            blueprint.Source(),
                            ValidationHelpers.Location(IapConstants.IapGoods),
                            $"Goods container not found (container_id={goodsId})")
                    }));
        }
    }
}
