/*
 * Action that sends one ClaimQuestRewardCommand for questId when it starts. It then stays Running
 * until the returned task finishes.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("CompleteQuest")]
    public sealed class MetaTutorCompleteQuest : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString questId;

        /// <summary>
        /// Assigned in OnStart, and OnUpdate reads it without a null check, so OnStart must run
        /// first.
        /// </summary>
        private System.Threading.Tasks.Task<JasPlayer> _command;

        public override void OnStart()
        {
            base.OnStart();

            _command = locator.PlayerManager.ExecuteCommand(new ClaimQuestRewardCommand
            {
                QuestId = questId.Value
            });
        }

        public override TaskStatus OnUpdate()
        {
            if (!_command.IsCompleted)
            {
                return TaskStatus.Running;
            }

            // Only IsCompleted is checked, and it is also true for a faulted or cancelled task, so
            // those cases report Success too.
            return TaskStatus.Success;
        }
    }
}
