/*
 * Turns on the go-to-battle attention flag in the highlight controller and succeeds at once;
 * MetaTutorResetGoToBattleButtonHighlight sets it back to false.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightGoToBattleButton")]
    [System.Serializable]
    public sealed class MetaTutorHighlightGoToBattleButton : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // The flag is a plain flag with no payload, so repeating this task just leaves it
            // true.
            locator.HighlightController.GoToBattleAttention.Value = true;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
