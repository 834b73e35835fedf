/*
 * Holds the loaded quest configuration: all group descriptions and all quest descriptions.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Quests {
    public class QuestsConfig {
        public readonly IReadOnlyList<QuestGroupDescription> Groups;
        public readonly IReadOnlyList<QuestDescription> Quests;

        public QuestsConfig(IReadOnlyList<QuestGroupDescription> groups, IReadOnlyList<QuestDescription> quests) {
            Groups = groups;
            Quests = quests;
        }
    }
}
