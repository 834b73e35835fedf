/*
 * Wraps the engine wallet so that every deposit and withdrawal is also reported to analytics. Each
 * call first changes the balance, then builds a bundle holding the signed amount, lets the reason
 * add its attributes, and tracks it. The event name depends on the currency.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Wallets
{
    public class JasWallet
    {
        private static readonly BundleKey CurrencyMoveValueKey = "value";

        private readonly Wallet _wallet;
        private readonly IMetaAnalytics _analytics;

        public JasWallet(Wallet wallet, IMetaAnalytics analytics)
        {
            _wallet = wallet;
            _analytics = analytics;
        }

        public int Get(Currency currency) => _wallet.Get(currency);

        /// <summary>
        /// The balance changes before tracking. If the wallet call throws, no event is sent.
        /// </summary>
        public void Put(Currency currency, int amount, ICurrencyMoveReason reason)
        {
            _wallet.Put(currency, amount);

            var eventName = GetEventName(currency);
            var eventAttrs = new Bundle
            {
                [CurrencyMoveValueKey] = amount
            };

            // The reason fills the bundle after "value" is set, adding its own attributes
            // alongside it.
            reason.FillAnalyticsEventAttrs(eventAttrs);
            _analytics.Track(eventName, eventAttrs);
        }

        /// <summary>
        /// Withdraws and tracks each price separately, so one event is sent per price. If a later
        /// withdrawal throws, the earlier ones stay applied.
        /// </summary>
        public void Withdraw(IReadOnlyCollection<Price> prices, ICurrencyMoveReason reason)
        {
            foreach (var price in prices)
            {
                Withdraw(price, reason);
            }
        }

        public void Withdraw(Price price, ICurrencyMoveReason reason)
        {
            Withdraw(price.Currency, price.Amount, reason);
        }

        public void Withdraw(Currency currency, int amount, ICurrencyMoveReason reason)
        {
            _wallet.Withdraw(currency, amount);

            var eventName = GetEventName(currency);
            var eventAttrs = new Bundle
            {
                [CurrencyMoveValueKey] = -amount
            };

            reason.FillAnalyticsEventAttrs(eventAttrs);
            _analytics.Track(eventName, eventAttrs);
        }

        /// <summary>
        /// Any currency other than soft or hard is reported under the "token_currency" event.
        /// </summary>
        private static string GetEventName(Currency currency)
        {
            if (currency == Currencies.Soft) return "soft_currency";
            if (currency == Currencies.Hard) return "hard_currency";

            return "token_currency";
        }
    }
}
