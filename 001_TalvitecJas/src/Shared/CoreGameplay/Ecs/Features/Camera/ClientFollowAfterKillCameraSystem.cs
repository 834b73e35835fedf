/*
 * Each frame, decides whether the camera should start following some living character. That
 * happens only once the local player has no spawned character and no drop team slot is left
 * unblocked. While a chosen target still exists and is not dead, the system returns at once. When
 * the target dies or disappears, the id is cleared and the checks run again. The new target is the
 * first non-dead server character whose client entity has a CameraTarget, and the camera is
 * switched to it the same way AttachCameraSystem does it.
 */
using System.Linq;
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public class ClientFollowAfterKillCameraSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;

        /// <summary>
        /// Entity id of the server character being followed; null means no target is set.
        /// </summary>
        private CcgEntityId _followTargetId;

        public ClientFollowAfterKillCameraSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Execute()
        {
            if (_followTargetId != null)
            {
                ServerEntity followTargetEntity = _contexts.server.GetEntityWithEntityIdentity(_followTargetId);
                if (followTargetEntity != null && !followTargetEntity.hasDead)
                {
                    //target alive, we don't need to do anything
                    return;
                }

                //follow target is destroyed or is dead, run the local-player checks again before searching for a new target
                _followTargetId = null;
            }

            //find local character and start to follow it when it dies
            CcgActorId localPlayerActorId = _contexts.client.localPlayer.Id;

            ServerEntity localPlayerEntity = _contexts.server.GetEntityWithActor(localPlayerActorId);

            if (localPlayerEntity == null)
            {
                return;
            }

            // While the local player has a character of their own, nothing else is followed.
            if (localPlayerEntity.hasSpawnedCharacter)
            {
                return;
            }

            // With no DropTeamSlot entities at all, Any is false, so the search goes ahead.
            bool anyDropTeamSlotNotBlocked = _contexts.server.GetEntities(ServerMatcher.DropTeamSlot)
                .Any(a => !a.isDropTeamSlotBlocked);
            if (anyDropTeamSlotNotBlocked)
            {
                return;
            }

            // start to follow some character
            ResolveNewFollowTarget();
        }

        /// <summary>
        /// The group's iteration order decides which character is chosen; if none qualifies, the id
        /// stays null and the search repeats on the next frame.
        /// </summary>
        private void ResolveNewFollowTarget()
        {
            foreach (ServerEntity serverEntity in _contexts.server.GetGroup(ServerMatcher.Character))
            {
                if (serverEntity.hasDead)
                {
                    continue;
                }

                ClientEntity clientEntity = _contexts.client.GetEntityWithEntityIdentity(serverEntity.entityIdentity.value);

                if (clientEntity == null || !clientEntity.hasCameraTarget)
                {
                    continue;
                }

                ICamera camera = _contexts.client.camera.Camera;
                ICameraTargetView target = clientEntity.cameraTarget.view;
                camera.ToWatchTargetState(target.CameraPivot, Maybe.Some(clientEntity), target.WatchSettings);

                _followTargetId = serverEntity.entityIdentity.value;
                return;
            }

            _followTargetId = null;
        }
    }
}
