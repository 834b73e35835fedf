/*
 * Writes one quest id into the highlight controller's CompletedQuest slot and finishes at once, so
 * the tutorial tree carries on.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightCompletedQuest")]
    [System.Serializable]
    public sealed class MetaTutorHighlightCompletedQuest : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString questId;

        /// <summary>
        /// The id is read only here, so changing the shared variable later leaves the highlight as
        /// it was.
        /// </summary>
        public override void OnStart() {
            base.OnStart();
            locator.HighlightController.CompletedQuest
                .Value = Maybe<string>.Some(questId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
