/*
 * Validates a raw quest blueprint field by field and builds a QuestDescription only when nothing
 * failed. Every field check runs even after earlier failures. Each check goes through StripErrors
 * with the same errors list passed by ref, so one call reports every problem in the blueprint.
 * After the per-field checks, the rewards container id is cross-checked against rewardsConfig.
 * Localized text is validated separately by ParseText, and its errors are merged into the same
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing;

internal static class QuestFromRaw
{
    internal static Validated<QuestDescription, Error> Parse(
        Blueprint rawBlueprint,
        RewardsIntermediateConfig rewardsConfig)
    {
        // This stays null until the first error is recorded, so a non-null list at the end means
        // the blueprint is rejected.
        List<Error>? errors = null;

        var weight = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedIntOpt(Keys.Raw.Quest.Weight, 0, null),
            ref errors);
        var grantsLimit = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedIntOpt(Keys.Raw.Quest.GrantsLimit, 0, null),
            ref errors);
        var grantTrigger = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedEnumOpt<QuestTrigger>(rawBlueprint, Keys.Raw.Quest.GrantTrigger),
            ref errors);
        var grantCondition = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedNotEmptyString(Keys.Raw.Quest.GrantCondition),
            ref errors);
        var activateCondition = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedNotEmptyString(Keys.Raw.Quest.ActivateCondition),
            ref errors);
        var isUnlimited = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedBoolOpt(Keys.Raw.Quest.IsUnlimited),
            ref errors);
        var counterAccumulateType = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedEnumOpt<Quests.Counter.CounterAccumulateType>(rawBlueprint, Keys.Raw.Quest.CounterAccumulateType),
            ref errors);
        var counterSource = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedNotEmptyString(Keys.Raw.Quest.CounterSource),
            ref errors);
        // CounterTarget is the only required integer here. It passes 1 where the optional integers
        // above pass 0.
        var counterTarget = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedInt(rawBlueprint, Keys.Raw.Quest.CounterTarget, 1, null),
            ref errors);
        var rewardsContainerId = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedNotEmptyString(Keys.Raw.Quest.RewardsContainerId),
            ref errors);
        var icon = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedNotEmptyString(Keys.Raw.Quest.Icon),
            ref errors);
        var faction = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedFactionOpt(rawBlueprint, Keys.Raw.Quest.Faction),
            ref errors);
        var uniquenessGroup = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedIntOpt(Keys.Raw.Quest.UniquenessGroup),
            ref errors);
        var subscription = ValidationHelpers.StripErrors(
            rawBlueprint.ValidatedBoolOpt(Keys.Raw.Quest.Subscription),
            ref errors);
        // ParseText returns its own Validated, so its errors join this list the same way the
        // single-field checks do.
        var text = ValidationHelpers.StripErrors(ParseText(rawBlueprint), ref errors);

        // The lookup runs only when the id itself passed validation. A missing or empty id is
        // already reported above and does not also produce a "not exists" error.
        if (rewardsContainerId != null
            && !rewardsConfig.Contains(rewardsContainerId))
        {
            // The list is created here only if no earlier check has created it.
            errors ??= [];

            errors.Add(new(ValidationHelpers.Source(rawBlueprint), ValidationHelpers.Location(Keys.Raw.Quest.RewardsContainerId), "Rewards container not exists: " + rewardsContainerId));
        }

        // The error list is returned directly as the failed Validated result. Reaching the
        // constructor below therefore means every required string was validated, which is what the
        // `!` operators rely on.
        if (errors != null)
            return errors;

        // rewards holds just the container id with an empty list. The rewards themselves are
        // not resolved on this path.
        return new QuestDescription(
            id: rawBlueprint.Id!.Value,
            tags: new HashSet<Tag>(rawBlueprint.Tags),
            weight: weight.GetOrElse(0),
            grantsLimit: grantsLimit,
            grantTrigger: grantTrigger,
            grantCondition: new(grantCondition!),
            activateCondition: new(activateCondition!),
            isUnlimited: isUnlimited,
            counterAccumulateType: counterAccumulateType,
            counterSource: new(counterSource!),
            counterTarget: counterTarget,
            rewards: new(rewardsContainerId!, []),
            icon: icon!,
            faction: faction,
            uniquenessGroup: uniquenessGroup,
            subscriptionRequired: subscription.GetOrElse(false),
            text: text
        );
    }

    /// <summary>
    /// The localization key is required, and up to three arguments are optional. Absent arguments
    /// are dropped while present ones keep their order. For example, LocArg1 = "x", no LocArg2 and
    /// LocArg3 = "z" give the list ["x", "z"].
    /// </summary>
    private static Validated<LocalizableText, Error> ParseText(Blueprint blueprint)
    {
        // This list is separate from the one in Parse; its contents reach Parse through the
        // returned Validated.
        List<Error>? errors = null;

        var localizationKey = ValidationHelpers.StripErrors(
            blueprint.ValidatedNotEmptyString(Keys.Raw.Quest.LocKey),
            ref errors);

        // The array overload of StripErrors validates all three arguments together. SelectMany
        // then flattens the Maybe values, so only present arguments remain.
        var locArgs = ValidationHelpers.StripErrors(
            new Validated<Maybe<string>, Error>[]
            { 
                blueprint.ValidatedNotEmptyStringOpt(Keys.Raw.Quest.LocArg1),
                blueprint.ValidatedNotEmptyStringOpt(Keys.Raw.Quest.LocArg2),
                blueprint.ValidatedNotEmptyStringOpt(Keys.Raw.Quest.LocArg3),
            },
            ref errors
        ).SelectMany(opt => opt).ToList();

        if (errors != null)
            return errors;

        return new LocalizableText(localizationKey!, locArgs);
    }
}
