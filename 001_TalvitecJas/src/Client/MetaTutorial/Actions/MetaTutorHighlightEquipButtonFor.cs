/*
 * Points the highlight controller's EquipButtonFor at one item id, read from a shared string when
 * the task starts, and finishes at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightEquipButtonFor")]
    [System.Serializable]
    public sealed class MetaTutorHighlightEquipButtonFor : BaseMetaTutorialAction {
        /// <summary>
        /// FormerlySerializedAs lets data saved under the key weaponId still fill this field when
        /// Unity loads it.
        /// </summary>
        [FormerlySerializedAs("weaponId")] 
        [SerializeField] BehaviorDesigner.Runtime.SharedString itemId;

        public override void OnStart() {
            base.OnStart();
            locator.HighlightController.EquipButtonFor
                .Value = Maybe<string>.Some(itemId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
