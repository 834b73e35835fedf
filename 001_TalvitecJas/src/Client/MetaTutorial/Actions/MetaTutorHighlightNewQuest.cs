/*
 * Highlights one quest as new by writing its id into the controller's NewQuest and succeeds at
 * once, letting the tree continue.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightNewQuest")]
    [System.Serializable]
    public sealed class MetaTutorHighlightNewQuest : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString questId;

        /// <summary>
        /// Only the id value at start is copied in; MetaTutorResetNewQuestHighlight writes None to
        /// the same property.
        /// </summary>
        public override void OnStart() {
            base.OnStart();
            locator.HighlightController.NewQuest
                .Value = Maybe<string>.Some(questId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
