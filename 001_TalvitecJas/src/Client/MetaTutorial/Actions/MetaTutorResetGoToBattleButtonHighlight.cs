/*
 * Turns the go-to-battle attention flag off, undoing MetaTutorHighlightGoToBattleButton, and
 * succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetGoToBattleButtonHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetGoToBattleButtonHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // The flag is a bool rather than a Maybe, so false is the cleared state here.
            locator.HighlightController.GoToBattleAttention.Value = false;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
