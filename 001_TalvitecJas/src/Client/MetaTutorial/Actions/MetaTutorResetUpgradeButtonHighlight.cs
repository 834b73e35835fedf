/*
 * Clears the upgrade-button highlight by writing None to UpgradeButtonForItem, reversing
 * MetaTutorHighlightUpgradeButton, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetUpgradeButtonHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetUpgradeButtonHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // The clear is done in OnStart, so it happens once per node start and OnUpdate only
            // reports Success.
            locator.HighlightController.UpgradeButtonForItem
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
