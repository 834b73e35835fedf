/*
 * Behavior tree task that records the local player's team on start. It then succeeds when a server
 * beacon whose name matches the configured definition is owned by that team, and fails otherwise
 * instead of waiting.
 */
using System;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using Talvitec.Jas.Client.CoreGameplay.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialWaitForPointCaptureAction : TutorialEcsActionBase
    {
        [UnityEngine.SerializeField] 
        private BeaconUnityDefinition _beacon;

        private Team _localPlayerTeam;
        
        public override void OnStart()
        {
            base.OnStart();
            var actorId = contexts.client.localPlayer.Id;
            var actor = contexts.server.GetEntityWithActor(actorId);
            // The team is read once here, so a later team change is not seen by OnUpdate.
            _localPlayerTeam = actor.team.value;
        }

        public override TaskStatus OnUpdate()
        {
            // The beacon's ECS Name component is compared with the definition's name. Beacons with
            // no owner fail TryGet and do not count.
            var isDominated = contexts.server
                .GetGroup(ServerMatcher.AllOf(ServerMatcher.BeaconState, ServerMatcher.Name))
                .GetEntities()
                .Where(beacon => beacon.name.name == _beacon.name)
                .Any(beacon => beacon.beaconState.owner.TryGet(out var team) && team == _localPlayerTeam);

            if (isDominated)
            {
                return TaskStatus.Success;
            }
			
            return TaskStatus.Failure;
        }
    }
}
