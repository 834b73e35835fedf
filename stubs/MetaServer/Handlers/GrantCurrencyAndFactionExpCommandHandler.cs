// Stands in for the meta server's handler of 009's GrantCurrencyAndFactionExpCommand: the amount of
// each currency and upgrade token is put in the wallet and each faction gains it as exp, as the faction
// exp cheat grants it; their level rewards are granted unless SkipLevelRewards is set.
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class GrantCurrencyAndFactionExpCommandHandler : IHandler<GrantCurrencyAndFactionExpCommand>
    {
        public void Handle(Context context, GrantCurrencyAndFactionExpCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var currency in Currencies.All.Concat(TokensProvider.CharacterTokens).Concat(TokensProvider.WeaponTokens))
                player.Wallet.Put(currency, command.Amount, CurrencyMoveReason.Null);

            foreach (var faction in Faction.All)
                new GrantFactionExpCheatCommandHandler().Handle(context,
                    GrantFactionExpCheatCommand.Create(faction, command.Amount, command.SkipLevelRewards));
        }
    }
}
