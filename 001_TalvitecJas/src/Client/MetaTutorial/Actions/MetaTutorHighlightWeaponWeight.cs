/*
 * Highlights a weapon weight class by writing the chosen WeaponWeight into the highlight
 * controller, then finishes at once.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("HighlightWeaponWeight")]
    [System.Serializable]
    public sealed class MetaTutorHighlightWeaponWeight : BaseMetaTutorialAction {
        /// <summary>
        /// The weight is picked in the Inspector rather than held in a shared variable, so the tree
        /// cannot change it at runtime.
        /// </summary>
        [SerializeField] WeaponWeight weight;

        public override void OnStart() {
            base.OnStart();
            locator.HighlightController.WeaponWeight
                .Value = Maybe<WeaponWeight>.Some(weight);
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
