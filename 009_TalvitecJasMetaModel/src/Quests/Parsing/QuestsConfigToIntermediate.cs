/*
 * Turns a quests config back into blueprints, one per group and then one per quest, with groups
 * first.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    static class QuestsConfigToIntermediate
    {
        internal static IReadOnlyList<Blueprint> Transform(QuestsConfig questsConfig)
        {
            var result = new List<Blueprint>();

            foreach (var questGroup in questsConfig.Groups)
            {
                result.Add(GroupToIntermediate.Transform(questGroup));
            }

            foreach (var quest in questsConfig.Quests)
            {
                result.Add(QuestToIntermediate.Transform(quest));
            }

            return result;
        }
    }
}
