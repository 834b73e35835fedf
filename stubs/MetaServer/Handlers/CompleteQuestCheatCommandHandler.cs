// Stands in for the meta server's handler of 009's CompleteQuestCheatCommand: the quest is
// completed.
using Talvitec.Jas.Meta.Model.Commands.Cheats;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class CompleteQuestCheatCommandHandler : IHandler<CompleteQuestCheatCommand>
    {
        public void Handle(Context context, CompleteQuestCheatCommand command)
        {
            var player = JasSession.Of(context);
            player.QuestsManager.CompleteQuest(command.QuestId, context.Session);
        }
    }
}
