/*
 * Points the controller's UpgradeButtonForItem at one item id taken from a shared string at task
 * start, and finishes at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightUpgradeButton")]
    [System.Serializable]
    public sealed class MetaTutorHighlightUpgradeButton : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString itemId;

        public override void OnStart() {
            base.OnStart();
            // MetaTutorResetUpgradeButtonHighlight clears this same property back to None.
            locator.HighlightController.UpgradeButtonForItem
                .Value = Maybe<string>.Some(itemId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
