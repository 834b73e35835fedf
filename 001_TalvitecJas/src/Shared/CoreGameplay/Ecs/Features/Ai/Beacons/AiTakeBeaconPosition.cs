/*
 * Behavior-tree action that looks up the beacon in inBeacon in the client context and writes its
 * position to outPosition. It fails, leaving outPosition unchanged, when no client entity has that
 * identity.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using JetBrains.Annotations;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [UsedImplicitly]
    [TaskCategory("JAS/Beacons")]
    public class AiTakeBeaconPosition : AiEcsActionBase
    {
        public SharedBeacon inBeacon;
        public SharedVector3 outPosition;

        protected override TaskStatus OnEcsActionUpdate()
        {
            CcgEntityId beaconId = inBeacon.Value;
            ClientEntity beaconEntity = contexts.client.GetEntityWithEntityIdentity(beaconId);

            if (beaconEntity == null)
            {
                return TaskStatus.Failure;
            }
            
            outPosition.Value = beaconEntity.position.value;

            return TaskStatus.Success;
        }
    }
}
