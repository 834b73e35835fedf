/*
 * Builds one blueprint per quest. The quest id becomes the BlueprintId, its tags become the
 * blueprint's tags, and the other fields go into a bundle snapshot under the intermediate quest
 * keys.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    /// <summary>
    /// Writes a parsed quest into an intermediate blueprint that QuestFromIntermediate reads back.
    /// Optional fields are written only when present; enums go as their names.
    /// </summary>
    internal static class QuestToIntermediate
    {
        internal static Blueprint Transform(QuestDescription quest)
        {
            // Required fields are always written. Scripted conditions and the counter source are
            // stored as their source text, the rewards as their container id and the text as its
            // loc key.
            var bundle = new Bundle
            {
                [Keys.Intermediate.Quest.Weight] = quest.Weight,
                [Keys.Intermediate.Quest.GrantCondition] = quest.GrantCondition.SourceCode,
                [Keys.Intermediate.Quest.ActivateCondition] = quest.ActivateCondition.SourceCode,
                [Keys.Intermediate.Quest.CounterSource] = quest.CounterSource.SourceCode,
                [Keys.Intermediate.Quest.CounterTarget] = quest.CounterTarget,
                [Keys.Intermediate.Quest.RewardsContainerId] = quest.Rewards.Id,
                [Keys.Intermediate.Quest.Icon] = quest.Icon,
                [Keys.Intermediate.Quest.Subscription] = quest.SubscriptionRequired,
                [Keys.Intermediate.Quest.LocKey] = quest.Text.LocKey,
            };
            quest.GrantsLimit.Just(value => bundle[Keys.Intermediate.Quest.GrantsLimit] = value);
            // The trigger and the counter accumulate type are stored as their ToString text, and
            // the faction as its Name.
            quest.GrantTrigger.Just(value => bundle[Keys.Intermediate.Quest.GrantTrigger] = value.ToString());
            quest.IsUnlimited.Just(value => bundle[Keys.Intermediate.Quest.IsUnlimited] = value);
            quest.CounterAccumulateType.Just(value => bundle[Keys.Intermediate.Quest.CounterAccumulateType] = value.ToString());
            quest.Faction.Just(value => bundle[Keys.Intermediate.Quest.Faction] = value.Name);
            quest.UniquenessGroup.Just(value => bundle[Keys.Intermediate.Quest.UniquenessGroup] = value);
            // An empty LocArgs list writes no key, the same as an absent optional field.
            if (quest.Text.LocArgs.Count > 0)
            {
                bundle[Keys.Intermediate.Quest.LocArgs] = quest.Text.LocArgs.ToBundleValue();
            }

            // The quest's tags are copied into a new set that belongs to the blueprint.
            return new Blueprint(BlueprintId.ValueOf(quest.Id), bundle.CreateSnapshot(), new HashSet<Tag>(quest.Tags));
        }
    }
}
