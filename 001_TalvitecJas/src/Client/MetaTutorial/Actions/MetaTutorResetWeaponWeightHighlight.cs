/*
 * Clears the weapon weight highlight by setting WeaponWeight to None, undoing
 * MetaTutorHighlightWeaponWeight, and succeeds on the first update.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("ResetWeaponWeightHighlight")]
    [System.Serializable]
    public sealed class MetaTutorResetWeaponWeightHighlight : BaseMetaTutorialAction {
        public override void OnStart() {
            base.OnStart();
            // This None of Maybe<WeaponWeight> must match the type the highlight task stores in
            // the property.
            locator.HighlightController.WeaponWeight
                .Value = Maybe<WeaponWeight>.None;
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
