/*
 * Removes the empty-slot highlight by setting the controller's DropTeamEmptySlot to None,
 * reversing MetaTutorHighlightEmptySlot, then succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Meta.Model;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetEmptySlotHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetEmptySlotHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // None must carry the same (Faction, int) type as the value the highlight task sets.
            locator.HighlightController.DropTeamEmptySlot
                .Value = Maybe<(Faction, int)>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
