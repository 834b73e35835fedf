/*
 * Holds the immutable configuration of one quest, filled once by its constructor. In the shown
 * code, ActivateCondition drives TryActivate and CounterSource yields each progress delta.
 * CounterTarget is both the completion threshold and the divisor for Progress. IsUnlimited decides
 * whether a claimed quest repeats, and Rewards are granted on claim. Tags let QuestsCollection
 * select quests by tag.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Quests.Counter;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Jas.Meta.Model.Quests {
    public class QuestDescription {
        public readonly string Id;

        /// <summary>
        /// Matched by QuestsCollection.WithTag with Contains, so the set's own equality rules
        /// decide a match.
        /// </summary>
        public readonly ISet<Tag> Tags;
        public readonly int Weight;
        public readonly Maybe<int> GrantsLimit;

        public readonly Maybe<QuestTrigger> GrantTrigger;
        public readonly ScriptDescriptor GrantCondition;
        public readonly ScriptDescriptor ActivateCondition;

        /// <summary>
        /// Only Some(true) makes a claimed quest repeat; None and Some(false) both lead to
        /// Collected when the group does not pool.
        /// </summary>
        public readonly Maybe<bool> IsUnlimited;
        public readonly Maybe<CounterAccumulateType> CounterAccumulateType;
        public readonly ScriptDescriptor CounterSource;
        /// <summary>
        /// Also the divisor for Progress.
        /// </summary>
        public readonly int CounterTarget;

        public readonly RewardsContainer Rewards;

        public readonly string Icon;
        public readonly Maybe<Faction> Faction;
        public readonly Maybe<int> UniquenessGroup;
        public readonly bool SubscriptionRequired;
        public readonly LocalizableText Text;

        public QuestDescription(string id, ISet<Tag> tags, int weight, Maybe<int> grantsLimit, Maybe<QuestTrigger> grantTrigger, ScriptDescriptor grantCondition, ScriptDescriptor activateCondition, Maybe<bool> isUnlimited, Maybe<CounterAccumulateType> counterAccumulateType, ScriptDescriptor counterSource, int counterTarget, RewardsContainer rewards, string icon, Maybe<Faction> faction, Maybe<int> uniquenessGroup, bool subscriptionRequired, LocalizableText text) {
            Id = id;
            Tags = tags;
            Weight = weight;
            GrantsLimit = grantsLimit;
            GrantTrigger = grantTrigger;
            GrantCondition = grantCondition;
            ActivateCondition = activateCondition;
            IsUnlimited = isUnlimited;
            CounterAccumulateType = counterAccumulateType;
            CounterSource = counterSource;
            CounterTarget = counterTarget;
            Rewards = rewards;
            Icon = icon;
            Faction = faction;
            UniquenessGroup = uniquenessGroup;
            SubscriptionRequired = subscriptionRequired;
            Text = text;
        }
    }
}
