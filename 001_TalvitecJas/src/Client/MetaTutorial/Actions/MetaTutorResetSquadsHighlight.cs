/*
 * Sets the squads attention flag back to false, undoing MetaTutorHighlightSquads, and succeeds on
 * the first update.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetSquadsHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetSquadsHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // False is the cleared state for this bool flag, unlike the Maybe-based highlights.
            locator.HighlightController.SquadsAttention.Value = false;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
