/*
 * Checks quest scripts by evaluating them against stub contexts instead of real player state.
 * Grant and activate conditions are evaluated as booleans with a QuestLifecycleValidationContext.
 * The counter source is evaluated as an integer with a QuestCounterValidationContext. An exception
 * thrown by the engine and any error recorded by the context during the call are both turned into
 * errors tagged with the quest id and script key. QuestLifecycleValidationContext answers every
 * query with a fixed value (1 or true) and records an error whenever a script names a quest, tag,
 * faction or content id that the supplied descriptions do not contain.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Quests.Script;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Scripts;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing;

internal static class QuestScriptsValidation
{
    internal static IReadOnlyList<Error> Validate(
        IReadOnlyList<QuestDescription> quests,
        IScriptEngine scriptEngine,
        IReadOnlyList<Blueprint> weaponDescriptions,
        IReadOnlyList<Blueprint> characterDescriptions)
    {
        // This is created lazily by whichever helper records the first error; it is passed by ref
        // so every helper appends to the same list.
        List<Error>? errors = null;

        foreach (var quest in quests)
        {
            // Both lifecycle conditions are checked for every quest, even when the first one
            // already failed.
            ValidateLifecycleScript(
                quest.GrantCondition, scriptEngine, quest.Id, Keys.Raw.Quest.GrantCondition,
                quests, weaponDescriptions, characterDescriptions, ref errors);

            ValidateLifecycleScript(
                quest.ActivateCondition, scriptEngine, quest.Id, Keys.Raw.Quest.ActivateCondition,
                quests, weaponDescriptions, characterDescriptions, ref errors);

            // The character and weapon lists are passed in the opposite order from the lifecycle
            // calls, matching this method's parameter order.
            ValidateCounterScript(
                quest.CounterSource, scriptEngine, quest.Id, Keys.Raw.Quest.CounterSource,
                characterDescriptions, weaponDescriptions, ref errors);
        }

        // An empty list, not null, is returned when every script passed.
        return errors ?? [];
    }

    private static void ValidateLifecycleScript(
        ScriptDescriptor scriptDescriptor,
        IScriptEngine scriptEngine,
        string questId,
        BundleKey key,
        IReadOnlyList<QuestDescription> quests,
        IReadOnlyList<Blueprint> weaponDescriptions,
        IReadOnlyList<Blueprint> characterDescriptions,
        ref List<Error>? errors)
    {
        var context = new QuestLifecycleValidationContext(
            "Blueprint(id=" + questId + ")",
            ValidationHelpers.Location(key),
            quests, weaponDescriptions, characterDescriptions);

        // The evaluated value is discarded; only whether evaluation throws matters. Catching every
        // exception keeps one broken script from stopping validation of the remaining quests.
        try
        {
            scriptEngine.EvalExpressionAsBool(scriptDescriptor, context);
        }
        catch (System.Exception exception)
        {
            errors ??= [];

            errors.Add(new("Blueprint(id=" + questId + ")", ValidationHelpers.Location(key), "Script execution failed: " + exception.Message));
        }

        // Context errors are collected even after an exception, since lookups made before the
        // throw may already have recorded problems.
        if (context.Errors != null)
        {
            errors ??= [];
            errors.AddRange(context.Errors);
        }
    }

    private static void ValidateCounterScript(
        ScriptDescriptor scriptDescriptor,
        IScriptEngine scriptEngine,
        string questId,
        BundleKey key,
        IReadOnlyList<Blueprint> characterDescriptions,
        IReadOnlyList<Blueprint> weaponDescriptions,
        ref List<Error>? errors)
    {
        var context = new QuestCounterValidationContext(
            "Blueprint(id=" + questId + ")",
            ValidationHelpers.Location(key),
            characterDescriptions, weaponDescriptions);

        // An integer result is required here, so a script that evaluates but cannot be read as an
        // int is reported through the catch below.
        try
        {
            scriptEngine.EvalExpressionAsInt(scriptDescriptor, context);
        }
        catch (System.Exception exception)
        {
            errors ??= [];

            errors.Add(new("Blueprint(id=" + questId + ")", ValidationHelpers.Location(key), "Script execution failed: " + exception.Message));
        }

        if (context.Errors != null)
        {
            errors ??= [];
            errors.AddRange(context.Errors);
        }
    }
}

/// <summary>
/// Each instance serves one script evaluation, and its Errors belong to that script's quest and
/// key.
/// </summary>
internal class QuestLifecycleValidationContext : IQuestLifecycleContext
{
    private readonly string _errorSource;
    private readonly string _errorLocation;

    private readonly IReadOnlyList<QuestDescription> _quests;
    private readonly IReadOnlyList<Blueprint> _weaponDescriptions;
    private readonly IReadOnlyList<Blueprint> _characterDescriptions;

    /// <summary>
    /// This stays null until AddError runs; ValidateLifecycleScript reads it after evaluation.
    /// </summary>
    internal List<Error>? Errors;

    public QuestLifecycleValidationContext(
        string errorSource,
        string errorLocation,
        IReadOnlyList<QuestDescription> quests,
        IReadOnlyList<Blueprint> weaponDescriptions,
        IReadOnlyList<Blueprint> characterDescriptions)
    {
        _errorSource = errorSource;
        _errorLocation = errorLocation;
        _quests = quests;
        _weaponDescriptions = weaponDescriptions;
        _characterDescriptions = characterDescriptions;
    }

    public int AccountLevel => 1;

    /// <summary>
    /// Faction.ValueOf is called only to check the name. An ArgumentException becomes a recorded
    /// error, while any other exception reaches the catch in ValidateLifecycleScript.
    /// </summary>
    public int FactionLevel(string factionName)
    {
        try
        {
            Faction.ValueOf(factionName);
        }
        catch (System.ArgumentException exception)
        {
            AddError("FactionLevel(" + factionName + "): " + exception.Message);
        }

        return 1;
    }

    /// <summary>
    /// The scan stops at the first quest with a matching id. The result is true whether or not a
    /// match was found.
    /// </summary>
    public bool IsQuestCompleted(string questId)
    {
        var any = false;
        foreach (var quest in _quests)
        {
            if (quest.Id == questId)
            {
                any = true;
                break;
            }
        }

        if (!any)
            AddError("IsQuestCompleted(" + questId + "): quest with such id not found");

        return true;
    }

    /// <summary>
    /// This passes when at least one quest carries the tag; the number of matching quests does not
    /// matter.
    /// </summary>
    public bool IsGrantedQuestCompleted(string tag)
    {
        var questTag = Tag.ValueOf(tag);

        var any = false;
        foreach (var quest in _quests)
        {
            if (quest.Tags.Contains(questTag))
            {
                any = true;
                break;
            }
        }

        if (!any)
            AddError("IsGrantedQuestCompleted(" + tag + "): quests with such tag not found");

        return true;
    }

    public bool IsContentUnlocked(string contentBlueprintId)
    {
        if (!IsKnownContent(contentBlueprintId))
            AddError("IsContentUnlocked(" + contentBlueprintId + "): content with such id not found");

        return true;
    }

    public bool HasContent(string contentBlueprintId)
    {
        if (!IsKnownContent(contentBlueprintId))
            AddError("HasContent(" + contentBlueprintId + "): content with such id not found");

        return true;
    }

    /// <summary>
    /// The id is parsed once, then searched for among weapons first and then characters. A match in
    /// either list counts as known content.
    /// </summary>
    private bool IsKnownContent(string contentBlueprintId)
    {
        var contentId = BlueprintId.ValueOf(contentBlueprintId);

        foreach (var weapon in _weaponDescriptions)
        {
            if (weapon.Id == contentId)
                return true;
        }

        foreach (var character in _characterDescriptions)
        {
            if (character.Id == contentId)
                return true;
        }

        return false;
    }

    private void AddError(string msg)
    {
        Errors ??= [];

        Errors.Add(new(_errorSource, _errorLocation, msg));
    }
}
