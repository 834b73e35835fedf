/*
 * Highlights one weapon by writing its id, read from a shared string at start, into the
 * controller's WeaponId, then succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightWeaponId")]
    [System.Serializable]
    public sealed class MetaTutorHighlightWeaponId : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString weaponId;

        public override void OnStart() {
            base.OnStart();
            // MetaTutorResetWeaponIdHighlight puts None back into this same property.
            locator.HighlightController.WeaponId
                .Value = Maybe<string>.Some(weaponId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
