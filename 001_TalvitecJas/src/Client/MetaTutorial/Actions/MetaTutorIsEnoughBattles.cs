/*
 * A condition task: it succeeds when the player has played at least targetBattles battles and
 * fails otherwise, deciding in a single update.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions {
    [UsedImplicitly]
    [TaskCategory("MetaTutorial")]
    [TaskName("IsEnoughBattles")]
    [System.Serializable]
    public sealed class MetaTutorIsEnoughBattles : BaseMetaTutorialAction {
        [SerializeField] BehaviorDesigner.Runtime.SharedInt targetBattles;

        public override TaskStatus OnUpdate() {
            // The test is a strict less-than: with targetBattles 3, a count of 2 fails and a count
            // of 3 succeeds.
            return locator.PlayerManager.PlayerState.BattlesCount < targetBattles.Value
                ? TaskStatus.Failure
                : TaskStatus.Success;
        }
    }
}
