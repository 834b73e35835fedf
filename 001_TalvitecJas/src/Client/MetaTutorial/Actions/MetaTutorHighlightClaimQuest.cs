/*
 * Action that, on start, sets the highlight controller's ClaimQuest to Some(questId) and succeeds
 * on its first update. The value stays set until MetaTutorResetClaimQuestHighlight writes None.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("HighlightClaimQuest")]
    public sealed class MetaTutorHighlightClaimQuest : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString questId;

        public override void OnStart()
        {
            base.OnStart();
            // Assigning Value overwrites any quest highlighted earlier, so one claim target is
            // held at a time.
            locator.HighlightController.ClaimQuest.Value = Maybe<string>.Some(questId.Value);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
