// Stands in for the meta server's handler of 009's GrantAllWeaponsCheatCommand: each weapon the player does not own yet is
// created.
using System.Linq;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class GrantAllWeaponsCheatCommandHandler : IHandler<GrantAllWeaponsCheatCommand>
    {
        public void Handle(Context context, GrantAllWeaponsCheatCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var id in player.Config.Value.Weapons.Keys.Where(id => player.Weapons.All(w => w.Description.Id != id)).ToList())
                player.Weapons.CreateNewWeapon(id);
        }
    }
}
