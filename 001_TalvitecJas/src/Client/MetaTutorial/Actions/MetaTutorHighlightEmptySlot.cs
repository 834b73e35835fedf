/*
 * Asks the highlight controller to mark an empty team slot, given as a faction and slot number
 * pair, and finishes at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightEmptySlot")]
    [System.Serializable]
    public sealed class MetaTutorHighlightEmptySlot : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedInt slotNumber;
        [SerializeField] FactionType faction;

        public override void OnStart() {
            base.OnStart();
            // The FactionType set in the Inspector is converted with ToFaction and paired with the
            // slot number as read now; MetaTutorResetEmptySlotHighlight clears the same value.
            locator.HighlightController.DropTeamEmptySlot
                .Value = Maybe<(Faction, int)>.Some((faction.ToFaction(), slotNumber.Value));
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
