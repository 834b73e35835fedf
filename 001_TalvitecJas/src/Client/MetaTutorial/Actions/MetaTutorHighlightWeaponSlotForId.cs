/*
 * Highlights the slot tied to one weapon id by writing that id into the controller's
 * WeaponSlotForId and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightWeaponSlotForId")]
    [System.Serializable]
    public sealed class MetaTutorHighlightWeaponSlotForId : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString weaponId;

        public override void OnStart() {
            base.OnStart();
            // The id has the same shape as in MetaTutorHighlightWeaponId but goes to a different
            // controller property; MetaTutorResetWeaponSlotForIdHighlight clears this one.
            locator.HighlightController.WeaponSlotForId
                .Value = Maybe<string>.Some(weaponId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
