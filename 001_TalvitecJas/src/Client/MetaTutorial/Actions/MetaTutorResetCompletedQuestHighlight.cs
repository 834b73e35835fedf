/*
 * Clears the completed-quest highlight by writing None to the controller's CompletedQuest, undoing
 * MetaTutorHighlightCompletedQuest, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetCompletedQuestHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetCompletedQuestHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // No check of the current value is made; None is written every time.
            locator.HighlightController.CompletedQuest
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
