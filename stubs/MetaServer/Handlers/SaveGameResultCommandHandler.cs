// Stands in for the meta server's handler of 009's SaveGameResultCommand: each battle's statistics
// move the quests on (their conditions run as Lua).
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class SaveGameResultCommandHandler : IHandler<SaveGameResultCommand>
    {
        public void Handle(Context context, SaveGameResultCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var statistic in command.GameStatistics)
            {
                player.QuestCounterContext.GameStatistic = statistic;
                player.QuestsManager.UpdateStates(context.Now, context.ScriptEngine, player.QuestLifecycleContext,
                    player.QuestCounterContext, context.Session);
            }
        }
    }
}
