/*
 * Converts unlock requirements between three forms. ExtractFromRawConfig validates raw blueprint
 * fields into a Requirements model, gathers every field error, and registers level checks that
 * need account progression data to run later. ConvertToIntermediateConfig and
 * EnrichIntermediateConfig write a model into an intermediate bundle. In that bundle each
 * requirement is a child bundle under integer keys 0..n-1 that holds a type tag and its fields.
 * ExtractFromIntermediateConfig reads that bundle back into model requirements in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using CurrencyMoveReason = Talvitec.Jas.Meta.Model.Wallets.CurrencyMoveReason;

namespace Talvitec.Jas.Meta.Model.Unlocks.Config {
  public static class RequirementsConfig {
    /// <summary>
    /// Reads the requirements entry written by EnrichIntermediateConfig; without it the target has
    /// no requirements.
    /// </summary>
    public static Requirements ExtractFromEnrichedIntermediateConfig(Blueprint target, BundleSnapshot bundle) {
      if(!bundle.TryGetAsBundleSnapshot(Keys.UnlockRequirements.IntermediateConfig.Requirements,
          out var requirementsSnapshot))
        return Requirements.Empty;

      return ExtractFromIntermediateConfig(target, requirementsSnapshot);
    }

    public static Requirements ExtractFromIntermediateConfig(Blueprint target, BundleSnapshot bundle) {
      // Returns the shared Empty instance instead of a new empty list.
      if(bundle.EntriesCount == 0)
        return Requirements.Empty;

      var result = new List<IRequirement>(bundle.EntriesCount);
      for(var i = 0; i < bundle.EntriesCount; i++) {
        // Reads children by index 0..EntriesCount-1, which matches the keys written by
        // ConvertToIntermediateConfig.
        var bundleAsSnapshot = bundle / (BundleKey) i;
        result.Add(IntermediateToModel.Extract(target, bundleAsSnapshot));
      }

      return new Requirements(result);
    }

    public static void EnrichIntermediateConfig(Bundle destination, Requirements requirements) {
      // Replaces any requirements entry already in the destination.
      destination[Keys.UnlockRequirements.IntermediateConfig.Requirements] = ConvertToIntermediateConfig(requirements);
    }

    public static BundleSnapshot ConvertToIntermediateConfig(Requirements requirements) {
      var requirementsBundle   = new Bundle();
      var requirementToBundler = new ModelToIntermediate.RequirementToBundleVisitor();
      // Entry i becomes key i, so order survives a round trip through
      // ExtractFromIntermediateConfig.
      for(var i = 0; i < requirements.Entries.Count; i++)
        requirementsBundle[(BundleKey) i] = requirements.Entries[i].Accept(requirementToBundler);
      return requirementsBundle.CreateSnapshot();
    }

    public static Validated<Requirements, Error> ExtractFromRawConfig(
        BundleSnapshot bundle
        , Blueprint blueprint
        , DeferredValidation deferredValidation)
    {
      // Shared by all three raw parsers; the check below treats any non-null list as failure.
      List<Error> errors = null;
      // All three parsers run even when an earlier one fails, so one pass reports every field
      // error. SelectMany flattens the optional results, leaving out absent requirements in the
      // order account level, faction level, price.
      var requirements = new[] {
          RawToModel.AccountLevel(bundle, blueprint, deferredValidation).StripErrors(ref errors)
          , RawToModel.FactionLevel(bundle, blueprint, deferredValidation).StripErrors(ref errors)
          , RawToModel.Price(bundle, blueprint).StripErrors(ref errors)
      }.SelectMany(it => it).ToList();
      // If any parser failed, none of the parsed requirements are returned.
      if(errors != null)
        return errors;
      return new Requirements(requirements);
    }

    private static class IntermediateToModel {
      public static IRequirement Extract(Blueprint target, BundleSnapshot bundle) {
        // The type tag is stored as an int by the visitor below and read back as the enum; a value
        // that matches no case throws FormatException.
        var type =
            bundle[Keys.UnlockRequirements.IntermediateConfig.Type]
                .AsEnum<Keys.UnlockRequirements.IntermediateConfig.RequirementType>();
        return
            type switch {
                Keys.UnlockRequirements.IntermediateConfig.RequirementType.AccountLevel => AccountLevelRequirement(
                    bundle),
                Keys.UnlockRequirements.IntermediateConfig.RequirementType.FactionLevel => FactionLevelRequirement(
                    bundle),
                Keys.UnlockRequirements.IntermediateConfig.RequirementType.Price => PriceRequirement(target, bundle),
                _ => throw new FormatException($"Unknown requirement type: {type}"),
            };
      }

      private static IRequirement AccountLevelRequirement(BundleSnapshot bundle) {
        return new AccountLevelRequirement(
            bundle[Keys.UnlockRequirements.IntermediateConfig.AccountLevel].AsInt());
      }

      private static IRequirement FactionLevelRequirement(BundleSnapshot bundle) {
        return new FactionLevelRequirement(
            bundle[Keys.UnlockRequirements.IntermediateConfig.FactionName].AsFaction(),
            bundle[Keys.UnlockRequirements.IntermediateConfig.FactionLevel].AsInt());
      }

      /// <summary>
      /// Here the move reason is tied to the target blueprint, whereas the raw path below uses
      /// CurrencyMoveReason.Null.
      /// </summary>
      private static IRequirement PriceRequirement(Blueprint target, BundleSnapshot bundle) {
        return new PriceRequirement(new Price(
                bundle[Keys.UnlockRequirements.IntermediateConfig.CurrencyName].AsCurrency(),
                bundle[Keys.UnlockRequirements.IntermediateConfig.CurrencyAmount].AsInt()),
            CurrencyMoveReason.BuyItem(target));
      }
    }

    private static class RawToModel {
      public static Validated<Maybe<IRequirement>, Error> AccountLevel(
          BundleSnapshot bundle
          , Blueprint blueprint
          , DeferredValidation deferredValidation) {
        var validatedAccountLevel =
            ValidationHelpers.ValidatedIntOpt(
                bundle, blueprint, Keys.UnlockRequirements.RawConfig.AccountLevel, 2);
        if(validatedAccountLevel.IsFail)
          return Validated<Maybe<IRequirement>, Error>.Fail(validatedAccountLevel.Errors);
        // The level field is absent, so there is no requirement and no deferred check.
        if(!validatedAccountLevel.Model.TryGet(out var level))
          return Maybe<IRequirement>.None;

        // The check runs later against account progression. A raw level of 5 with 4 account levels
        // gives an error, while 4 passes.
        deferredValidation.Register(ValidateAccountLevel);

        // Stores the raw level minus one: raw 4 becomes Value 3, which AccountLevelRequirement
        // treats as locked while there are fewer than 3 entries.
        return Maybe.Some<IRequirement>(new AccountLevelRequirement(level - 1));

        IEnumerable<Error> ValidateAccountLevel(DeferredValidationContext context) {
          var accountLevelsCount = context.AccountProgression.Entries.Count;
          if(level > accountLevelsCount)
            yield return new Error(blueprint.Source(), ValidationHelpers.Location(Keys.UnlockRequirements.RawConfig.AccountLevel),
                $"Value ({level}) is greater than account levels count ({accountLevelsCount})");
        }
      }

      public static Validated<Maybe<IRequirement>, Error> FactionLevel(
          BundleSnapshot bundle
          , Blueprint blueprint
          , DeferredValidation deferredValidation)
      {
        List<Error> errors = null;

        // Both fields are parsed before the error check, so errors from both are reported
        // together.
        var faction = ValidationHelpers.ValidatedFactionOpt(bundle, blueprint,
                Keys.UnlockRequirements.RawConfig.FactionName)
            .StripErrors(ref errors);
        var level = ValidationHelpers.ValidatedIntOpt(
                bundle, blueprint, Keys.UnlockRequirements.RawConfig.FactionLevel, 2)
            .StripErrors(ref errors);
        if(errors != null)
          return errors;

        // Giving neither field means no requirement. Giving only one is an error on the missing
        // field.
        if(!faction.HasValue && !level.HasValue)
          return Maybe<IRequirement>.None;

        if(!faction.TryGet(out var model))
          return new Error(blueprint.Source(),
              ValidationHelpers.Location(Keys.UnlockRequirements.RawConfig.FactionName),
              "Value required");

        if(!level.TryGet(out var value))
          return new Error(blueprint.Source(),
              ValidationHelpers.Location(Keys.UnlockRequirements.RawConfig.FactionLevel),
              "Value required");

        deferredValidation.Register(ValidateFactionLevel);

        // The same minus-one shift as the account level: raw 3 becomes Value 2, compared against
        // the faction's Level.
        return Maybe.Some<IRequirement>(new FactionLevelRequirement(model, value - 1));

        IEnumerable<Error> ValidateFactionLevel(DeferredValidationContext context) {
          var factionLevelsCount = context.AccountProgression.Factions[model].Entries.Count;
          // A raw value equal to the faction's level count passes; one above it is an error.
          if(value > factionLevelsCount)
            yield return new Error(blueprint.Source(),
                ValidationHelpers.Location(Keys.UnlockRequirements.RawConfig.FactionLevel),
                $"Value ({value}) is greater than {model} faction levels count ({factionLevelsCount})");
        }
      }

      public static Validated<Maybe<IRequirement>, Error> Price(BundleSnapshot bundle, Blueprint blueprint) {
        List<Error> errors = null;

        var currencyEntry = ValidationHelpers.ValidatedCurrencyOpt(bundle, blueprint,
                Keys.UnlockRequirements.RawConfig.PriceCurrency)
            .StripErrors(ref errors);
        var amount = ValidationHelpers.ValidatedIntOpt(
                bundle, blueprint, Keys.UnlockRequirements.RawConfig.PriceAmount, 1)
            .StripErrors(ref errors);
        if(errors != null)
          return errors;

        // Same rule as the faction fields: both or neither, otherwise "Value required" on the
        // missing one.
        if(!currencyEntry.HasValue && !amount.HasValue)
          return Maybe<IRequirement>.None;

        if(!currencyEntry.TryGet(out var currency))
          return new Error(blueprint.Source(),
              ValidationHelpers.Location(Keys.UnlockRequirements.RawConfig.PriceCurrency),
              "Value required");

        if(!amount.TryGet(out var value))
          return new Error(blueprint.Source(),
              ValidationHelpers.Location(Keys.UnlockRequirements.RawConfig.PriceAmount),
              "Value required");

        // There is no deferred check for price, and this reason differs from the one rebuilt on
        // the intermediate path.
        return Maybe.Some<IRequirement>(new PriceRequirement(new Price(currency, value), CurrencyMoveReason.Null));
      }
    }

    private static class ModelToIntermediate {
      /// <summary>
      /// Writes the type tag as an int plus the requirement's fields. Faction and currency are
      /// written by name, for AsFaction and AsCurrency to resolve when read back. Level values are
      /// written already shifted, so a round trip keeps them unchanged.
      /// </summary>
      public class RequirementToBundleVisitor : IRequirementVisitor<BundleSnapshot> {
        public BundleSnapshot Visit(AccountLevelRequirement requirement) {
          return new Bundle() {
              [Keys.UnlockRequirements.IntermediateConfig.Type] = (int) Keys.UnlockRequirements.IntermediateConfig
                  .RequirementType.AccountLevel,
              [Keys.UnlockRequirements.IntermediateConfig.AccountLevel] = requirement.Value
          }.CreateSnapshot();
        }

        public BundleSnapshot Visit(FactionLevelRequirement requirement) {
          return new Bundle() {
              [Keys.UnlockRequirements.IntermediateConfig.Type] = (int) Keys.UnlockRequirements.IntermediateConfig
                  .RequirementType.FactionLevel,
              [Keys.UnlockRequirements.IntermediateConfig.FactionName] = requirement.Faction.Name,
              [Keys.UnlockRequirements.IntermediateConfig.FactionLevel] = requirement.Value
          }.CreateSnapshot();
        }

        public BundleSnapshot Visit(PriceRequirement requirement) {
          return new Bundle() {
              [Keys.UnlockRequirements.IntermediateConfig.Type] = (int) Keys.UnlockRequirements.IntermediateConfig
                  .RequirementType.Price,
              [Keys.UnlockRequirements.IntermediateConfig.CurrencyName] = requirement.Value.Currency.Name,
              [Keys.UnlockRequirements.IntermediateConfig.CurrencyAmount] = requirement.Value.Amount
          }.CreateSnapshot();
        }
      }
    }
  }
}
