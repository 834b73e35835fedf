/*
 * Turns off the upgrade-level flag that MetaTutorHighlightUpgradeLevel sets, then succeeds at
 * once.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetUpgradeLevelHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetUpgradeLevelHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // The flag is a plain bool, so clearing means writing false rather than None.
            locator.HighlightController.UpgradeLevel.Value = false;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
