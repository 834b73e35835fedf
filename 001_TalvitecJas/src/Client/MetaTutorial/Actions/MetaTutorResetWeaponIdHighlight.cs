/*
 * Clears the weapon highlight by writing None into WeaponId, the reverse of
 * MetaTutorHighlightWeaponId, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetWeaponIdHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetWeaponIdHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // WeaponSlotForId is a separate property with its own reset task.
            locator.HighlightController.WeaponId
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
