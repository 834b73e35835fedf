/*
 * Tutorial action that reads the player's battle count on each update. It stays Running while the
 * count is below targetBattles and succeeds once the count reaches or passes it. With a target of
 * 3, counts 0 to 2 keep it Running and 3 or more succeed.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using SharedInt = BehaviorDesigner.Runtime.SharedInt;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("WaitForBattlesCount")]
    public sealed class MetaTutorWaitForBattlesCount : BaseMetaTutorialAction
    {
        [SerializeField]
        private SharedInt targetBattles;

        public override TaskStatus OnUpdate()
        {
            var current = locator.PlayerManager.PlayerState.BattlesCount;

            if (current < targetBattles.Value)
            {
                return TaskStatus.Running;
            }
            else
            {
                return TaskStatus.Success;
            }
        }
    }
}
