// Stands in for the meta server's handler of 009's GrantQuestCheatCommand: the quest is granted.
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class GrantQuestCheatCommandHandler : IHandler<GrantQuestCheatCommand>
    {
        public void Handle(Context context, GrantQuestCheatCommand command)
        {
            var player = JasSession.Of(context);
            player.QuestsManager.GrantQuest(command.QuestId);
        }
    }
}
