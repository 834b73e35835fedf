/*
 * Sets the tutorial controller's IsCurrentStepCompleted to true and succeeds on that same update.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("MarkCurrentStepFinished")]
    [TaskDescription("Marks current step as finished. If step isn't marked as finished, pop up will warn user if he'll try to go to battle.")]
    [System.Serializable]
    public sealed class MetaTutorMarkCurrentStepFinished : BaseMetaTutorialAction {
        public override TaskStatus OnUpdate() {
            // The flag is set in OnUpdate, not OnStart, and nothing here sets it back to false.
            controller.IsCurrentStepCompleted = true;
            return TaskStatus.Success;
        }
    }
}
