/*
 * Sets the squads attention flag in the highlight controller to true and succeeds on the first
 * update.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightSquads")]
    [System.Serializable]
    public sealed class MetaTutorHighlightSquads : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // MetaTutorResetSquadsHighlight writes false to this same flag.
            locator.HighlightController.SquadsAttention.Value = true;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
