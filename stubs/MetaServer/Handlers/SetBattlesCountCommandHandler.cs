// Stands in for the meta server's handler of 009's SetBattlesCountCommand: the player's battles
// count is set.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class SetBattlesCountCommandHandler : IHandler<SetBattlesCountCommand>
    {
        public void Handle(Context context, SetBattlesCountCommand command)
        {
            var player = JasSession.Of(context);
            player.BattlesCount = command.BattlesCount;
        }
    }
}
