/*
 * Behavior-tree action that rebuilds the shared beacon list on each update from every server
 * entity with a beacon state. For each beacon that has a client counterpart, it records the
 * beacon's identity, client position, distance from the AI, ownership relative to the AI's team
 * and contest state. It then succeeds.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiActions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using JetBrains.Annotations;
using BehaviorDesigner.Runtime.Tasks;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [UsedImplicitly]
    [TaskCategory("JAS/Beacons")]
    public class AiResolveBeacons : AiEcsActionBase
    {
        private IGroup<ServerEntity> _beaconsGroup;
        public SharedListBeacons outBeacons;

        protected override void OnInit()
        {
            base.OnInit();
            // The group is fetched once in the init hook, after contexts has been set.
            _beaconsGroup = contexts.server.GetGroup(ServerMatcher.BeaconState);
        }

        protected override TaskStatus OnEcsActionUpdate()
        {
            if (outBeacons.Value == null)
            {
                outBeacons.Value = new(10);
            }
            // Cleared each update so the list holds only this pass's beacons.
            outBeacons.Value.Clear();

            TeamUtils.GetTeam(entity, contexts).TryGet(out var ownerTeam);
            var ownerPos = entity.position.value;

            foreach (var beaconEntity in _beaconsGroup)
            {
                var replicationId = beaconEntity.replicationId.Value;
                var clientEntity = contexts.client.GetEntityWithReplicationId(replicationId);
                // Beacons with no client entity yet are skipped and do not appear in the list.
                if (clientEntity == null) continue;
                
                var beaconState = clientEntity.beaconClientState;
                var beaconPos = clientEntity.position.value;
                ref var aiBeaconData = ref outBeacons.Value.Add();
                aiBeaconData.beaconId = beaconEntity.entityIdentity.value;
                aiBeaconData.position = beaconPos;
                aiBeaconData.distance = (ownerPos - beaconPos).magnitude;
                // Flags start false so an uncaptured beacon reads as neither ally nor enemy.
                aiBeaconData.isAlly = false;
                aiBeaconData.isEnemy = false;
                aiBeaconData.isUnderContest = false;
                
                if (beaconEntity.beaconState.owner.TryGet(out var captureTeam))
                {
                    // E.g. a beacon captured by the AI's own team is ally; one held by any other
                    // team is enemy.
                    aiBeaconData.isAlly = captureTeam == ownerTeam;
                    aiBeaconData.isEnemy = !aiBeaconData.isAlly;
                }
                
                aiBeaconData.isUnderContest = beaconState.isUnderContest;
            }

            return TaskStatus.Success;
        }
    }
}
