/*
 * Tutorial condition that looks up the quest with questId in the player's quest list on every
 * update. It returns Failure if no such quest exists, Running while the quest's state differs from
 * targetState, and Success once the two are equal.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model.Quests;
using UnityEngine;
using SharedString = BehaviorDesigner.Runtime.SharedString;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForQuestStatus")]
    public sealed class MetaTutorWaitForQuestStatus : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedString questId;

        [SerializeField]
        private QuestState targetState;

        public override TaskStatus OnUpdate()
        {
            var quest = locator.PlayerManager.PlayerState.QuestsManager.Quests.TryGetWithId(questId.Value);

            // A missing quest fails instead of waiting, so the quest must already be in the list
            // when this task runs.
            if (!quest.TryGet(out var playerQuest))
            {
                return TaskStatus.Failure;
            }

            if (playerQuest.State != targetState)
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }
    }
}
