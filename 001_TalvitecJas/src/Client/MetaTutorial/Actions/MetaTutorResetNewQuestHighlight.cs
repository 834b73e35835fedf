/*
 * Clears the new-quest highlight by setting NewQuest to None, the reverse of
 * MetaTutorHighlightNewQuest, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetNewQuestHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetNewQuestHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // No quest id is needed, because the whole Maybe is replaced whatever id it held.
            locator.HighlightController.NewQuest
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
