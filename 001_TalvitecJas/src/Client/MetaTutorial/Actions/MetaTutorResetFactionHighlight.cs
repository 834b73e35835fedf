/*
 * Clears the faction highlight by putting None into the controller's SelectedFaction, reversing
 * MetaTutorHighlightFaction, then succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetFactionHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetFactionHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // This runs once per node start; OnUpdate does no further work and reports Success.
            locator.HighlightController.SelectedFaction
                .Value = Maybe<Faction>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
