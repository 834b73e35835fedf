/*
 * Builds fixed lookup tables of upgrade-token currencies once, in the static constructor. Each
 * currency name joins a lowercase progression kind (six character kinds, six weapon kinds) with a
 * lowercase upgrade kind, e.g. "tank" + "perk" = "tankperk". Callers read the public arrays
 * directly, get one kind's three tokens through GetTokens, or split a currency back into its
 * progression type and upgrade kind through TryDeconstruct.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public static class TokensProvider
    {
        /// <summary>
        /// Assignment order matters: later tables read the name arrays built above them, so moving
        /// a block above its inputs would make it read a null array and fail.
        /// </summary>
        static TokensProvider()
        {
            WellKnownUpgradeTokenKindNames = new [] {"StatUp", "Perk", "Ultimate"}
                .Select(s => s.ToLower())
                .ToArray();

            WellKnownUpgradeTokenKinds = new []
                {UpgradeKind.StatUp, UpgradeKind.Perk, UpgradeKind.Ultimate };

            WellKnownCharacterProgressionKinds = new[]
                {"Assault", "Tank", "Scout", "Brawler", "Support", "Specialist"}
                .Select(s => s.ToLower())
                .ToArray();

            WellKnownWeaponProgressionKinds = new[]
                    {"Gun", "Homing", "Sniper", "Laser", "Explosive", "Special"}
                    .Select(s => s.ToLower())
                    .ToArray();

            WellKnownProgressionKinds = WellKnownCharacterProgressionKinds
                .Concat(WellKnownWeaponProgressionKinds)
                .Select(s => s.ToLower())
                .ToArray();

            // Holds 12 × 3 = 36 names such as "scoutultimate"; the set ignores case, so
            // "ScoutUltimate" matches too.
            UpgradeTokenCurrencies = WellKnownProgressionKinds
                .SelectMany(pKind => WellKnownUpgradeTokenKindNames.Select(tKind => pKind + tKind))
                .ToHashSet(System.StringComparer.InvariantCultureIgnoreCase);

            // Each value lists a kind's tokens in StatUp, Perk, Ultimate order, e.g. "laser" gives
            // laserstatup, laserperk, laserultimate.
            TokensByProgressionKind = new Dictionary<string, Currency[]>(System.StringComparer.OrdinalIgnoreCase);
            foreach (var progressionKind in WellKnownCharacterProgressionKinds.Concat(WellKnownWeaponProgressionKinds))
            {
                var tokens = WellKnownUpgradeTokenKindNames
                    .Select(kind => progressionKind + kind)
                    .Select(Currency.ValueOf)
                    .ToArray();
                TokensByProgressionKind.Add(progressionKind, tokens);
            }

            // Ordered by token kind, then by character: six StatUp tokens, then six Perk, then six
            // Ultimate; WeaponTokens follows the same order.
            CharacterTokens = WellKnownUpgradeTokenKindNames
                .SelectMany(kind => WellKnownCharacterProgressionKinds.Select(character => character + kind))
                .Select(Currency.ValueOf)
                .ToArray();

            WeaponTokens = WellKnownUpgradeTokenKindNames
                .SelectMany(kind => WellKnownWeaponProgressionKinds.Select(character => character + kind))
                .Select(Currency.ValueOf)
                .ToArray();

            // Unlike the tables above, this walks every UpgradeKind enum value and uses its
            // lowercase name as the suffix; Add throws on a repeated currency, which would fail
            // the type initializer.
            var currenciesBuilder = new Dictionary<Currency, (ProgressionType, UpgradeKind)>();
            foreach (var character in WellKnownCharacterProgressionKinds)
            {
                foreach (UpgradeKind upgradeKind in System.Enum.GetValues(typeof(UpgradeKind)))
                {
                    var currency = Currency.ValueOf(character + upgradeKind.ToString().ToLower());
                    currenciesBuilder.Add(currency, (ProgressionType.Character, upgradeKind));
                }
            }

            foreach (var weapon in WellKnownWeaponProgressionKinds)
            {
                foreach (UpgradeKind upgradeKind in System.Enum.GetValues(typeof(UpgradeKind)))
                {
                    var currency = Currency.ValueOf(weapon + upgradeKind.ToString().ToLower());
                    currenciesBuilder.Add(currency, (ProgressionType.Weapon, upgradeKind));
                }
            }

            Currencies = currenciesBuilder;
        }

        private static readonly Dictionary<string, Currency[]> TokensByProgressionKind;

        public static readonly HashSet<string> UpgradeTokenCurrencies;
        public static readonly string[] WellKnownUpgradeTokenKindNames;
        public static readonly UpgradeKind[] WellKnownUpgradeTokenKinds;

        public static readonly string[] WellKnownProgressionKinds;
        public static readonly string[] WellKnownCharacterProgressionKinds;
        public static readonly string[] WellKnownWeaponProgressionKinds;

        public static readonly Currency[] CharacterTokens;
        public static readonly Currency[] WeaponTokens;
        
        public static readonly IReadOnlyDictionary<Currency, (ProgressionType, UpgradeKind)> Currencies;

        /// <summary>
        /// Lookup ignores case, and an unknown type throws KeyNotFoundException; the stored array
        /// itself is returned.
        /// </summary>
        public static Currency[] GetTokens(string type) => TokensByProgressionKind[type];

        public static bool TryDeconstruct(Currency currency, out ProgressionType progressionType, out UpgradeKind upgradeKind)
        {
            if (Currencies.TryGetValue(currency, out var data))
            {
                progressionType = data.Item1;
                upgradeKind = data.Item2;
                return true;
            }

            // On a miss both outs are defaults, so callers must check the result first.
            progressionType = default;
            upgradeKind = default;
            return false;
        }
    }
}
