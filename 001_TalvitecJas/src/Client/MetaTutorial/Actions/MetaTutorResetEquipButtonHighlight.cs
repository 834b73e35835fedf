/*
 * Clears the equip-button highlight by setting EquipButtonFor to None, the counterpart of
 * MetaTutorHighlightEquipButtonFor, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetEquipButtonHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetEquipButtonHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // The reset is done in OnStart, so it happens once each time this node starts.
            locator.HighlightController.EquipButtonFor
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
