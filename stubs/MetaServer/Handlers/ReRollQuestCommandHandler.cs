// Stands in for the meta server's handler of 009's ReRollQuestCommand: the quest is replaced by
// another of its group.
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class ReRollQuestCommandHandler : IHandler<ReRollQuestCommand>
    {
        public void Handle(Context context, ReRollQuestCommand command)
        {
            var player = JasSession.Of(context);
            player.QuestsManager.ReRoll(command.QuestId, context.ScriptEngine, player.QuestLifecycleContext);
        }
    }
}
