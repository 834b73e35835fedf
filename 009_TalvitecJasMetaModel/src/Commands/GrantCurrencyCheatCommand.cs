/*
 * Cheat command granting an amount of one currency, stored by the currency's Name; the
 * parameterless constructor leaves Currency null and Amount zero.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class GrantCurrencyCheatCommand : ICommand
    {
        public string Currency;
        public int Amount;

        public GrantCurrencyCheatCommand() { }

        public GrantCurrencyCheatCommand(Currency currency, int amount)
        {
            Currency = currency.Name;
            Amount = amount;
        }
    }
}
