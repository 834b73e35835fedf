/*
 * Command carrying an array of quest statistics from a game; the constructor stores the given
 * array reference, not a copy.
 */
using Talvitec.Jas.Meta.Model.Quests;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class SaveGameResultCommand : ICommand
    {
        public QuestStatisticModel[] GameStatistics;

        public SaveGameResultCommand() { }

        public SaveGameResultCommand(QuestStatisticModel[] gameStatistics)
        {
            GameStatistics = gameStatistics;
        }
    }
}
