// Stands in for the meta server's handler of 009's GrantCurrencyCheatCommand: the amount of the
// currency is put in the wallet.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class GrantCurrencyCheatCommandHandler : IHandler<GrantCurrencyCheatCommand>
    {
        public void Handle(Context context, GrantCurrencyCheatCommand command)
        {
            var player = JasSession.Of(context);
            player.Wallet.Put(Currency.ValueOf(command.Currency), command.Amount, CurrencyMoveReason.Null);
        }
    }
}
