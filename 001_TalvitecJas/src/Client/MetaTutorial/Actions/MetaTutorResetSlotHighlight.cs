/*
 * Clears the character slot highlight by writing None to DropTeamSlot, the counterpart of
 * MetaTutorHighlightSlot, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetSlotHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetSlotHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // The empty-slot highlight is a separate property, cleared by
            // MetaTutorResetEmptySlotHighlight.
            locator.HighlightController.DropTeamSlot
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
