/*
 * Command claiming quest rewards for either one quest id or a list of ids; each constructor fills
 * only one of the two fields and leaves the other null.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class ClaimQuestRewardCommand : ICommand
    {
        public string QuestId;
        public IReadOnlyList<string> QuestIds;

        public ClaimQuestRewardCommand() { }

        public ClaimQuestRewardCommand(string questId)
        {
            QuestId = questId;
        }
        
        public ClaimQuestRewardCommand(IReadOnlyList<string> questIds)
        {
            QuestIds = questIds;
        }
    }
}
