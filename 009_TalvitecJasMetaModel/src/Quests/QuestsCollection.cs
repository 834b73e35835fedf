/*
 * Holds a fixed list of all a player's quests, shared by the quest groups, together with a
 * uniqueness lock. Lookups are linear scans in list order. Filtering by tag or group is lazy and
 * re-reads each quest's current data, so a quest that leaves a group drops out on the next scan.
 * Id lookup returns the first match, and comes in a throwing form and a Maybe form.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests {
    public class QuestsCollection {
        public readonly UniquenessLock UniquenessLock;

        readonly IReadOnlyList<PlayerQuest> _allQuests;

        public QuestsCollection(UniquenessLock uniquenessLock, IReadOnlyList<PlayerQuest> allQuests) {
            UniquenessLock = uniquenessLock;
            _allQuests = allQuests;
        }

        public IEnumerable<PlayerQuest> All() {
            return _allQuests;
        }

        /// <summary>
        /// Lazy iterator: the filter runs only as the caller enumerates.
        /// </summary>
        public IEnumerable<PlayerQuest> WithTag(Tag tag) {
            for (int i = 0; i < _allQuests.Count; i++) {
                PlayerQuest quest = _allQuests[i];
                if (quest.Description.Tags.Contains(tag)) {
                    yield return quest;
                }
            }
        }

        /// <summary>
        /// Compares the quest's Maybe group id with a plain string; Free quests, whose group id was
        /// removed, have no group.
        /// </summary>
        public IEnumerable<PlayerQuest> InGroup(string groupId) {
            for (int i = 0; i < _allQuests.Count; i++) {
                PlayerQuest quest = _allQuests[i];
                if (quest.GroupId == groupId) {
                    yield return quest;
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when no quest has the id; use TryGetWithId when absence
        /// is expected.
        /// </summary>
        public PlayerQuest WithId(string questId) {
            for (int i = 0; i < _allQuests.Count; i++) {
                PlayerQuest quest = _allQuests[i];
                if (quest.Description.Id == questId) {
                    return quest;
                }
            }

            throw new System.InvalidOperationException("Quest not exist: " + questId);
        }

        public Maybe<PlayerQuest> TryGetWithId(string questId) {
            foreach (PlayerQuest quest in _allQuests) {
                if (quest.Description.Id == questId) {
                    return Maybe<PlayerQuest>.Some(quest);
                }
            }

            return Maybe<PlayerQuest>.None;
        }
    }
}
