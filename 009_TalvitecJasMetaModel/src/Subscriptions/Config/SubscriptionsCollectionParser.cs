/*
 * Builds a SubscriptionsCollection from every raw config blueprint that carries the subscriptions
 * tag, producing one SubscriptionDescription per blueprint with its tier, gold and silver amounts
 * and a bonus list. Each bundle in a blueprint's data list is parsed into an optional bonus, and a
 * bundle without a bonus type adds nothing. Errors from every field of every blueprint go into one
 * shared list instead of stopping at the first, so a single parse reports all problems. If any
 * error was recorded, the whole result is that error list and no collection is returned.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using static Talvitec.Jas.Meta.Model.Config.ValidationHelpers;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static class SubscriptionsCollectionParser
    {
        public static Validated<SubscriptionsCollection, Error> Parse(GameConfig rawGameConfig)
        {
            var rawBlueprints = rawGameConfig.Blueprints
                .FindByTag(SubscriptionsCollectionKeys.Raw.BlueprintTag);

            // Stays null until the first failure, so a non-null list is the only failure signal
            // checked below.
            List<Error>? errors = null;
            var entries = new List<SubscriptionDescription>();

            foreach (var blueprint in rawBlueprints)
            {
                var id = blueprint.Id.Value;
                var tier = ValidationHelpers.ValidatedEnum<SubscriptionTier>(blueprint, SubscriptionsCollectionKeys.Raw.Tier)
                    .StripErrors(ref errors);
                var bonuses = ParseBonuses(blueprint)
                    .StripErrors(ref errors);
                var additionalGold = ValidationHelpers.ValidatedInt(blueprint, SubscriptionsCollectionKeys.Raw.AdditionalGold)
                    .StripErrors(ref errors);
                var additionalSilver = ValidationHelpers.ValidatedInt(blueprint, SubscriptionsCollectionKeys.Raw.AdditionalSilver)
                    .StripErrors(ref errors);

                // The entry is added even when a field failed; the list is then discarded by the
                // error check after the loop.
                entries.Add(new SubscriptionDescription(id, tier, bonuses, additionalGold, additionalSilver));
            }

            // The error list converts to the failed Validated, so the collection is built only
            // when every blueprint parsed cleanly.
            if (errors is not null) return errors;
            return new SubscriptionsCollection(entries);
        }
        
        private static Validated<IReadOnlyList<ISubscriptionBonus>, Error> ParseBonuses(Blueprint blueprint)
        {
            List<Error>? errors = null;
            var bonuses = new List<ISubscriptionBonus>();

            foreach (var bundle in blueprint.DataList)
            {
                var bonus = ParseBonus(blueprint, bundle)
                    .StripErrors(ref errors);
                
                // A bundle with no bonus type yields None and is skipped rather than reported, so
                // the bonus list can be shorter than the data list.
                if (bonus.TryGet(out var b))
                {
                    bonuses.Add(b);
                }
            }
            
            if (errors is not null) return errors;
            return bonuses;
        }

        private static Validated<Maybe<ISubscriptionBonus>, Error> ParseBonus(Blueprint source, BundleSnapshot bundle)
        {
            List<Error>? errors = null;
            
            var bonusTypeOpt = ValidationHelpers.ValidatedEnumOpt<SubscriptionBonusType>(bundle, source, SubscriptionsCollectionKeys.Raw.BonusType)
                .StripErrors(ref errors);
            // Returns early so that keys specific to a bonus are not validated when the type
            // itself is invalid.
            if (errors is not null) return errors;
            // A missing type is not an error; the bundle simply holds no bonus.
            if (!bonusTypeOpt.TryGet(out var bonusType)) return Maybe.None<ISubscriptionBonus>();

            switch (bonusType)
            {
                case SubscriptionBonusType.WeeklyCalendar:
                    var parsedWeeklyCalendar = ParseWeeklyCalendarBonus(source, bundle)
                        .StripErrors(ref errors);
                    
                    if (errors is not null) return errors;
                    return parsedWeeklyCalendar.Some();
                
                case SubscriptionBonusType.ContinuousWeeklyCalendar:
                    return new ContinuousWeeklyCalendar().Some<ISubscriptionBonus>();
                
                case SubscriptionBonusType.Quests:
                    return new AdditionalQuestsBonus().Some<ISubscriptionBonus>();
                
                // BonusValue is read as an int here, while the weekly calendar case reads the same
                // key as a non-empty string.
                case SubscriptionBonusType.RentContent:
                    var bonusValue = bundle
                        .ValidatedInt(source, SubscriptionsCollectionKeys.Raw.BonusValue)
                        .StripErrors(ref errors);
                    if (errors is not null) return errors;
                    
                    return new RentContentBonus(bonusValue).Some<ISubscriptionBonus>();
                
                // Reached for an enum value that parsed but has no branch above; it is reported
                // against the BonusType key of this blueprint.
                default:
                    return new Error(ValidationHelpers.Source(source), ValidationHelpers.Location(SubscriptionsCollectionKeys.Raw.BonusType),
                        "Unsupported subscription bonus: " + bonusType);
            }
        }

        private static Validated<ISubscriptionBonus, Error> ParseWeeklyCalendarBonus(Blueprint source, BundleSnapshot bundle)
        {
            var calendarIdValidated = bundle.ValidatedNotEmptyString(source, SubscriptionsCollectionKeys.Raw.BonusValue);

            // The calendar id is lowercased before it is stored, so "Spring" becomes "spring"; the
            // serializer writes it back unchanged.
            return calendarIdValidated.Map<ISubscriptionBonus>(
                calendarId => (ISubscriptionBonus) new AdditionalWeeklyCalendarBonus(calendarId.ToLower())
            );
        }
    }
}
