/*
 * Extension helpers that read typed settings from blueprint bundle data by key. Each returns a
 * Validated result that holds either the value or Errors tagged with the blueprint source and the
 * key location. The Opt variants do most of the work: a missing key gives a successful None, while
 * a present but malformed value fails. The required variants call them and turn None into a 'Key
 * not found' or 'Value required' error. Blueprint-receiver overloads mostly forward to the
 * IBundleValueProvider forms, passing the blueprint itself or its Data as the source. The
 * StripErrors helpers let callers run many validations and gather every failure into one list that
 * is created only when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Config{
    /// <summary>
    /// Errors built here have three parts: a source such as 'Blueprint(id=...)', a location such as
    /// 'Key=...', and a message. Source and Location produce the same text that several methods
    /// write inline.
    /// </summary>
    public static class ValidationHelpers
    {
        /// <summary>
        /// Passes the blueprint both as the receiver and as the value source, so the key is read
        /// from the blueprint itself through the IBundleValueProvider overload below.
        /// </summary>
        public static Validated<Blueprint, Error> ValidatedBlueprint(this Blueprint blueprint, BlueprintsCollection availableBlueprints, BundleKey key) => blueprint.ValidatedBlueprint(blueprint, availableBlueprints, key);

        /// <summary>
        /// Reads the key as a required non-blank string, turns it into a BlueprintId and looks it
        /// up in availableBlueprints. On success it returns the blueprint from the collection, not
        /// the one being validated. Failures from the string step (missing, not a string, blank)
        /// pass through unchanged. A string that names no known blueprint fails, and the message
        /// holds both the referring blueprint's id and the id that was not found.
        /// </summary>
        public static Validated<Blueprint, Error> ValidatedBlueprint(this IBundleValueProvider data, Blueprint blueprint, BlueprintsCollection availableBlueprints, BundleKey key)
        {
            return data.ValidatedNotEmptyString(blueprint, key)
                .Map(str =>
                {
                    var blueprintId = BlueprintId.ValueOf(str);
                    return availableBlueprints.TryGetById(blueprintId, out var availableBlueprint)
                        ? Validated<Blueprint, Error>.Success(availableBlueprint)
                        : Validated<Blueprint, Error>.Fail(
                            new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}",
                                $"Blueprint not found (blueprint_id={str})"));
                });
        }
        
        public static Validated<Maybe<Blueprint>, Error> ValidatedBlueprintOpt(this Blueprint blueprint, BlueprintsCollection availableBlueprints, BundleKey key) => blueprint.ValidatedBlueprintOpt(blueprint, availableBlueprints, key);

        /// <summary>
        /// Optional form of the lookup: a missing or blank key gives a successful None, so only a
        /// non-blank id that names no blueprint in the collection fails.
        /// </summary>
        public static Validated<Maybe<Blueprint>, Error> ValidatedBlueprintOpt(this IBundleValueProvider data, Blueprint blueprint, BlueprintsCollection availableBlueprints, BundleKey key)
        {
            return data.ValidatedStringOpt(blueprint, key)
                .Map<Maybe<Blueprint>>(strOpt =>
                {
                    // Returning None here ends the chain with success; the lookup below runs only
                    // for a non-blank string.
                    if (!strOpt.TryGet(out var str)) return Maybe<Blueprint>.None;

                    var blueprintId = BlueprintId.ValueOf(str);
                    return availableBlueprints.TryGetById(blueprintId, out var availableBlueprint)
                        ? Validated<Maybe<Blueprint>, Error>.Success(Maybe<Blueprint>.Some(availableBlueprint))
                        : Validated<Maybe<Blueprint>, Error>.Fail(
                            new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}",
                                $"Blueprint not found (blueprint_id={str})"));
                });
        }
        
        public static Validated<T, Error> ValidatedEnum<T>(this Blueprint blueprint, BundleKey key) where T : struct, Enum => blueprint.ValidatedEnum<T>(blueprint, key);

        /// <summary>
        /// Requires a non-blank string and parses it with Enum.TryParse ignoring case, so 'fast'
        /// and 'FAST' both match a member named Fast. Enum.TryParse also accepts numeric strings
        /// and comma-separated names, so '5' succeeds even when no member has that value.
        /// </summary>
        public static Validated<T, Error> ValidatedEnum<T>(this IBundleValueProvider data, Blueprint blueprint, BundleKey key) where T : struct, Enum
        {
            return data.ValidatedNotEmptyString(blueprint, key)
                .Map(str =>
                {
                    if (Enum.TryParse<T>(str, ignoreCase: true, out var enumValue))
                    {
                        return Validated<T, Error>.Success(enumValue);
                    }

                    return Validated<T, Error>.Fail(
                        new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}",
                            $"Specified value is not a value of {typeof(T).Name} enum (value={str})"));
                });
        }

        /// <summary>
        /// Like ValidatedEnum, but a missing or blank key gives a successful None. A present string
        /// that does not parse still fails, and the message names the enum type.
        /// </summary>
        public static Validated<Maybe<T>, Error> ValidatedEnumOpt<T>(this IBundleValueProvider data, Blueprint blueprint, BundleKey key) where T : struct, Enum
        {
            return data.ValidatedStringOpt(blueprint, key)
                .Map<Maybe<T>>(strOpt =>
                {
                    if (strOpt.TryGet(out var str))
                    {
                        return Enum.TryParse<T>(str, ignoreCase: true, out var enumValue)
                            ? Validated<Maybe<T>, Error>.Success(Maybe<T>.Some(enumValue))
                            : Validated<Maybe<T>, Error>.Fail(
                                new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}",
                                    $"Specified value is not a value of {typeof(T).Name} enum (value={str})")
                            );
                    }

                    return Maybe<T>.None;
                });
        }

        public static Validated<string, Error> ValidatedNotEmptyString(this Blueprint blueprint, BundleKey key) => blueprint.ValidatedNotEmptyString(blueprint, key);

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure: key missing, value not a
        /// string, value null or whitespace. A value with surrounding spaces such as ' abc ' passes
        /// and is returned untrimmed.
        /// </summary>
        public static Validated<string, Error> ValidatedNotEmptyString(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            if (!data.TryGet(key, out var bundleValue))
            {
                return Validated<string, Error>.Fail(
                    new Error(Source(blueprint), Location(key), "Key not found")
                );
            }

            if (!bundleValue.TryGetAsString(out var value))
            {
                return Validated<string, Error>.Fail(
                    new Error(Source(blueprint), $"Key={key}", "Value is not a string")
                );
            }

            if (string.IsNullOrWhiteSpace(value))
            {
                return Validated<string, Error>.Fail(
                    new Error(Source(blueprint), $"Key={key}", "Value can't be null or empty string") 
                );
            }

            return Validated<string, Error>.Success(value);
        }
        
        /// <summary>
        /// Forwards to ValidatedStringOpt, so a blank value is not an error here: it becomes None,
        /// the same as a missing key.
        /// </summary>
        public static Validated<Maybe<string>, Error> ValidatedNotEmptyStringOpt(this Blueprint blueprint, BundleKey key) => blueprint.ValidatedStringOpt(blueprint, key);
        
        /// <summary>
        /// A missing key and a blank string both give a successful None; only a present value that
        /// is not a string fails. A non-blank string is returned as it is.
        /// </summary>
        public static Validated<Maybe<string>, Error> ValidatedStringOpt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            if (!data.TryGet(key, out var bundleValue))
            {
                return Validated<Maybe<string>, Error>.Success(Maybe<string>.None);
            }

            if (!bundleValue.TryGetAsString(out var value))
            {
                return Validated<Maybe<string>, Error>.Fail(
                    new Error(Source(blueprint), $"Key={key}", "Value is not a string")
                );
            }

            return Validated<Maybe<string>, Error>.Success(string.IsNullOrWhiteSpace(value)
                ? Maybe<string>.None
                : Maybe<string>.Some(value)
            );
        }

        /// <summary>
        /// Reads from blueprint.Data rather than from the blueprint itself and applies no bounds. A
        /// call with only a key binds to this overload rather than to the one with optional min and
        /// max.
        /// </summary>
        public static Validated<int, Error> ValidatedInt(this Blueprint blueprint, BundleKey key) => blueprint.Data.ValidatedInt(blueprint, key);

        /// <param name="min">Include minimal value. By default - no restrictions. Pass <c>min: 0</c> for natural values.</param>
        /// <param name="max">Include maximal value. By default - no restrictions. Pass <c>max: 0</c> for implies of absence.</param>
        public static Validated<int, Error> ValidatedInt(this Blueprint blueprint, BundleKey key,
            int? min = null, int? max = null) => blueprint.ValidatedInt(blueprint, key, min, max);

        /// <summary>
        /// Delegates to ValidatedIntOpt with the same bounds, then turns its None (missing key)
        /// into a 'Key not found' error. Parse and range errors from the optional form are passed
        /// on unchanged.
        /// </summary>
        public static Validated<int, Error> ValidatedInt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key,
            int? min = null, int? max = null)
        {
            var intOptional = data.ValidatedIntOpt(blueprint, key, min, max);
            if (intOptional.IsFail) return Validated<int, Error>.Fail(intOptional.Errors);

            // Both branches rely on implicit conversions from int and from Error to Validated<int,
            // Error>.
            return intOptional.Model.TryGet(out var value)
                ? value
                : new Error(Source(blueprint), Location(key), "Key not found");
        }
        
        public static Validated<Maybe<int>, Error> ValidatedIntOpt(this Blueprint blueprint, BundleKey key,
            int? min = null, int? max = null) => blueprint.ValidatedIntOpt(blueprint, key, min, max);

        /// <summary>
        /// A missing key gives a successful None. A string value is parsed with invariant culture
        /// and integer style, which allows surrounding whitespace and a leading sign, so ' -12 '
        /// reads as -12. Any other value must convert through TryGetAsInt. Bounds are inclusive and
        /// are checked after parsing.
        /// </summary>
        public static Validated<Maybe<int>, Error> ValidatedIntOpt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key,
            int? min = null, int? max = null)
        {
            if (!data.TryGet(key, out var bundleValue))
            {
                return Maybe<int>.None;
            }

            int value;
            if (bundleValue.TryGetAsString(out var strValue))
            {
                if (!int.TryParse(strValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
                return new Error(Source(blueprint), Location(key), "Value is not an integer");
            }
            else
            {
                if (!bundleValue.TryGetAsInt(out value))
                    return new Error(Source(blueprint), Location(key), "Value is not an integer");
            }

            // A null bound makes the lifted comparison false, so no check applies. With min 0 and
            // value -3 the result is the error 'Value should be >=0 but -3 provided'; a value
            // equal to the bound passes.
            if (value < min)
                return new Error(Source(blueprint), Location(key), $"Value should be >={min} but {value} provided");
            if (value > max)
                return new Error(Source(blueprint), Location(key), $"Value should be <={max} but {value} provided");

            return Maybe<int>.Some(value);
        }
        
        public static Validated<float, Error> ValidatedFloat(this Blueprint blueprint, BundleKey key) => blueprint.Data.ValidatedFloat(blueprint, key);

        /// <summary>
        /// Same pattern as ValidatedInt: a missing key becomes 'Key not found' and conversion
        /// failures pass through. No range check is offered for floats.
        /// </summary>
        public static Validated<float, Error> ValidatedFloat(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            var floatOpt = data.ValidatedFloatOpt(blueprint, key);
            if (floatOpt.IsFail) return Validated<float, Error>.Fail(floatOpt.Errors);

            return floatOpt.Model.TryGet(out var value)
                ? value
                : new Error(Source(blueprint), Location(key), "Key not found");
        }
        
        /// <summary>
        /// Accepts any value TryGetAsDouble can read and narrows it to float, so precision beyond
        /// float is lost. A value that fails conversion makes ValidatedOpt report 'Value is not a
        /// Type(Single)', since typeof(float).Name is Single.
        /// </summary>
        public static Validated<Maybe<float>, Error> ValidatedFloatOpt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            return data.ValidatedOpt(blueprint, key, value =>
                value.TryGetAsDouble(out var doubleValue)
                    ? Maybe<float>.Some((float)doubleValue)
                    : Maybe<float>.None);
        }

        /// <summary>
        /// Generic optional reader: a missing key gives a successful None, and otherwise tryConvert
        /// decides. A None from tryConvert becomes a type-mismatch error naming typeof(T).Name, so
        /// a converter cannot report a present but empty value through this helper.
        /// </summary>
        public static Validated<Maybe<T>, Error> ValidatedOpt<T>(this IBundleValueProvider data, Blueprint blueprint, BundleKey key, Func<BundleValue, Maybe<T>> tryConvert)
        {
            if (!data.TryGet(key, out var bundleValue))
            {
                return Maybe<T>.None;
            }

            if (!tryConvert(bundleValue).TryGet(out var value))
                return new Error(Source(blueprint), Location(key), $"Value is not a Type({typeof(T).Name})");

            return Maybe<T>.Some(value);
        }
        
        /// <summary>
        /// Reads an optional string and first matches it against Currencies.All by name ignoring
        /// case, returning that shared instance. Only when no name matches does it check
        /// TokensProvider.UpgradeTokenCurrencies and build a new Currency from the string exactly
        /// as written. Missing or blank keys give None, and any other name fails as 'Unknown
        /// currency'.
        /// </summary>
        public static Validated<Maybe<Currency>, Error> ValidatedCurrencyOpt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            return data.ValidatedStringOpt(blueprint, key)
                .Map<Maybe<Currency>>(strOpt =>
                {
                    if (!strOpt.TryGet(out var str)) return Maybe<Currency>.None;

                    foreach (var currency in Currencies.All)
                    {
                        if (currency.Name.Equals(str, StringComparison.OrdinalIgnoreCase))
                            return Maybe.Some(currency);
                    }

                    // This check uses the collection's own Contains, so whether case matters here
                    // depends on how that collection compares strings.
                    if (TokensProvider.UpgradeTokenCurrencies.Contains(str))
                        return Maybe.Some(Currency.ValueOf(str));

                    return new Error(Source(blueprint), Location(key), $"Unknown currency: {str}");
                });
        }

        /// <summary>
        /// Required form of the lenient bool reader below: the value may be a bool or an integer,
        /// and a missing key becomes 'Key not found'.
        /// </summary>
        public static Validated<bool, Error> ValidatedBool(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            var boolOpt = data.ValidatedBoolOpt(blueprint, key);
            if (boolOpt.IsFail) return Validated<bool, Error>.Fail(boolOpt.Errors);

            return boolOpt.Model.TryGet(out var value)
                ? value
                : new Error(Source(blueprint), Location(key), "Key not found");
        }

        /// <summary>
        /// Tries a bool first, then an integer where any non-zero number means true, so 1 and -1
        /// both read as true and 0 as false. Anything else fails with 'Value is not a
        /// Type(Boolean)'.
        /// </summary>
        public static Validated<Maybe<bool>, Error> ValidatedBoolOpt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            return data.ValidatedOpt(blueprint, key, value =>
                value.TryGetAsBool(out var boolValue)
                    ? Maybe<bool>.Some(boolValue)
                    : value.TryGetAsInt(out var intValue)
                    ? Maybe<bool>.Some(intValue != 0)
                    : Maybe<bool>.None);
        }

        /// <summary>
        /// Unlike the provider overload above, this one reads blueprint.Data and accepts only a
        /// real bool, so an integer 1 fails as 'Value is not a boolean'. Because it takes fewer
        /// arguments, blueprint.ValidatedBoolOpt(key) binds here.
        /// </summary>
        public static Validated<Maybe<bool>, Error> ValidatedBoolOpt(this Blueprint blueprint, BundleKey key)
        {
            if (!blueprint.Data.TryGet(key, out var bundleValue))
            {
                return Maybe<bool>.None;
            }

            if (!bundleValue.TryGetAsBool(out var value))
            {
                return Validated<Maybe<bool>, Error>.Fail(
                    new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}", "Value is not a boolean")
                );
            }

            return Validated<Maybe<bool>, Error>.Success(Maybe<bool>.Some(value));
        }

        /// <summary>
        /// Strict required bool from blueprint.Data: a missing key and a non-bool value are
        /// separate errors, and integers are not accepted.
        /// </summary>
        public static Validated<bool, Error> ValidatedBool(this Blueprint blueprint, BundleKey key)
        {
            if (!blueprint.Data.TryGet(key, out var bundleValue))
            {
                return Validated<bool, Error>.Fail(
                    new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}", $"Key not found")
                );
            }

            if (!bundleValue.TryGetAsBool(out var value))
            {
                return Validated<bool, Error>.Fail(
                    new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}", "Value is not a boolean")
                );
            }

            return Validated<bool, Error>.Success(value);
        }

        /// <summary>
        /// The default applies only when the key is absent. A present value that is not a bool
        /// still fails rather than falling back to defaultValue.
        /// </summary>
        public static Validated<bool, Error> ValidatedBool(this Blueprint blueprint, BundleKey key, bool defaultValue)
        {
            if (!blueprint.Data.TryGet(key, out var bundleValue))
            {
                return Validated<bool, Error>.Success(defaultValue);
            }

            if (!bundleValue.TryGetAsBool(out var value))
            {
                return Validated<bool, Error>.Fail(
                    new Error($"Blueprint(id={blueprint.Id.Value})", $"Key={key}", "Value is not a boolean")
                );
            }

            return Validated<bool, Error>.Success(value);
        }
        
        /// <summary>
        /// A null key falls back to Keys.Common.Currency, the same key ValidatedPrice reads.
        /// </summary>
        public static Validated<Currency, Error> ValidatedCurrency(this Blueprint blueprint, BundleKey key = null) => blueprint.ValidatedCurrency(blueprint, key ?? Keys.Common.Currency);

        /// <summary>
        /// A missing or blank value gives 'Value required' rather than 'Key not found'.
        /// </summary>
        public static Validated<Currency, Error> ValidatedCurrency(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            var currencyOpt = data.ValidatedCurrencyOpt(blueprint, key);
            if (currencyOpt.IsFail) return Validated<Currency, Error>.Fail(currencyOpt.Errors);

            return currencyOpt.Model.TryGet(out var value)
                ? value
                : new Error(Source(blueprint), Location(key), "Value required");
        }

        /// <summary>
        /// Matches the string against Faction.All by name ignoring case and returns the matching
        /// shared instance. Unlike currencies there is no fallback, so any unmatched name fails.
        /// Missing or blank keys give None.
        /// </summary>
        public static Validated<Maybe<Faction>, Error> ValidatedFactionOpt(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            return data.ValidatedStringOpt(blueprint, key)
                .Map<Maybe<Faction>>(strOpt =>
                {
                    if (!strOpt.TryGet(out var str)) return Maybe<Faction>.None;

                    foreach (var faction in Faction.All)
                    {
                        if (faction.Name.Equals(str, StringComparison.OrdinalIgnoreCase))
                            return Maybe.Some(faction);
                    }

                    return new Error(Source(blueprint), Location(key), $"Unknown faction: {str}");
                });
        }

        /// <summary>
        /// Turns the optional form's None into 'Value required'; other errors pass through.
        /// </summary>
        public static Validated<Faction, Error> ValidatedFaction(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            var factionOpt = data.ValidatedFactionOpt(blueprint, key);
            if (factionOpt.IsFail) return Validated<Faction, Error>.Fail(factionOpt.Errors);

            return factionOpt.Model.TryGet(out var value)
                ? value
                : new Error(Source(blueprint), Location(key), "Value required");
        }

        /// <summary>
        /// Both parts come from fixed common keys, so the caller passes no key. The amount is read
        /// without bounds, so zero or negative amounts pass this check. Produce builds the Price
        /// from the currency and amount captured by the two Join calls.
        /// </summary>
        public static Validated<Price, Error> ValidatedPrice(this IBundleValueProvider data, Blueprint blueprint)
        {
            return Validation.Join(data.ValidatedCurrency(blueprint, Keys.Common.Currency), out Currency currency).Join(
                       data.ValidatedInt(blueprint, Keys.Common.CurrencyAmount), out int currencyAmount)
                   .Produce(() => new Price(currency, currencyAmount));
        }

        public static Validated<DateTime, Error> ValidatedDate(this Blueprint blueprint, BundleKey key) => blueprint.ValidatedDate(blueprint, key);

        /// <summary>
        /// A missing key and an unreadable value fail separately. The missing-key message repeats
        /// the blueprint id and key inside the message text as well as in the source and location.
        /// </summary>
        public static Validated<DateTime, Error> ValidatedDate(this IBundleValueProvider data, Blueprint blueprint, BundleKey key)
        {
            if (!data.TryGet(key, out var bundleValue))
            {
                return Validated<DateTime, Error>.Fail(new Error(Source(blueprint), $"Key={key}", $"Key not found (blueprint_id={blueprint.Id.Value},key={key})"));
            }

            if (!bundleValue.TryGetAsDateTime(out var value))
            {
                return Validated<DateTime, Error>.Fail(new Error(Source(blueprint), $"Key={key}", "Value is not a DateTime"));
            }

            return Validated<DateTime, Error>.Success(DateTimeCompanion.ReplaceZoneKindToUtc(value));
        }

        
        /// <summary>
        /// Shorthand for the overload below when both keys live in the same source and blueprint.
        /// </summary>
        public static Validated<Currency, Error> ValidateUpgradeToken(this IBundleValueProvider source, Blueprint blueprint,
            BundleKey unitKindKey, BundleKey tokenKindKey)
        {
            return ValidateUpgradeToken(blueprint, source, unitKindKey, 
                blueprint, source, tokenKindKey);
        }
        /// <summary>
        /// Checks the unit kind against TokensProvider.WellKnownProgressionKinds and the token kind
        /// against WellKnownUpgradeTokenKindNames, both ignoring case. It then names the currency
        /// by joining the two strings as written: unit kind 'abc' and token kind 'Def' give
        /// Currency 'abcDef'. Casing is not normalised, so the spelling in the data decides the
        /// final name. Each part may come from a different blueprint and source, and an error names
        /// whichever blueprint held the bad key.
        /// </summary>
        public static Validated<Currency, Error> ValidateUpgradeToken(
            Blueprint unityKindBlueprint, IBundleValueProvider unitKindSource, BundleKey unitKindKey,
            Blueprint tokenKindBlueprint, IBundleValueProvider tokenKindSource, BundleKey tokenKindKey)
        {
            return Validation.Join(unitKindSource.ValidatedNotEmptyString(unityKindBlueprint, unitKindKey).Map(unitKindStr =>
                    IsWellKnownProgressionKind(unitKindStr)
                        ? Validated<string, Error>.Success(unitKindStr)
                        : new Error(Source(unityKindBlueprint), Location(unitKindKey), $"Unknown unit kind '{unitKindStr}'")
                ), out string unitKind).Join(tokenKindSource.ValidatedNotEmptyString(tokenKindBlueprint, tokenKindKey).Map(tokenKindStr =>
                    IsWellKnownUpgradeTokenKind(tokenKindStr)
                        ? Validated<string, Error>.Success(tokenKindStr)
                        : new Error(Source(tokenKindBlueprint), Location(tokenKindKey), $"Unknown upgrade token kind '{tokenKindStr}'")), out string tokenKind)
                .Produce(() => Currency.ValueOf(string.Concat(unitKind, tokenKind)));
        }

        /// <summary>
        /// Checks that the level keys of a progression form an unbroken chain starting at
        /// startLevel. A level below startLevel is reported and skipped, and every other level
        /// above startLevel needs its predecessor. With startLevel 1 and levels {1, 2, 4}, only
        /// level 4 fails, for lacking 3; with {2, 3}, level 2 fails for lacking 1. So startLevel
        /// must be present whenever any higher level is, and an empty dictionary adds no errors.
        /// </summary>
        public static void ValidateProgressionSequence<T>(Blueprint blueprint, IDictionary<int, T> progression, int startLevel, string progressionName, ref List<Error> errors)
        {
            foreach (var entry in progression)
            {
                var level = entry.Key;
                if (level < startLevel)
                {
                    // The list is created only when the first problem is found, so a caller
                    // passing null gets null back when everything is valid.
                    errors ??= new List<Error>();
                    errors.Add(new Error(Source(blueprint), progressionName, $"Progression entry level can't be less then {startLevel} (level={level})"));
                    continue;
                }

                if (level != startLevel && !progression.ContainsKey(level - 1))
                {
                    errors ??= new List<Error>();
                    errors.Add(new Error(Source(blueprint), progressionName, $"Progression entry without parent (level={level})"));
                }
            }
        }

        /// <summary>
        /// Requires a non-blank name at key and checks it against the names known to rewards. On
        /// success the container holds only that name and an empty RewardsGroup array; no groups
        /// are read here.
        /// </summary>
        public static Validated<RewardsContainer, Error> ValidatedRewardsContainer(this IBundleValueProvider source,
            Blueprint blueprint, BundleKey key, RewardsIntermediateConfig rewards)
        {
            var rewardsNameValidated = source.ValidatedNotEmptyString(blueprint, key);
            if (rewardsNameValidated.IsFail) return Validated<RewardsContainer, Error>.Fail(rewardsNameValidated.Errors);
            
            var rewardsName = rewardsNameValidated.Model;
            if (!rewards.Contains(rewardsName)) return new Error(Source(blueprint), Location(key), $"Rewards container not exists: {rewardsName}");

            return new RewardsContainer(rewardsName, Array.Empty<RewardsGroup>());
        }
        
        /// <summary>
        /// Both helpers match names ignoring case by scanning the whole list.
        /// </summary>
        private static bool IsWellKnownProgressionKind(string progressionKindName) =>
            TokensProvider.WellKnownProgressionKinds.Any(wellKnownProgressionKind =>
                wellKnownProgressionKind.Equals(progressionKindName, StringComparison.OrdinalIgnoreCase));
        
        private static bool IsWellKnownUpgradeTokenKind(string upgradeTokenKind) =>
            TokensProvider.WellKnownUpgradeTokenKindNames.Any(wellKnownUpgradeTokenKind =>
                wellKnownUpgradeTokenKind.Equals(upgradeTokenKind, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Unit suffixes understood by TryParseTimeSpan. The keys are lower-case and the parser
        /// lower-cases the suffix before lookup, so 'H' and 'Ms' also work. 'm' is minutes and 'ms'
        /// milliseconds; the parser reads the whole run of letters, so 'ms' is never split.
        /// </summary>
        private static readonly IDictionary<string, Func<int, TimeSpan>> TimeUnits =
            new Dictionary<string, Func<int, TimeSpan>>
            {
                {"d", i => TimeSpan.FromDays(i)},
                {"h", i => TimeSpan.FromHours(i)},
                {"m", i => TimeSpan.FromMinutes(i)},
                {"s", i => TimeSpan.FromSeconds(i)},
                {"ms", i => TimeSpan.FromMilliseconds(i)}
            };
        
        /// <summary>
        /// Parses a sequence of number-plus-unit parts and adds them up: '1h 30m' and '1h30m' both
        /// give 1:30:00, and repeats add, so '1m1m' is two minutes. Each part must be digits
        /// directly followed by letters. '10 s' fails because whitespace is allowed only before a
        /// number or after a unit. An empty or whitespace-only string, or digits without a unit
        /// such as '10', returns false.
        /// </summary>
        public static bool TryParseTimeSpan(string stringValue, out TimeSpan timeSpanValue)
        {
            var ticksAcc = TimeSpan.Zero;

            // Counts the parts that were added, so an input with no parts can be told apart from
            // one that sums to zero, such as '0s', which succeeds.
            int actualParts = 0;
            var readCursor = 0;
            // Each outer pass reads one part in three phases: skip whitespace to the first digit,
            // read digits up to the first letter, then read letters until a digit, one whitespace
            // character, or the end.
            while (readCursor < stringValue.Length)
            {
                int numberStart = -1;
                int metricStart = -1;
                int metricLength = -1;
                
                while (readCursor < stringValue.Length)
                {
                    var chaAtCursor = stringValue[readCursor];

                    // Any character that is neither whitespace nor a digit before a number, such
                    // as a minus sign or a letter, rejects the whole string, so negative amounts
                    // cannot be written.
                    if (char.IsWhiteSpace(chaAtCursor))
                    {
                        readCursor++;
                        continue;
                    }
                    
                    if (char.IsDigit(chaAtCursor))
                    {
                        // The cursor moves past the first digit, so the next phase starts on the
                        // rest of the number.
                        numberStart = readCursor++;
                        break;
                    }
                    timeSpanValue = default;
                    return false;
                }
                
                while (readCursor < stringValue.Length)
                {
                    var chaAtCursor = stringValue[readCursor];
                    if (char.IsDigit(chaAtCursor))
                    {
                        readCursor++;
                        continue;
                    }

                    if (char.IsLetter(chaAtCursor))
                    {
                        // The first letter marks where the number ends and the unit begins;
                        // metricStart also serves as the end of the digit substring below.
                        metricStart = readCursor++;
                        metricLength = 1;
                        break;
                    }
                    
                    // Whitespace or punctuation between a number and its unit fails here.
                    timeSpanValue = default;
                    return false;
                }
                
                while (readCursor < stringValue.Length)
                {
                    var chaAtCursor = stringValue[readCursor];
                    if (char.IsLetter(chaAtCursor))
                    {
                        metricLength++;
                        readCursor++;
                        continue;
                    }

                    // A digit ends the unit without being consumed, so the next pass starts the
                    // following number at it, as in '1h30m'.
                    if (char.IsDigit(chaAtCursor))
                    {
                        break;
                    }

                    // Exactly one whitespace character is consumed here; any further whitespace is
                    // skipped by the first phase of the next pass.
                    if (char.IsWhiteSpace(chaAtCursor))
                    {
                        readCursor++;
                        break;
                    }
                    
                    timeSpanValue = default;
                    return false;
                }

                // numberStart stays -1 when the pass only skipped trailing whitespace to the end,
                // so nothing is added.
                if (numberStart != -1)
                {
                    // The digits ran to the end of the string without a unit, as in '1h30'.
                    if (metricLength == -1)
                    {
                        timeSpanValue = default;
                        return false;
                    }
                    
                    // NumberStyles.None accepts only digits, which is all the scan above
                    // collected.
                    var amount = int.Parse(stringValue.Substring(numberStart, metricStart - numberStart), System.Globalization.NumberStyles.None);
                    var unit = stringValue.Substring(metricStart, metricLength).ToLowerInvariant();
                    if (!TimeUnits.TryGetValue(unit, out var unitFunc))
                    {
                        timeSpanValue = default;
                        return false;
                    }
                    
                    ticksAcc += unitFunc(amount);
                    actualParts++;
                }
            }

            // TimeSpan.Zero equals default, so callers see the same out value on every failure
            // path.
            if (actualParts == 0)
            {
                timeSpanValue = TimeSpan.Zero;
                return false;
            }

            timeSpanValue = ticksAcc;
            return true;
        }

        /// <summary>
        /// Required form: a missing or blank value gives 'Value required', while a present but
        /// unparsable value keeps the format error from ValidatedTimeSpanOpt.
        /// </summary>
        public static Validated<TimeSpan, Error> ValidatedTimeSpan(this IBundleValueProvider bundle, Blueprint blueprint, BundleKey key)
        {
            var seconds = bundle.ValidatedTimeSpanOpt(blueprint, key);
            if (seconds.IsFail) return Validated<TimeSpan, Error>.Fail(seconds.Errors);
            
            return seconds.Model.TryGet(out var value)
                ? value
                : new Error(Source(blueprint), Location(key), "Value required");
        }
        
        /// <summary>
        /// Validates a BundleValue the caller already holds instead of looking up a key; key is
        /// used only in the error text. Unlike the provider forms, a blank string fails here,
        /// because TryParseTimeSpan rejects it.
        /// </summary>
        public static Validated<TimeSpan, Error> ValidatedTimeSpan(this Blueprint blueprint, string key, BundleValue value)
        {
            if (!value.TryGetAsString(out var str)) return new Error(Source(blueprint), $"Key={key}",  "Value is not a TimeSpan string");
            if (!TryParseTimeSpan(str, out var seconds)) return new Error(Source(blueprint), $"Key={key}", "Invalid format. Valid value examples: '10s', '24h'");
            return seconds;
        }

        /// <summary>
        /// A value stored as a number rather than a string fails through ValidatedStringOpt with
        /// 'Value is not a string', so durations must be written with units, such as '90s'.
        /// </summary>
        public static Validated<Maybe<TimeSpan>, Error> ValidatedTimeSpanOpt(this IBundleValueProvider bundle, Blueprint blueprint, BundleKey key)
        {
            return bundle.ValidatedStringOpt(blueprint, key).Map<Maybe<TimeSpan>>(strOpt =>
            {
                if (!strOpt.TryGet(out var valueStr)) return Maybe.None<TimeSpan>();
                if (!TryParseTimeSpan(valueStr, out var seconds)) return new Error(Source(blueprint), Location(key), "Invalid format. Valid value examples: '10s', '24h'");
                return Maybe.Some(seconds);
            });
        }

        /// <summary>
        /// On failure this returns default(T), so for value types a failure looks like 0 or false
        /// to the caller; use the overload with the bool result when that matters. Errors are
        /// appended to the shared list, which is created on first need.
        /// </summary>
        public static T StripErrors<T>(this Validated<T, Error> validated, ref List<Error> errors)
        {
            if (validated.IsSuccess)
            {
                return validated.Model;
            }

            errors ??= new List<Error>();
            errors.AddRange(validated.Errors);
            return default;
        }

        /// <summary>
        /// Adds failures to the list like the overload above, but reports success through its
        /// result, so callers can tell a real default value from a failed one.
        /// </summary>
        public static bool StripErrors<T>(this Validated<T, Error> validated, ref List<Error> errors, out T value)
        {
            if (validated.IsSuccess)
            {
                value = validated.Model;
                return true;
            }

            errors ??= new List<Error>();
            errors.AddRange(validated.Errors);
            value = default;
            return false;
        }

        /// <summary>
        /// Runs every validation eagerly, enumerating source once, and returns a new list of the
        /// successful values in order. Failed items are dropped, so the result can be shorter than
        /// the input, while all their errors go into errors.
        /// </summary>
        public static IEnumerable<T> StripErrors<T>(this IEnumerable<Validated<T, Error>> source, ref List<Error> errors)
        {
            var successValues = new List<T>();
            foreach (var validated in source)
            {
                if (validated.StripErrors(ref errors, out var value))
                {
                    successValues.Add(value);
                }
            }

            return successValues;
        }
        
        /// <summary>
        /// Source and Location build the text used by most Error objects in this class; the methods
        /// that write 'Blueprint(id=...)' or 'Key=...' inline produce the same strings.
        /// </summary>
        public static string Source(this Blueprint blueprint) => $"Blueprint(id={blueprint.Id.Value})";
        public static string Source(this BlueprintId blueprintId) => $"Blueprint(id={blueprintId.Value})";
        public static string Location(this BundleKey key) => $"Key={key}";
    }
}
