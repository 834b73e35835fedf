/*
 * Highlights one faction by writing it into the controller's SelectedFaction, then succeeds on the
 * first update so the tree moves on.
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
    [TaskName("HighlightFaction")]
    [System.Serializable]
    public sealed class MetaTutorHighlightFaction : BaseMetaTutorialAction {
        /// <summary>
        /// This is a plain Inspector enum rather than a shared variable, so the faction is fixed
        /// per node at design time.
        /// </summary>
        [SerializeField] FactionType faction;

        public override void OnStart() {
            base.OnStart();
            locator.HighlightController.SelectedFaction
                .Value = Maybe<Faction>.Some(faction.ToFaction());
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
