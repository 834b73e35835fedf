/*
 * This takes a snapshot of the player's quests, and later compares it with the current quests to
 * list the ones that progressed. Call SaveCurrentQuests before the change and TrackProgress after
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Meta.Model.Quests;

namespace Talvitec.Jas.Client.Quests;

public sealed class ChangedQuestsTracker
{
    private readonly IPlayerManagerHighLevel _playerManager;

    private QuestsManager QuestsManager => _playerManager.PlayerState.QuestsManager;

    /// <summary>
    /// Until SaveCurrentQuests runs, the snapshot is empty, so TrackProgress returns an empty list.
    /// </summary>
    private PlayerQuest[] _questsBefore = [];

    public ChangedQuestsTracker(IPlayerManagerHighLevel playerManager)
    {
        _playerManager = playerManager;
    }

    public void SaveCurrentQuests()
    {
        _questsBefore = QuestsManager.Quests.All().ToArray();
    }
    
    public List<ChangedQuestInfo> TrackProgress()
    {
        var changedQuests = new List<ChangedQuestInfo>();
        foreach (var before in _questsBefore)
        {
            // Quests that were already collectable are always reported, using the snapshot copy,
            // with equal old and new progress.
            if (before.State == QuestState.CanCollect)
            {
                changedQuests.Add(new ChangedQuestInfo(before.Progress, before.Progress, before));
                continue;
            }

            var after = QuestsManager.Quests.TryGetWithId(before.Id);
            // Quests that are gone, unchanged, or have lower progress are left out. For example,
            // progress 2 to 5 is reported with the current quest, and 5 to 5 is not.
            if (after.TryGet(out var quest) && quest.Progress > before.Progress)
            {
                changedQuests.Add(new ChangedQuestInfo(before.Progress, quest.Progress, quest));
            }
        }

        return changedQuests;
    }

    /// <summary>
    /// This pairs a quest's progress before and after with the quest object it was read from.
    /// </summary>
    public sealed class ChangedQuestInfo
    {
        public readonly float OldProgress;
        public readonly float NewProgress;
        public readonly PlayerQuest Quest;
        public QuestDescription Description => Quest.Description;
        public string QuestId => Description.Id;

        public ChangedQuestInfo(float oldProgress, float newProgress, PlayerQuest quest)
        {
            OldProgress = oldProgress;
            NewProgress = newProgress;
            Quest = quest;
        }
    }
}
