// Stands in for the meta server's handler of 009's SaveGameResultCommand: each battle's statistics
// move the quests on (their conditions run as Lua), and the player's own result counts its battles
// (past the config's bots-only battles matchmaking goes to the game server) and moves its league.
using System.Linq;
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

            // A player whose factions reach the unlock level is placed first; the battle then
            // brings its division's marks for a win, a draw or a loss.
            var own = command.GameStatistics.FirstOrDefault(statistic => statistic.playerId == player.Id.Value);
            if (own == null) return;
            player.BattlesCount++;
            if (!player.Leagues.IsEnabled) return;
            player.Leagues.Unlock();
            if (player.Leagues.Division.TryGet(out var placed))
                player.Leagues.ApplyMarks(own.isDraw ? placed.Division.MarksPerDraw
                    : own.isWinner ? placed.Division.MarksPerWin : placed.Division.MarksPerLose);
        }
    }
}
