// Stands in for the meta server's handler of 009's SetLastViewedLevelUpCommand: the last level-up
// the player saw, of the account or of a faction.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class SetLastViewedLevelUpCommandHandler : IHandler<SetLastViewedLevelUpCommand>
    {
        public void Handle(Context context, SetLastViewedLevelUpCommand command)
        {
            var player = JasSession.Of(context);
            if (string.IsNullOrEmpty(command.Faction))
                player.AccountProgression.LastViewedLevelUp = command.Level;
            else
                player.AccountProgression.Factions[Faction.ValueOf(command.Faction)].LastViewedLevelUp = command.Level;
        }
    }
}
