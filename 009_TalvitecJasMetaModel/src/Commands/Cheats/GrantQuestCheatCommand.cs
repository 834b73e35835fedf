/*
 * Cheat command naming a quest by id; the parameterless constructor leaves QuestId null until it
 * is assigned.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public class GrantQuestCheatCommand : ICommand
    {
        public string QuestId;

        public GrantQuestCheatCommand() { }

        public GrantQuestCheatCommand(string questId)
        {
            QuestId = questId;
        }
    }
}
