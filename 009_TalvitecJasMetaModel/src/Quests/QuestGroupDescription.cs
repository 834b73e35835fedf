/*
 * Holds the immutable configuration of one quest group: its id, an optional schedule, an optional
 * re-roll limit and a list of bags, each pairing a capacity with a quest tag.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model.Quests.Schedule;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests {
    public class QuestGroupDescription {
        public readonly string Id;

        /// <summary>
        /// When present, PlayerQuestGroup builds a ScheduledBehavior; when absent, it builds a
        /// TriggeredBehavior.
        /// </summary>
        public readonly Maybe<ISchedule> Schedule;
        public readonly Maybe<int> MaxReRolls;
        public readonly IReadOnlyList<BagDescription> Bags;

        public QuestGroupDescription(string id, Maybe<ISchedule> schedule, Maybe<int> maxReRolls, IReadOnlyList<BagDescription> bags) {
            Id = id;
            Schedule = schedule;
            MaxReRolls = maxReRolls;
            Bags = bags;
        }

        public class BagDescription {
            public readonly int Capacity;
            public readonly Tag AssociatedQuestsTag;

            public BagDescription(int capacity, Tag associatedQuestsTag) {
                Capacity = capacity;
                AssociatedQuestsTag = associatedQuestsTag;
            }
        }
    }
}
