/*
 * Turns weapon blueprints from the game config into validated, enriched blueprints, and turns
 * those into weapon descriptions. The parser validates each weapon-tagged blueprint's fields,
 * copies its data with the original kept alongside, and registers deferred linking of unlock
 * requirements to rewards. It returns either every new blueprint or every error. WeaponDescription
 * then reads stats, faction and prices from an enriched blueprint, indexing price requirements by
 * currency.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Unlocks.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Weapons
{
    public sealed class WeaponDescription : UpgradableItemDescriptionTrait, IUnlockDescription
    {
        private readonly Blueprint _blueprint;

        /// <summary>
        /// Keyed by currency. Dictionary.Add throws if two price requirements use the same
        /// currency.
        /// </summary>
        private readonly Dictionary<Currency, Price> _prices = new Dictionary<Currency, Price>();

        public readonly Maybe<Faction> Faction;

        public readonly Maybe<string> AssetRemap;
        public readonly bool Hidden;

        public readonly int Damage;
        public readonly int Power;
        public readonly WeaponWeight Weight;
        public readonly int MinRange;
        public readonly int MaxRange;
        public readonly int ReloadTime;
        public readonly int FireRate;
        public readonly int AmmoCapacity;

        public WeaponDescription(Blueprint blueprint, Requirements requirements, bool hidden)
        {
            _blueprint = blueprint;

            var assetOpt = blueprint.GetAsStringOpt(Keys.Asset);
            // The asset name, when present, is stored lowercased.
            AssetRemap = assetOpt.Map(b => b.ToLowerInvariant());

            Progression = UpgradableItemDescription.From(blueprint);

            // These values are read without checks. The parser has already validated them as an
            // int, an int and an enum.
            Damage = _blueprint.Data[Keys.Damage].AsInt();
            Power = _blueprint.Data[Keys.Power].AsInt();
            Weight = _blueprint.Data[Keys.WeaponSlotWeight].AsEnum<WeaponWeight>();

            // These stats are fixed values shared by every weapon, not read from the blueprint.
            MinRange = 42;
            MaxRange = 45;
            ReloadTime = 46;
            FireRate = 33;
            AmmoCapacity = 48;

            Faction = Talvitec.Jas.Meta.Model.Faction.Of(blueprint);
            Requirements = requirements;
            Hidden = hidden;
            // Only price requirements are indexed. Soft and hard prices are also exposed directly,
            // while other currencies appear only in Prices.
            foreach (var entry in Requirements.Entries)
            {
                if (!(entry is PriceRequirement priceRequirement)) continue;
                var price = priceRequirement.Value;

                _prices.Add(price.Currency, price);

                if (price.Currency == Currencies.Soft)
                {
                    SoftPrice = Maybe.Some(price);
                }

                if (price.Currency == Currencies.Hard)
                {
                    HardPrice = Maybe.Some(price);
                }
            }
        }

        public BlueprintId Id => _blueprint.Id;

        /// <summary>
        /// Always returns the description's own blueprint.
        /// </summary>
        public Maybe<Blueprint> Base => Maybe<Blueprint>.Some(_blueprint);
        public UpgradableItemDescription Progression { get; }

        public bool IsAbility => Weight == WeaponWeight.Ability;
        public IReadOnlyDictionary<Currency, Price> Prices => _prices;
        public Maybe<Price> SoftPrice { get; private set; }
        public Maybe<Price> HardPrice { get; private set; }

        public bool TryGetCustomParameter(BundleKey parameterKey, out BundleValue parameterValue) =>
            _blueprint.Data.TryGet(parameterKey, out parameterValue);
        public Requirements Requirements { get; }
    }

    public static class WeaponDescriptionParser
    {
        /// <summary>
        /// Every weapon-tagged blueprint is validated in full, so errors from all of them are
        /// collected. If any blueprint fails, only the errors are returned and the valid blueprints
        /// are dropped.
        /// </summary>
        public static Validated<List<Blueprint>, Error> Build(GameConfig source, DeferredValidation deferredValidation)
        {
            // Stays null until the first failure, which is how success is detected at the end.
            List<Error> errors = null;
            var definitions = new List<Blueprint>();
            foreach (var blueprint in source.Blueprints.FindByTag(Weapon.Tag))
            {
                var validation =
                    Validation.Join(ValidationHelpers.ValidatedStringOpt(blueprint, blueprint, Keys.Asset), out var assetOpt)
                        .Join(ValidationHelpers.ValidatedInt(blueprint, Keys.Damage), out var damage)
                        .Join(ValidationHelpers.ValidatedInt(blueprint, Keys.Power), out var power)
                        .Join(ValidationHelpers.ValidatedEnum<WeaponWeight>(blueprint, blueprint, Keys.WeaponSlotWeight), out var weaponSlotWeight)
                        .Join(UpgradableItemProgressionParser.Parse(source, blueprint), out var progressionOpt)
                        .Join(RequirementsConfig.ExtractFromRawConfig(blueprint.Data, blueprint, deferredValidation),
                            out var requirements)
                        .Produce(() =>
                        {
                            // Works on a copy, so the source blueprint's data is not changed.
                            var extendedData = new Bundle(blueprint.Data);

                            // The unmodified data is kept under OriginalData next to the enriched
                            // fields.
                            extendedData[Keys.OriginalData] = blueprint.Data;

                            // With requirements, the intermediate config is enriched now. Linking
                            // to rewards is deferred until the rewards and account progression are
                            // available in the validation context.
                            if (!requirements.IsEmpty)
                            {
                                RequirementsConfig.EnrichIntermediateConfig(extendedData, requirements);

                                deferredValidation.Register(
                                    ctx =>
                                    {
                                        UnlocksToRewardsLinker.Link(RewardThingCategory.WeaponUnlock, blueprint.Id, requirements, ctx.Rewards, ctx.AccountProgression);
                                        return Enumerable.Empty<Error>();
                                    }
                                );
                            }

                            // Asset and progression are written only when present, so missing
                            // optional fields leave no keys.
                            assetOpt.Just(asset => extendedData[Keys.Asset] = asset);
                            progressionOpt.Just(progression => extendedData[Keys.Progression] = progression);

                            // The new blueprint keeps the id, gets a snapshot of the enriched
                            // data, and gets its own copy of the tag set.
                            return new Blueprint(blueprint.Id, extendedData.CreateSnapshot(), new HashSet<Tag>(blueprint.Tags));
                        });

                if (validation.IsFail)
                {
                    validation.CollectErrorsTo(ref errors);
                    continue;
                }

                definitions.Add(validation.Model);
            }

            if (errors != null) return errors;
            return definitions;
        }
    }
}
