/*
 * Builds an OffersConfig from every blueprint tagged "offer" in a GameConfig, taking the blueprint
 * id as the offer id and its "duration" field as a TimeSpan. A blueprint whose duration fails
 * validation is logged with its first error and left out, so one bad offer does not stop the
 * others from loading.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Meta.Model.Offers
{
    public static class OffersConfigParser
    {
        static readonly ILog Log = LogManager.Create("OffersConfigParser");
        
        public static OffersConfig Parse(GameConfig config)
        {
            var offers = new Dictionary<string, OfferDescription>();

            var offerBlueprints = config.Blueprints.FindByTag(Tag.ValueOf("offer"));
            foreach (var blueprint in offerBlueprints)
            {
                var offerId = blueprint.Id.Value;
                var durationVal = blueprint.ValidatedTimeSpan(blueprint, "duration");
                if (!durationVal.IsSuccess)
                {
                    Log.E($"Offer duration not valid (offer_id={offerId},error={durationVal.Errors.First().Message})");
                    continue;
                }

                var duration = durationVal.Model;
                    
                var offer = new OfferDescription(offerId, duration);
                // This dictionary uses the default case-sensitive comparer, so ids that differ
                // only in case pass here and collide later in the OffersConfig constructor.
                offers.Add(offerId, offer);
            }

            return new OffersConfig(offers);
        }
    }
}
