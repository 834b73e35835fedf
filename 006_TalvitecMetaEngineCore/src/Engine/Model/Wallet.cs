/*
 * Currency balances keyed by currency name, held in a bundle that is fetched through a delegate on
 * every access. A missing entry reads as zero, and Put and Withdraw accept only positive amounts
 * and write the new balance back.
 */
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model 
{
    public sealed class Wallet : IWallet
    {
        private readonly System.Func<Bundle> _data;
    
        internal Wallet(System.Func<Bundle> data)
        {
            _data = data;
        }

        /// <summary>
        /// Calls the delegate without using its result, only for any side effect of fetching the
        /// bundle.
        /// </summary>
        internal void Touch()
        {
            _data();
        }
    
        public int Get(Currency currency)
        {
            return _data().TryGet(currency.Name, out var amount) ? amount.AsInt() : 0;
        }
    
        public int Put(Currency currency, int amount)
        {
            Ensure.NotNull(currency, nameof(currency));
            Ensure.That(amount > 0, "Currency amount should be greater then zero");
            var newBalance = Get(currency) + amount;
            _data()[currency.Name] = newBalance;
            return newBalance;
        }
    
        public int Withdraw(Currency currency, int amount)
        {
            Ensure.NotNull(currency, nameof(currency));
            Ensure.That(amount > 0, "Currency amount should be greater then zero");
            var newBalance = Get(currency) - amount;
            // Checked before writing: with a balance of 5, withdrawing 7 gives -2, which throws
            // and leaves 5 stored.
            if (newBalance < 0) throw new MetaEngineException("Not enough funds");
            _data()[currency.Name] = newBalance;
            return newBalance;
        }

        public System.Collections.Generic.IReadOnlyDictionary<Currency, int> GetAll()
        {
            var bundle = _data();
            var result = new System.Collections.Generic.Dictionary<Currency, int>(bundle.Size);
            // Each bundle key is turned back into a Currency through Currency.ValueOf.
            foreach (var (key, value) in bundle)
                result.Add(Currency.ValueOf(key.AsString()), value.AsInt());

            return result;
        }
    }
}
