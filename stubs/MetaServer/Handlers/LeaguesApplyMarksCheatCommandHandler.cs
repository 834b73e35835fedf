// Stands in for the meta server's handler of 009's LeaguesApplyMarksCheatCommand: league marks are
// applied.
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class LeaguesApplyMarksCheatCommandHandler : IHandler<LeaguesApplyMarksCheatCommand>
    {
        public void Handle(Context context, LeaguesApplyMarksCheatCommand command)
        {
            var player = JasSession.Of(context);
            player.Leagues.ApplyMarks(command.MarksCount);
        }
    }
}
