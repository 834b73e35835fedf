/*
 * Integer amounts per currency. A caller can read one or all of them, or add to or withdraw from
 * one; each change returns an int.
 */
using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public interface IWallet
    {
        int Get(Currency currency);
        int Put(Currency currency, int amount);
        int Withdraw(Currency currency, int amount);
        IReadOnlyDictionary<Currency, int> GetAll();
    }
}
