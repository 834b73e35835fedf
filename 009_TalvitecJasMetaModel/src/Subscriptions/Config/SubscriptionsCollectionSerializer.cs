/*
 * Converts a SubscriptionsCollection to and from one internal blueprint and reads it back. The
 * blueprint's bundle holds an entries list keyed by index 0 to n-1. Each entry bundle holds the
 * id, the tier as an int, gold, silver and, when present, a bonuses list that is also keyed by
 * index. Each bonus bundle holds a type number and, for some types, a value. An empty collection
 * writes no blueprint, and a missing blueprint reads back as SubscriptionsCollection.Empty, so the
 * empty case round-trips. Writing an unrecognised bonus class throws, while reading an
 * unrecognised type number yields an UnknownSubscriptionBonus.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using static Talvitec.Jas.Meta.Model.Config.ValidationHelpers;

namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    public static class SubscriptionsCollectionSerializer
    {
        public static Maybe<Blueprint> Serialize(SubscriptionsCollection subscriptionsCollection)
        {
            // No blueprint is produced for an empty collection; Deserialize maps its absence back
            // to Empty.
            if (subscriptionsCollection.Entries.Count == 0) return Maybe.None<Blueprint>();
            
            var bundle = new Bundle
            {
                [SubscriptionsCollectionKeys.Internal.EntriesList] = Serialize(subscriptionsCollection.Entries)
            };
            
            // The blueprint gets the fixed internal id and an empty tag set, so it is located by
            // id rather than by tag.
            return Maybe.Some(new Blueprint(SubscriptionsCollectionKeys.Internal.BlueprintId, bundle.CreateSnapshot(), new HashSet<Tag>(0)));
        }

        [PublicAPI]
        public static SubscriptionsCollection Deserialize(GameConfig internalGameConfig)
        {
            var maybeBlueprint = internalGameConfig.Blueprints.FindById(SubscriptionsCollectionKeys.Internal.BlueprintId);
            // A config with no subscriptions blueprint yields the empty collection rather than an
            // error.
            if (!maybeBlueprint.TryGet(out var blueprint)) return SubscriptionsCollection.Empty;

            var entries = DeserializeSubscriptions(blueprint[SubscriptionsCollectionKeys.Internal.EntriesList].AsBundleSnapshot());
            return new SubscriptionsCollection(entries);
        }

        private static BundleSnapshot Serialize(IReadOnlyList<SubscriptionDescription> subscriptions)
        {
            var bundle = new Bundle();
            // Keys are the list positions 0..Count-1; the reader walks exactly this range, so the
            // keys must stay contiguous.
            for (var i = 0; i < subscriptions.Count; i++)
            {
                bundle[i] = Serialize(subscriptions[i]);
            }
            
            return bundle.CreateSnapshot();
        }

        private static BundleSnapshot Serialize(SubscriptionDescription subscriptionDescription)
        {
            var nestedBundle = new Bundle
            {
                [SubscriptionsCollectionKeys.Internal.Entry.Id] = subscriptionDescription.Id,
                [SubscriptionsCollectionKeys.Internal.Entry.Tier] = (int)subscriptionDescription.Tier,
                [SubscriptionsCollectionKeys.Internal.Entry.AdditionalGold] = subscriptionDescription.AdditionalGold,
                [SubscriptionsCollectionKeys.Internal.Entry.AdditionalSilver] = subscriptionDescription.AdditionalSilver,
            };

            // The bonuses list is written only when non-empty; the reader treats its absence as an
            // empty array.
            if (subscriptionDescription.Bonuses.Count > 0)
            {
                nestedBundle[SubscriptionsCollectionKeys.Internal.Entry.BonusesList] =
                    Serialize(subscriptionDescription.Bonuses);
            }

            return nestedBundle.CreateSnapshot();
        }

        private static BundleSnapshot Serialize(IReadOnlyList<ISubscriptionBonus> bonuses)
        {
            var bundle = new Bundle();
            for (var i = 0; i < bonuses.Count; i++)
            {
                bundle[i] = Serialize(bonuses[i]);
            }

            return bundle.CreateSnapshot();
        }
        
        /// <summary>
        /// Every case stores the bonus type as the int value of SubscriptionBonusType; Value holds
        /// the calendar id string for weekly calendars and the int limit for rent content.
        /// </summary>
        private static BundleSnapshot Serialize(ISubscriptionBonus bonus)
        {
            switch (bonus)
            {
                case AdditionalWeeklyCalendarBonus weeklyCalendar:
                    return new Bundle
                    {
                        [SubscriptionsCollectionKeys.Internal.Entry.Bonus.Type] = (int) SubscriptionBonusType.WeeklyCalendar,
                        [SubscriptionsCollectionKeys.Internal.Entry.Bonus.Value] = weeklyCalendar.CalendarId
                    }.CreateSnapshot();
                
                case ContinuousWeeklyCalendar:
                    return new Bundle
                    {
                        [SubscriptionsCollectionKeys.Internal.Entry.Bonus.Type] = (int) SubscriptionBonusType.ContinuousWeeklyCalendar,
                    }.CreateSnapshot();
                
                case AdditionalQuestsBonus:
                    return new Bundle
                    {
                        [SubscriptionsCollectionKeys.Internal.Entry.Bonus.Type] = (int) SubscriptionBonusType.Quests,
                    }.CreateSnapshot();
                
                case RentContentBonus rentContent:
                    return new Bundle
                    {
                        [SubscriptionsCollectionKeys.Internal.Entry.Bonus.Type] = (int) SubscriptionBonusType.RentContent,
                        [SubscriptionsCollectionKeys.Internal.Entry.Bonus.Value] = rentContent.Limit,
                    }.CreateSnapshot();
                
                default:
                    // A bonus class with no case here cannot be written, so each new bonus type
                    // needs a case in both this switch and DeserializeBonus.
                    throw new InvalidOperationException("Unsupported bonus type: " + bonus.GetType().Name);
            }
        }

        private static IReadOnlyList<SubscriptionDescription> DeserializeSubscriptions(BundleSnapshot bundle)
        {
            var ret = new List<SubscriptionDescription>(bundle.EntriesCount);

            // Assumes entries sit at keys 0..EntriesCount-1, as the list serializer writes them.
            for (var i = 0; i < bundle.EntriesCount; i++)
            {
                var serializedSubscription = bundle[i].AsBundleSnapshot();
                ret.Add(DeserializeSubscription(serializedSubscription));
            }

            return ret;
        }

        private static SubscriptionDescription DeserializeSubscription(BundleSnapshot bundle)
        {
            // A missing bonuses list gives an empty array, matching the writer, which omits the
            // list when it is empty.
            var bonuses = bundle.TryGetAsBundleSnapshot(SubscriptionsCollectionKeys.Internal.Entry.BonusesList, out var serializedBonuses)
                ? DeserializeBonuses(serializedBonuses) : Array.Empty<ISubscriptionBonus>();

            return new SubscriptionDescription(
                id: bundle[SubscriptionsCollectionKeys.Internal.Entry.Id].AsString(),
                tier: bundle[SubscriptionsCollectionKeys.Internal.Entry.Tier].AsEnum<SubscriptionTier>(),
                bonuses: bonuses,
                additionalGold: bundle[SubscriptionsCollectionKeys.Internal.Entry.AdditionalGold].AsInt(),
                additionalSilver: bundle[SubscriptionsCollectionKeys.Internal.Entry.AdditionalSilver].AsInt()
            );
        }

        private static IReadOnlyList<ISubscriptionBonus> DeserializeBonuses(BundleSnapshot bundle)
        {
            var ret = new List<ISubscriptionBonus>(bundle.EntriesCount);

            for (var i = 0; i < bundle.EntriesCount; i++)
            {
                var serializedBonus = bundle[i].AsBundleSnapshot();
                ret.Add(DeserializeBonus(serializedBonus));
            }

            return ret;
        }

        private static ISubscriptionBonus DeserializeBonus(BundleSnapshot bundle)
        {
            // The stored int is cast without a range check, so a number with no matching case ends
            // up in the default branch.
            var type = (SubscriptionBonusType) bundle[SubscriptionsCollectionKeys.Internal.Entry.Bonus.Type].AsInt();
            
            switch (type)
            {
                case SubscriptionBonusType.WeeklyCalendar:
                    var weeklyCalendarId = bundle[SubscriptionsCollectionKeys.Internal.Entry.Bonus.Value].AsString();
                    return new AdditionalWeeklyCalendarBonus(weeklyCalendarId);
                
                case SubscriptionBonusType.ContinuousWeeklyCalendar:
                    return new ContinuousWeeklyCalendar();
                
                case SubscriptionBonusType.Quests:
                    return new AdditionalQuestsBonus();
                
                case SubscriptionBonusType.RentContent:
                    var limit = bundle[SubscriptionsCollectionKeys.Internal.Entry.Bonus.Value].AsInt();
                    return new RentContentBonus(limit);
                
                default:
                    // An unrecognised type becomes a placeholder instead of an exception, so
                    // loading still succeeds and the bonus count is kept.
                    return new UnknownSubscriptionBonus();
            }
        }
    }
}
