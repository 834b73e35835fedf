/*
 * Switches the upgrade-level highlight flag on and succeeds at once, so the tree continues.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightUpgradeLevel")]
    [System.Serializable]
    public sealed class MetaTutorHighlightUpgradeLevel : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // This pairs with MetaTutorResetUpgradeLevelHighlight, which sets the flag to false.
            locator.HighlightController.UpgradeLevel.Value = true;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
