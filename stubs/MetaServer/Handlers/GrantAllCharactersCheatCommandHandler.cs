// Stands in for the meta server's handler of 009's GrantAllCharactersCheatCommand: each character the player does not own yet
// is created.
using System.Linq;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class GrantAllCharactersCheatCommandHandler : IHandler<GrantAllCharactersCheatCommand>
    {
        public void Handle(Context context, GrantAllCharactersCheatCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var id in player.Config.Value.Characters.Keys.Where(id => player.Characters.All(c => c.Description.Id != id)).ToList())
                player.Characters.CreateNewCharacter(id);
        }
    }
}
