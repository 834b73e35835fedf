/*
 * Builds a QuestDescription from an intermediate quest blueprint, reading each field by its
 * intermediate key. Required fields are read through the indexer, optional ones through the Find
 * helpers. The rewards container id is resolved to real rewards through the given
 * RewardsCollection. GetText assembles the localized title from a key and an optional argument
 * bundle.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing;

internal static class QuestFromIntermediate
{
    internal static QuestDescription Transform(
        Blueprint intermediateBlueprint,
        RewardsCollection rewardsCollection)
    {
        // The `!` on Id assumes every quest blueprint carries an id. Tags are copied into a fresh
        // HashSet. Weight falls back to 0 and subscriptionRequired to false when their keys are
        // absent. Unlike QuestFromRaw, rewards here come from rewardsCollection.GetById rather
        // than an empty placeholder.
        return new(
            id: intermediateBlueprint.Id!.Value,
            tags: new HashSet<Tag>(intermediateBlueprint.Tags),
            weight: intermediateBlueprint.GetAsInt(Keys.Intermediate.Quest.Weight, 0),
            grantsLimit: intermediateBlueprint.FindAsInt(Keys.Intermediate.Quest.GrantsLimit),
            grantTrigger: intermediateBlueprint.FindAsEnum<QuestTrigger>(Keys.Intermediate.Quest.GrantTrigger),
            grantCondition: new ScriptDescriptor(intermediateBlueprint[Keys.Intermediate.Quest.GrantCondition].AsString()),
            activateCondition: new ScriptDescriptor(intermediateBlueprint[Keys.Intermediate.Quest.ActivateCondition].AsString()),
            isUnlimited: intermediateBlueprint.FindAsBool(Keys.Intermediate.Quest.IsUnlimited),
            counterAccumulateType: intermediateBlueprint
                .FindAsEnum<Quests.Counter.CounterAccumulateType>(Keys.Intermediate.Quest.CounterAccumulateType),
            counterSource: new ScriptDescriptor(intermediateBlueprint[Keys.Intermediate.Quest.CounterSource].AsString()),
            counterTarget: intermediateBlueprint[Keys.Intermediate.Quest.CounterTarget].AsInt(),
            rewards: rewardsCollection.GetById(intermediateBlueprint[Keys.Intermediate.Quest.RewardsContainerId].AsString()),
            icon: intermediateBlueprint[Keys.Intermediate.Quest.Icon].AsString(),
            faction: intermediateBlueprint.FindAsFaction(Keys.Intermediate.Quest.Faction),
            uniquenessGroup: intermediateBlueprint.FindAsInt(Keys.Intermediate.Quest.UniquenessGroup),
            subscriptionRequired: intermediateBlueprint.FindAsBool(Keys.Intermediate.Quest.Subscription).GetOrElse(false),
            text: GetText(intermediateBlueprint)
        );
    }

    /// <summary>
    /// Without a LocArgs bundle the text is just the key. Otherwise every bundle entry becomes one
    /// argument, in bundle order. For example, a bundle with entries "a" and "b" yields a
    /// two-element array ["a", "b"].
    /// </summary>
    private static LocalizableText GetText(Blueprint blueprint)
    {
        var localizationKey = blueprint[Keys.Intermediate.Quest.LocKey].AsString();

        if (!blueprint.TryGetAsBundleSnapshot(Keys.Intermediate.Quest.LocArgs, out var maybeLocArgsSnapshot))
            return new(localizationKey);

        var locArgs = new string[maybeLocArgsSnapshot.EntriesCount];
        for (var i = 0; i < maybeLocArgsSnapshot.EntriesCount; i++)
            locArgs[i] = maybeLocArgsSnapshot[i].AsString();

        return new(localizationKey, locArgs);
    }
}
