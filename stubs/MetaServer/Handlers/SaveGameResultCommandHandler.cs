// Stands in for the meta server's handler of 009's SaveGameResultCommand: the player's own statistics
// of a battle move its quests on (their conditions and counters run as Lua), and its result counts its battles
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
            // The command carries every player's statistics; the player's own moves its quests on.
            var player = JasSession.Of(context);
            var own = command.GameStatistics.FirstOrDefault(statistic => statistic.playerId == player.Id.Value);
            if (own == null) return;
            player.QuestCounterContext.GameStatistic = own;
            player.QuestsManager.UpdateStates(context.Now, context.ScriptEngine, player.QuestLifecycleContext,
                player.QuestCounterContext, context.Session);

            // A player whose factions reach the unlock level is placed first; the battle then
            // brings its division's marks for a win, a draw or a loss.
            player.BattlesCount++;
            if (!player.Leagues.IsEnabled) return;
            player.Leagues.Unlock();
            if (player.Leagues.Division.TryGet(out var placed))
                player.Leagues.ApplyMarks(own.isDraw ? placed.Division.MarksPerDraw
                    : own.isWinner ? placed.Division.MarksPerWin : placed.Division.MarksPerLose);
        }
    }
}
