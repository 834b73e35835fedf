/*
 * Describes a currency move caused by buying an upgrade token for analytics. The token's currency
 * name is split into a progression prefix and a known token kind, which are written under keys
 * specific to this reason. The given source is used as the item id.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public class BuyUpgradeTokenCurrencyMoveReason : ICurrencyMoveReason
    {
        private static readonly ILog Log = LogManager.Create<BuyUpgradeTokenCurrencyMoveReason>();

        private static readonly BundleKey ProgressionKindKey = "token_class";
        private static readonly BundleKey TokenKindKey = "token_kind";

        private readonly Currency _upgradeToken;
        private readonly string _source;

        public BuyUpgradeTokenCurrencyMoveReason(Currency upgradeToken, string source)
        {
            _upgradeToken = upgradeToken;
            _source = source;
        }

        public void FillAnalyticsEventAttrs(Bundle eventAttr)
        {
            eventAttr[CurrencyMoveReason.Keys.ItemId] = _source;
            eventAttr[CurrencyMoveReason.Keys.Category] = CurrencyMoveReason.Category.Buy;
            var (progression, tokenKind) = GetTokenClassAndKind();
            eventAttr[ProgressionKindKey] = progression;
            eventAttr[TokenKindKey] = tokenKind;
        }

        /// <summary>
        /// Takes the first listed kind that occurs anywhere in the token name, compared
        /// case-insensitively. The progression is everything before that match. For a hypothetical
        /// name "alphaKind" with "Kind" listed, this returns ("alpha", "Kind"). A match at index 0
        /// gives an empty progression. The kind keeps the list's spelling, not the name's casing.
        /// </summary>
        private (string progression, string tokenKind) GetTokenClassAndKind()
        {
            foreach (var tokenKind in TokensProvider.WellKnownUpgradeTokenKindNames)
            {
                var index = _upgradeToken.Name.IndexOf(tokenKind, StringComparison.OrdinalIgnoreCase);
                if (index < 0) continue;

                return (_upgradeToken.Name.Substring(0, index), tokenKind);
            }

            // When no kind matches, an error is logged and both attributes become "unknown", so
            // the purchase is still tracked.
            Log.E($"Can't resolve progression and token kind from upgrade token (upgrade_token={_upgradeToken.Name})");
            return ("unknown", "unknown");
        }
    }
}
