/*
 * Cheat command naming a quest by id; the parameterless constructor leaves QuestId null until it
 * is set.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public sealed class CompleteQuestCheatCommand : ICommand
    {
        public String QuestId;

        public CompleteQuestCheatCommand() { }

        public CompleteQuestCheatCommand(String questId)
        {
            QuestId = questId;
        }
    }
}
