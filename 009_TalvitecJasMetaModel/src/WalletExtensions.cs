/*
 * Checks whether a wallet holds enough for one price or for a set of prices.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Meta.Model
{
    public static class WalletExtensions
    {
        public static bool CanWithdraw(this JasWallet wallet, Price price) => wallet.Get(price.Currency) >= price.Amount;

        /// <summary>
        /// Lists each entry's shortfall, e.g. balance 30 against price 50 adds 20; empty input
        /// returns true. Entries of one currency are each checked against the full balance, not
        /// summed.
        /// </summary>
        public static bool CanWithdraw(this JasWallet wallet, IEnumerable<Price> price, out List<Price> difference)
        {
            difference = new List<Price>();
            foreach (var entry in price)
            {
                var amount = wallet.Get(entry.Currency);
                if (amount < entry.Amount)
                {
                    difference.Add(new Price(entry.Currency, entry.Amount - amount));
                }
            }

            return difference.Count == 0;
        }
    }
}
