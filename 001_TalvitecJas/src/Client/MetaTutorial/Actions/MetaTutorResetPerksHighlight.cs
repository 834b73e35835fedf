/*
 * Clears the perks highlight by setting PerksHighlight to None, reversing
 * MetaTutorHighlightPerksForItem, then succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetPerksHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetPerksHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // Item id and level are dropped together, since both sit in one (string, int) tuple.
            locator.HighlightController.PerksHighlight
                .Value = Maybe<(string, int)>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
