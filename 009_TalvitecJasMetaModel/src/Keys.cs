/*
 * Central catalogue of the fixed identifiers (bundle keys, tags, item ids and blueprint ids) that
 * configuration and player data are read and written by. Nested static classes group them by
 * feature and, within a feature, by stage: RawConfig members hold source-side names, often slash
 * paths or PascalCase, and IntermediateConfig members hold shorter snake_case or nested names.
 * Every member is static readonly and set during type initialization, so no setup call is needed
 * before use. The per-faction dictionaries and FactionLevel are derived from other values rather
 * than written as literals. Several strings recur across classes, so one key can name fields in
 * different bundles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    /// <summary>
    /// Each nested static class has its own type initializer, so touching one group does not build
    /// the others. The per-faction dictionaries are built only when AccountProgression is first
    /// used.
    /// </summary>
    public static class Keys
    {
        /// <summary>
        /// These four keys hold progression entries; Level shares its string with
        /// AccountProgression.Player.Level, so the two resolve to the same bundle key.
        /// </summary>
        public static readonly BundleKey Progression = "progression";
        public static readonly BundleKey Level = "level";
        public static readonly BundleKey Branch = "branch";
        public static readonly BundleKey Choice = "choice";

        public static readonly BundleKey Modifiers = "modifiers";

        /// <summary>
        /// Only the prefix separates "ut_" upgrade-token keys from "u_" upgrade-currency keys, so a
        /// typo silently swaps which price or token is read.
        /// </summary>
        public static readonly BundleKey UpgradeTokenName = "ut_name";
        public static readonly BundleKey UpgradeTokenAmount = "ut_amount";
        public static readonly BundleKey UpgradeCurrency = "u_currency";
        public static readonly BundleKey UpgradeCurrencyAmount = "u_amount";

        /// <summary>
        /// Unlike most keys here these are PascalCase, so they match only bundles that use that
        /// exact spelling.
        /// </summary>
        public static class Common
        {
            public static readonly BundleKey Currency = "Currency";
            public static readonly BundleKey CurrencyAmount = "CurrencyAmount";
        }

        public static class Reward
        {
            /// <summary>
            /// Tag created through Tag.ValueOf, not a BundleKey, so it labels reward data rather
            /// than addressing a field inside a bundle.
            /// </summary>
            public static readonly Tag Tag = Tag.ValueOf("reward");

            /// <summary>
            /// Flat, slash-separated names whose first segment is the level (group, entry, thing)
            /// that IntermediateConfig expresses as nested bundles.
            /// </summary>
            public static class RawConfig
            {
                public static readonly BundleKey GroupId = "group/id";
                public static readonly BundleKey GroupVolume = "group/volume";
                public static readonly BundleKey EntryWeight = "entry/weight";
                public static readonly BundleKey EntryCost = "entry/cost";
                public static readonly BundleKey ThingCategory = "thing/category";
                public static readonly BundleKey ThingName = "thing/name";
                public static readonly BundleKey ThingQuantity = "thing/quantity";
            }

            /// <summary>
            /// Nested layout: groups holds groups, each group has a volume and an entries list,
            /// each entry has a weight, a cost and a thing, and each thing has a category, a name
            /// and a quantity.
            /// </summary>
            public static class IntermediateConfig
            {
                public static readonly BundleKey Groups = "groups";

                public static class Group
                {
                    public static readonly BundleKey Volume = "volume";
                    public static readonly BundleKey Entries = "entries";
                }

                public static class Entry
                {
                    public static readonly BundleKey Weight = "weight";
                    public static readonly BundleKey Cost = "cost";
                    public static readonly BundleKey Thing = "thing";
                }

                public static class Thing
                {
                    public static readonly BundleKey Category = "category";
                    public static readonly BundleKey Name = "name";
                    public static readonly BundleKey Quantity = "quantity";
                }
            }

        }

        public static readonly BundleKey Asset = "Asset";
        /// <summary>
        /// Kept as the literal shown; other keys here do not start with "$$".
        /// </summary>
        public static readonly BundleKey OriginalData = "$$od";
        public static readonly BundleKey AbilityId = "Ability";

        public static readonly BundleKey Hp = "hp";

        /// <summary>
        /// Weapons and WeaponSlots are separate keys. The three keys after them name fields read
        /// inside one slot.
        /// </summary>
        public static readonly BundleKey Weapons = "weapons";
        public static readonly BundleKey WeaponSlots = "weaponSlots";
        public static readonly BundleKey WeaponSlotDefaultWeapon = "weapon";
        /// <summary>
        /// Shares the string "weight" with Reward.IntermediateConfig.Entry.Weight; the containing
        /// bundle decides which meaning applies.
        /// </summary>
        public static readonly BundleKey WeaponSlotWeight = "weight";
        public static readonly BundleKey WeaponSlotAbilityActivation = "activation";

        /// <summary>
        /// Weapon stat keys are built with BundleKey.ValueOf, while the others above use string
        /// literals directly. FireRate maps to "firingRate", so the member name and the stored key
        /// differ.
        /// </summary>
        public static readonly BundleKey Damage = BundleKey.ValueOf("damage");
        public static readonly BundleKey Power = BundleKey.ValueOf("power");
        public static readonly BundleKey MinRange = BundleKey.ValueOf("minRange");
        public static readonly BundleKey MaxRange = BundleKey.ValueOf("maxRange");
        public static readonly BundleKey FireRate = BundleKey.ValueOf("firingRate");
        public static readonly BundleKey Reload = BundleKey.ValueOf("reload");
        public static readonly BundleKey AmmoCapacity = BundleKey.ValueOf("ammoCapacity");

        public static class Items
        {
            /// <summary>
            /// ItemId that stands for no item, so code can compare against a value instead of null.
            /// </summary>
            public static readonly ItemId None = ItemId.ValueOf("None");
        }

        public static class AccountProgression
        {
            /// <summary>
            /// Blueprint and item use the same id string "account_progression" but are separate
            /// typed values.
            /// </summary>
            public static readonly BlueprintId AccountProgressionBlueprintId = BlueprintId.ValueOf("account_progression");
            public static readonly ItemId AccountProgressionItemId = ItemId.ValueOf("account_progression");

            /// <summary>
            /// Built once from Faction.All with the faction name plus "_progression", e.g. a
            /// faction named "x" maps to "x_progression". ToDictionary throws if Faction.All yields
            /// the same faction twice, which would fail initialization of this class.
            /// </summary>
            public static readonly IReadOnlyDictionary<Faction, BlueprintId> FactionProgressionBlueprintId =
                Faction.All.ToDictionary(b => b, b => BlueprintId.ValueOf(b.Name + "_progression"));

            /// <summary>
            /// Same derivation as the blueprint map above, but for item ids, so each faction's
            /// blueprint id and item id share one string.
            /// </summary>
            public static readonly IReadOnlyDictionary<Faction, ItemId> FactionProgressionItemId =
                Faction.All.ToDictionary(b => b, b => ItemId.ValueOf(b.Name + "_progression"));

            public static class RawConfig
            {
                /// <summary>
                /// "Exp" here and Player.Exp ("exp") differ only by case, so they are separate keys
                /// wherever keys are compared exactly.
                /// </summary>
                public static readonly BundleKey Exp = "Exp";
                public static readonly BundleKey RewardsContainerId = "rewardsContainer";
                public static readonly BundleKey IconPrefab = "iconPrefab";
            }

            public static class Player
            {
                public static readonly BundleKey Level = "level";
                public static readonly BundleKey Exp = "exp";
                /// <summary>
                /// Key for a player-stored level value, apparently kept apart from the current
                /// Level.
                /// </summary>
                public static readonly BundleKey LastViewedLevelUp = "last_viewed_level_up";
            }
        }

        public static class UpgradeTokensShop
        {
            public static class IntermediateConfig
            {
                /// <summary>
                /// Blueprint id for the intermediate shop, distinct from the raw Settings and
                /// Schedule blueprints below.
                /// </summary>
                public static readonly BlueprintId ShopBlueprintId = BlueprintId.ValueOf("upgrade_tokens_shop");

                public static readonly BundleKey StartDate = "start_date";
                /// <summary>
                /// The "nd_c" keys hold the character unlock price and the "nd_w" keys the weapon
                /// unlock price, each as a currency name plus an amount.
                /// </summary>
                public static readonly BundleKey UnlockCharacterNextDayCurrencyName = "nd_c_price_currency";
                public static readonly BundleKey UnlockCharacterNextDayCurrencyAmount = "nd_c_price_amount";
                public static readonly BundleKey UnlockWeaponNextDayCurrencyName = "nd_w_price_currency";
                public static readonly BundleKey UnlockWeaponNextDayCurrencyAmount = "nd_w_price_amount";

                public static readonly BundleKey Schedule = "schedule";
                public static readonly BundleKey Week = "week";
                public static readonly BundleKey Day = "day";
                /// <summary>
                /// Same string as Keys.UpgradeTokenName.
                /// </summary>
                public static readonly BundleKey UpgradeTokenName = "ut_name";
                /// <summary>
                /// Named Limit but stored under "ut_amount", the same string as
                /// Keys.UpgradeTokenAmount.
                /// </summary>
                public static readonly BundleKey UpgradeTokenLimit = "ut_amount";
                public static readonly BundleKey PriceCurrencyName = "pc_name";
                public static readonly BundleKey PriceCurrencyAmount = "pc_amount";
            }

            public static class RawConfig
            {
                /// <summary>
                /// Raw settings come from the UpgradeTokensSettings blueprint, with one PascalCase
                /// key per value. Their intermediate counterparts are the start_date and nd_* keys
                /// above.
                /// </summary>
                public static class Settings
                {
                    public static readonly BlueprintId BlueprintId = BlueprintId.ValueOf("UpgradeTokensSettings");
                    public static readonly BundleKey StartDateSetting = "StartDate";
                    public static readonly BundleKey UnlockCharacterNextDayPriceCurrencyName = "UnlockCharacterNextDayPriceCurrencyName";
                    public static readonly BundleKey UnlockCharacterNextDayPriceCurrencyAmount = "UnlockCharacterNextDayPriceCurrencyAmount";
                    public static readonly BundleKey UnlockWeaponNextDayPriceCurrencyName = "UnlockWeaponNextDayPriceCurrencyName";
                    public static readonly BundleKey UnlockWeaponNextDayPriceCurrencyAmount = "UnlockWeaponNextDayPriceCurrencyAmount";
                }

                /// <summary>
                /// Raw schedule rows name the token by two keys, UnitKind and TokenKind, while the
                /// intermediate schedule has the single ut_name.
                /// </summary>
                public static class Schedule
                {
                    public static readonly BlueprintId BlueprintId = BlueprintId.ValueOf("UpgradeTokensSchedule");
                    public static readonly BundleKey Week = "week";
                    public static readonly BundleKey DayOfWeek = "day";
                    public static readonly BundleKey UpgradeTokenUnitKind = "UnitKind";
                    public static readonly BundleKey UpgradeTokenKind = "TokenKind";
                    public static readonly BundleKey UpgradeTokenLimit = "UpgradeTokenLimit";
                }
            }
        }

        public static class UnlockRequirements
        {
            public static class RawConfig
            {
                /// <summary>
                /// Each raw requirement sits under its own slash path. The intermediate form
                /// instead uses a type field with shared key names.
                /// </summary>
                public static readonly BundleKey AccountLevel = "unlock/account/level";
                public static readonly BundleKey FactionName = "unlock/faction/name";
                public static readonly BundleKey FactionLevel = "unlock/faction/level";
                public static readonly BundleKey PriceCurrency = "unlock/price/currency";
                public static readonly BundleKey PriceAmount = "unlock/price/amount";
            }

            public static class IntermediateConfig
            {
                /// <summary>
                /// Requirements is the list key, and Type holds a RequirementType value that tells
                /// which of the following fields apply.
                /// </summary>
                public static readonly BundleKey Requirements = "unlockRequirements";
                public static readonly BundleKey Type = "type";
                public static readonly BundleKey AccountLevel = "level";
                public static readonly BundleKey FactionName = "faction";
                /// <summary>
                /// Aliases AccountLevel, so both level requirements store their level under "level"
                /// and only Type tells them apart. It depends on static initializers running in
                /// declaration order: placed above AccountLevel, it would read the field before
                /// assignment and get its default value.
                /// </summary>
                public static readonly BundleKey FactionLevel = AccountLevel;
                public static readonly BundleKey CurrencyName = "currency";
                public static readonly BundleKey CurrencyAmount = "amount";

                /// <summary>
                /// Explicit numbers keep each member's value fixed if members are reordered or
                /// inserted.
                /// </summary>
                public enum RequirementType
                {
                    AccountLevel = 1,
                    FactionLevel = 2,
                    Price = 3,
                }
            }
        }

        public static class CurrencyShop
        {
            public static class RawConfig
            {
                /// <summary>
                /// Soft and hard packs are read from two separate raw blueprints, which map to the
                /// soft_packs and hard_packs lists of the single currency_shop intermediate
                /// blueprint.
                /// </summary>
                public static readonly BlueprintId SoftBlueprintId = BlueprintId.ValueOf("SoftPacksCurrencyShop");
                public static readonly BlueprintId HardBlueprintId = BlueprintId.ValueOf("HardPacksCurrencyShop");

                /// <summary>
                /// Internal, so these raw pack keys are usable only inside this assembly, unlike
                /// the public blueprint ids above.
                /// </summary>
                internal static readonly BundleKey PackId = "Id";
                internal static readonly BundleKey Reward = "Reward";
                internal static readonly BundleKey Iap = "Iap";
                internal static readonly BundleKey AppealLocalizedKey = "AppealLocalizedKey";
                internal static readonly BundleKey HasHighlight = "HasHighlight";
            }

            public static class IntermediateConfig
            {
                public static readonly BlueprintId ShopBlueprintId = BlueprintId.ValueOf("currency_shop");

                public static readonly BundleKey SoftPacks = "soft_packs";
                public static readonly BundleKey HardPacks = "hard_packs";

                public static readonly BundleKey Id = "id";
                public static readonly BundleKey Reward = "reward";
                public static readonly BundleKey Iap = "iap";
                /// <summary>
                /// The intermediate pack price uses the same pc_name and pc_amount strings as the
                /// upgrade tokens shop schedule.
                /// </summary>
                public static readonly BundleKey PriceCurrencyName = "pc_name";
                public static readonly BundleKey PriceCurrencyAmount = "pc_amount";
                public static readonly BundleKey AppealLocalizedKey = "appeal_localized_key";
                public static readonly BundleKey HasHighlight = "has_highlight";
            }
        }
    }
}
