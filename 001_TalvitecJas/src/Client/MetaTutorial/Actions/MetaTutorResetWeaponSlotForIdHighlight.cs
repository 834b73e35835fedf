/*
 * Clears the weapon slot highlight by setting WeaponSlotForId to None, reversing
 * MetaTutorHighlightWeaponSlotForId, then succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetWeaponSlotForIdHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetWeaponSlotForIdHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // No weapon id is needed, because the whole Maybe is replaced with None whatever id it
            // held.
            locator.HighlightController.WeaponSlotForId
                .Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
