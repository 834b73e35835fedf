/*
 * Constants for upgradable items: level and branch defaults, plus bundle keys for two config
 * shapes of progressions and perk progressions. Raw keys name the fields of blueprints found by
 * tag. IsPredefinedKey tells those fields apart from any other key on such a blueprint. Internal
 * keys name the fields of a converted form, such as the upgrade kind, token and currency costs,
 * modifiers and nested perk progressions. Raw and Internal spellings often differ, for example
 * "Level" against "level".
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public static class UpgradableItemDefinitions
    {
        public static class Item
        {
            public static readonly int FirstLevel = 1;
            /// <summary>
            /// Zero means no branch is chosen, while perk branches are numbered from
            /// PerkProgression.StartPerkBranchNumber, which is 1.
            /// </summary>
            public static readonly int BranchNotSelected = 0;
        }

        public static class Progression
        {
            /// <summary>
            /// Progression starts at level 2, one above Item.FirstLevel, while
            /// PerkProgression.StartLevel is 1.
            /// </summary>
            public static readonly int StartLevel = 2;

            public static class Cfg
            {
                public static class Raw
                {
                    public static readonly Tag BlueprintTag = Tag.ValueOf("Progression");

                    /// <summary>
                    /// The raw key string is "ProgressionKind", although the field is named
                    /// UnitProgressionKind.
                    /// </summary>
                    public static readonly BundleKey UnitProgressionKind = "ProgressionKind";
                    /// <summary>
                    /// nameof keeps these raw keys equal to their field names, such as "Unit" and
                    /// "TokenAmount".
                    /// </summary>
                    public static readonly BundleKey Unit = nameof(Unit);
                    public static readonly BundleKey Level = nameof(Level);
                    public static readonly BundleKey TokenKind = nameof(TokenKind);
                    public static readonly BundleKey TokenAmount = nameof(TokenAmount);
                    public static readonly BundleKey Currency = nameof(Currency);
                    public static readonly BundleKey CurrencyAmount = nameof(CurrencyAmount);

                    /// <summary>
                    /// Lists every raw key above; a key missing from this array is reported as not
                    /// predefined by IsPredefinedKey.
                    /// </summary>
                    private static readonly IReadOnlyCollection<BundleKey> AllKeys =
                        new[]
                        {
                            UnitProgressionKind,
                            Unit,
                            Level,
                            TokenKind,
                            TokenAmount,
                            Currency,
                            CurrencyAmount
                        };

                    /// <summary>
                    /// Performs a linear search over the seven keys, compared with BundleKey's own
                    /// equality.
                    /// </summary>
                    public static bool IsPredefinedKey(BundleKey key) => AllKeys.Contains(key);
                }

                public static class Internal
                {
                    /// <summary>
                    /// Lowercased to "level", unlike the raw "Level" and PerkProgression's internal
                    /// Level, which stays "Level".
                    /// </summary>
                    public static readonly BundleKey Level = nameof(Level).ToLowerInvariant();
                    public static readonly BundleKey UpgradeKind = "kind";
                    public static readonly BundleKey UpgradeTokenName = "ut_name";
                    public static readonly BundleKey UpgradeTokenAmount = "ut_amount";
                    public static readonly BundleKey UpgradeCurrencyName = "uc_name";
                    public static readonly BundleKey UpgradeCurrencyAmount = "uc_amount";
                    public static readonly BundleKey Modifiers = "modifiers";

                    public static readonly BundleKey PerkProgressions = "sub_p";
                }
            }
        }

        public static class PerkProgression
        {
            public static readonly int StartLevel = 1;
            /// <summary>
            /// Branch numbers start at 1, leaving 0 for Item.BranchNotSelected.
            /// </summary>
            public static readonly int StartPerkBranchNumber = 1;

            public static class Cfg
            {
                public static class Raw
                {
                    public static readonly Tag BlueprintTag = Tag.ValueOf("PerkProgression");

                    public static readonly BundleKey Unit = nameof(Unit);
                    public static readonly BundleKey Level = nameof(Level);
                    public static readonly BundleKey Branch = nameof(Branch);
                    public static readonly BundleKey LocKey = "loc/key";
                    public static readonly BundleKey LocArg1 = "loc/arg1";
                    public static readonly BundleKey LocArg2 = "loc/arg2";

                    /// <summary>
                    /// The six raw perk keys; IsPredefinedKey matches only these.
                    /// </summary>
                    private static readonly IReadOnlyCollection<BundleKey> AllKeys =
                        new[]
                        {
                            Unit,
                            Level,
                            Branch,
                            LocKey,
                            LocArg1,
                            LocArg2
                        };

                    public static bool IsPredefinedKey(BundleKey key) => AllKeys.Contains(key);
                }

                public static class Internal
                {
                    public static readonly BundleKey Level = nameof(Level);
                    public static readonly BundleKey Branch = nameof(Branch);
                    /// <summary>
                    /// Reuses the raw "loc/key" string, while the internal form has a single
                    /// "loc/args" key in place of the raw arg1 and arg2 keys.
                    /// </summary>
                    public static readonly BundleKey LocKey = Raw.LocKey;
                    public static readonly BundleKey LocArgs = "loc/args";
                    public static readonly BundleKey Modifiers = "modifiers";
                }
            }
        }
    }
}
