/*
 * Keeps the local character's AimScreenRect matched to its aim target's bounds on screen. Execute
 * needs the local actor, its spawned character's client entity and a camera. If any of these is
 * missing it returns early and leaves any earlier rect as it was. With no target, or a target
 * without an aim bounding box, the rect component is removed. Otherwise the target's bounds are
 * projected through the camera and the rect is replaced.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Logging;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    public class AimScreenRectSystem : IExecuteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<AimScreenRectSystem>();
        private readonly Contexts _contexts;

        public AimScreenRectSystem(Contexts contexts) => _contexts = contexts;

        public void Execute()
        {
            if (!TryGetLocalCharacterAndCamera(out ClientEntity localCharacter, out ICamera camera))
            {
                return;
            }

            UpdateAimScreenRect(localCharacter, camera);
        }

        private bool TryGetLocalCharacterAndCamera(out ClientEntity character, out ICamera camera)
        {
            character = default;
            camera = default;

            // localPlayer is read without a presence check, so the unique LocalPlayer component
            // must exist.
            CcgActorId localActorId = _contexts.client.localPlayer.Id;
            ServerEntity localActor = _contexts.server.GetEntityWithActor(localActorId);
            if (localActor == null)
            {
                return false;
            }

            if (!localActor.hasSpawnedCharacter)
            {
                return false;
            }

            CcgEntityId localCharacterIdentity = localActor.spawnedCharacter.CharacterId;
            character = _contexts.client.GetEntityWithEntityIdentity(localCharacterIdentity);
            if (character == null)
            {
                return false;
            }

            if (!_contexts.client.hasCamera)
            {
                return false;
            }

            camera = _contexts.client.camera.Camera;
            return camera != null;
        }

        private void UpdateAimScreenRect(ClientEntity localCharacter, ICamera camera)
        {
            ClientContext clientContext = _contexts.client;
            // A target id that no longer resolves to an entity is treated the same as having no
            // target.
            ClientEntity target = localCharacter.hasAimTarget
                ? clientContext.GetEntityWithEntityIdentity(localCharacter.aimTarget.id)
                : null;
            if (target == null)
            {
                if (localCharacter.hasAimScreenRect)
                {
                    localCharacter.RemoveAimScreenRect();
                }

                return;
            }

            if (!target.hasAimBoundingBox)
            {
                if (localCharacter.hasAimScreenRect)
                {
                    localCharacter.RemoveAimScreenRect();
                }
                
                // This warning is logged on every Execute for as long as the target stays without
                // a bounding box.
                Log.Warn("Target entity " + LogUtils.DumpSignificantEntity(clientContext, target) +
                          " does not has AimBoundingBoxComponent.");
                return;
            }

            IAimBoundingBoxView aimBoundingBox = target.aimBoundingBox.boundingBox;
            Rect rect = CcgBoundsUtils.CalcOnScreenBounds(camera, aimBoundingBox.GetBounds());

            // Replace adds the component when it is missing, so no presence check is needed.
            localCharacter.ReplaceAimScreenRect(rect);
        }
    }
}
