/*
 * Command naming one quest by id; the parameterless constructor leaves QuestId null until it is
 * assigned.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class ReRollQuestCommand : ICommand
    {
        public String QuestId { get; set; }

        public ReRollQuestCommand() { }

        public ReRollQuestCommand(String questId)
        {
            QuestId = questId;
        }
    }
}
