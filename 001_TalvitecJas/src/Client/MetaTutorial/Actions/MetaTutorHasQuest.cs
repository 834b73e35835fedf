/*
 * Condition action that succeeds when the player's quest list holds questId in state Active,
 * CanCollect or Collected. A missing quest, or any other state, returns Failure. It never returns
 * Running.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Quests;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("HasQuest")]
    public sealed class MetaTutorHasQuest : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString questId;

        public override TaskStatus OnUpdate()
        {
            var prop = locator.PlayerManager.PlayerState.QuestsManager.Quests.TryGetWithId(questId.Value);

            if (!prop.TryGet(out var quest))
            {
                return TaskStatus.Failure;
            }

            var state = quest.State;
            // Unlike MetaTutorCheckQuestStatus, this accepts any of three states, so a quest that
            // is already collected still counts as held.
            var result = state == QuestState.Active ||
                         state == QuestState.CanCollect ||
                         state == QuestState.Collected;

            return result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
