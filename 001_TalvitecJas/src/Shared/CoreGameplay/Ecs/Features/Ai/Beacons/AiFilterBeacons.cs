/*
 * Behavior-tree action that copies beacons from one shared list into another, keeping only those
 * whose ally, enemy and contest flags pass their tri-state filters and whose stored distance is at
 * most inRange. It always succeeds, even when nothing passes.
 */
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.Collections;
using UnityEngine;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
////////////////////////////////////////////////////////////
{
    [TaskCategory("JAS/Beacons")]
    public class AiFilterBeacons : AiEcsActionBase
    {
        public SharedListBeacons inBeacons;
        public SharedListBeacons outBeacons;
        public BoolCase isAlly;
        public BoolCase isEnemy;
        public BoolCase isUnderContest;
        /// <summary>
        /// The comparison is inclusive, so a beacon at exactly inRange is kept.
        /// </summary>
        public float inRange = 10000f;

        protected override TaskStatus OnEcsActionUpdate()
        {
            // The output collection is created once with room for ten and then reused. Clear drops
            // the previous run's results.
            outBeacons.Value ??= new CollectionOfStructs<AiBeacon>(10);
            outBeacons.Value.Clear();
            for (var i = 0; i < inBeacons.Value.count; i++)
            {
                ref var beacon = ref inBeacons.Value.Get(i);
                if (!ConditionsUtils.IsMatch(beacon.isAlly, isAlly)
                    || !ConditionsUtils.IsMatch(beacon.isEnemy, isEnemy)
                    || !ConditionsUtils.IsMatch(beacon.isUnderContest, isUnderContest)
                    || beacon.distance > inRange)
                {
                    continue;
                }

                outBeacons.Value.AddEntry(beacon);
            }

            return TaskStatus.Success;
        }
    }
}
