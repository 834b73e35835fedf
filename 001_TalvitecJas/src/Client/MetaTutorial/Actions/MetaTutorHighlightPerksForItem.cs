/*
 * Asks the highlight controller to show perks for one item at one level, and succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightPerksForItem")]
    [System.Serializable]
    public sealed class MetaTutorHighlightPerksForItem : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString itemId;
        [SerializeField] BehaviorDesigner.Runtime.SharedInt level;

        public override void OnStart() {
            base.OnStart();
            // Both shared values are read now into one tuple, so level 3 gives (itemId, 3); the
            // reset task clears them together with None.
            locator.HighlightController.PerksHighlight
                .Value = Maybe<(string, int)>.Some((itemId.Value, level.Value));
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
