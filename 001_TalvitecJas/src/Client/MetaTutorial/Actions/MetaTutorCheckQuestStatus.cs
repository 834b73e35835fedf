/*
 * Condition action that succeeds only when questId exists in the player's quest list and its state
 * equals targetState exactly. It reads the state on each update and never returns Running.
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
    [TaskCategory("MetaTutorial"), TaskName("CheckQuestStatus")]
    public sealed class MetaTutorCheckQuestStatus : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString questId;
        [SerializeField] private QuestState targetState;

        public override TaskStatus OnUpdate()
        {
            var prop = locator.PlayerManager.PlayerState.QuestsManager.Quests.TryGetWithId(questId.Value);

            // An unknown quest id returns Failure instead of throwing, so the tree can branch on
            // it.
            if (!prop.TryGet(out var quest))
            {
                return TaskStatus.Failure;
            }

            var result = quest.State == targetState;
            return result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
