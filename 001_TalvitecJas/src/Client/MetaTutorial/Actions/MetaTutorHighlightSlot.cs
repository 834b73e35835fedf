/*
 * Highlights the team slot holding one character by writing the character id into the controller's
 * DropTeamSlot, then succeeds at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightSlot")]
    [System.Serializable]
    public sealed class MetaTutorHighlightSlot : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedString characterId;

        public override void OnStart() {
            base.OnStart();
            // Unlike the empty-slot task, this targets a slot by character id rather than by
            // faction and number.
            locator.HighlightController.DropTeamSlot
                .Value = Maybe<string>.Some(characterId.Value);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
