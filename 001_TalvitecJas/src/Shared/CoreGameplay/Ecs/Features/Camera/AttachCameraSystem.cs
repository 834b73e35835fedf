/*
 * Reacts to client entities that carry both the AttachCamera flag and a CameraTarget. For each one
 * it clears the flag and switches the unique client camera to watch the target's pivot with the
 * target's watch settings. When the entity is a character, it also gives it a Sight component
 * built on the camera transform. IsUnderAiControl decides the Sight's AI flag from the owner's
 * client scenario entity, and falls back to the server-side bot flag when there is none. The
 * client context must hold the unique camera component before this runs.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public class AttachCameraSystem : ReactiveSystem<ClientEntity>
    {
        private readonly Contexts _contexts;

        public AttachCameraSystem(Contexts contexts) : base(contexts.client)
        {
            _contexts = contexts;
        }

        protected override ICollector<ClientEntity> GetTrigger(IContext<ClientEntity> context)
        {
            return context.CreateCollector(ClientMatcher.AllOf(ClientMatcher.AttachCamera, ClientMatcher.CameraTarget));
        }

        protected override bool Filter(ClientEntity entity)
        {
            // Entitas collects entities when they match, but they can lose a component before
            // Execute, so both are checked again here.
            return entity.isAttachCamera && entity.hasCameraTarget;
        }

        protected override void Execute(List<ClientEntity> entities)
        {
            foreach (ClientEntity entity in entities)
            {
                // Clearing the flag makes each attach a one-shot request; setting the flag again
                // on the entity triggers the collector once more.
                entity.isAttachCamera = false;

                ICamera camera = _contexts.client.camera.Camera;

                ICameraTargetView target = entity.cameraTarget.view;

                camera.ToWatchTargetState(target.CameraPivot, Maybe.Some(entity), target.WatchSettings);

                TryAttachSight(entity, camera);
            }
        }

        private void TryAttachSight(ClientEntity entity, ICamera camera)
        {
            if (!entity.hasCharacter)
            {
                return;
            }

            bool isUnderAiControl = IsUnderAiControl(entity);

            // Replace rather than Add, so an entity that already has a Sight is simply overwritten
            // with the current camera transform.
            entity.ReplaceSight(camera.Camera.transform, isUnderAiControl, true);
        }

        private bool IsUnderAiControl(ClientEntity entity)
        {
            CcgActorId ownerId = entity.ownerId.Value;

            ServerEntity ownerServerEntity = _contexts.server.GetEntityWithActor(ownerId);

            ClientEntity ownerClientScenarioEntity = _contexts.client.GetEntityWithScenario(ownerId);
            // With no client scenario for the owner, the server bot flag decides; otherwise AI
            // control lasts only while that scenario is unfinished.
            if (ownerClientScenarioEntity == null)
            {
                return ownerServerEntity.hasBot;
            }

            return !ownerClientScenarioEntity.scenario.isFinished;
        }
    }
}
