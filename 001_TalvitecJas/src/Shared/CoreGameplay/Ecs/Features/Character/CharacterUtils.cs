/*
 * Static helpers for finding the local player's character and for a forward collision probe. The
 * identity helpers compare owner actor ids with the client context's local player id. They resolve
 * the local character by going from the server actor entity to its SpawnedCharacter and then to
 * the client entity, returning null when any link is missing. RequestScanCharacters schedules a
 * sphere cast just ahead of a moving character. TryStopCharacterOnOther consumes that handle,
 * zeroes the horizontal velocity if something other than the given object was hit, and then
 * releases the handle.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character
{
    public static class CharacterUtils
    {
        private const float ScanOffsetDist = 2f;
        private const float ScanRadiusMod = 0.9f;

        public static bool IsLocalCharacter(Contexts contexts, ClientEntity character) =>
            IsLocalCharacter(contexts.client, character);

        /// <summary>
        /// The character must have an OwnerId component; its Value is read without a check.
        /// </summary>
        public static bool IsLocalCharacter(ClientContext context, ClientEntity character)
        {
            var localPlayerActorId = context.localPlayer.Id;
            var characterOwnerId = character.ownerId.Value;
            return characterOwnerId == localPlayerActorId;
        }

        public static bool IsLocalCharacter(this Contexts contexts, CcgActorId actorId) =>
            contexts.client.localPlayer.Id == actorId;

        public static CcgEntityId GetLocalPlayerCharacterEntityIdentity(this Contexts contexts)
        {
            CcgActorId localPlayerActorId = contexts.client.localPlayer.Id;
            ServerEntity serverEntityLocalPlayer = contexts.server.GetEntityWithActor(localPlayerActorId);
            if (serverEntityLocalPlayer == null)
            {
                return null;
            }

            // ServerOnCharacterBecomeDeadSystem removes SpawnedCharacter on death, so a dead local
            // player also yields null here.
            if (!serverEntityLocalPlayer.hasSpawnedCharacter)
            {
                return null;
            }

            return serverEntityLocalPlayer.spawnedCharacter.CharacterId;
        }

        public static ClientEntity GetLocalPlayerClientEntity(this Contexts contexts)
        {
            CcgEntityId characterIdLocalPlayer = GetLocalPlayerCharacterEntityIdentity(contexts);
            if (characterIdLocalPlayer == null)
            {
                return null;
            }

            return contexts.client.GetEntityWithEntityIdentity(characterIdLocalPlayer);
        }

        public static bool RequestScanCharacters(this ClientEntity clientEntity, HitScansService hitScansService,
            out HitScanHandle hitScanHandle)
        {
            hitScanHandle = default;

            // Without all three components there is nothing to scan, and hitScanHandle stays
            // default.
            if (!clientEntity.hasCharacter || !clientEntity.hasView || !clientEntity.hasVelocity)
            {
                return false;
            }

            Vector3 lateralMoveDirection = clientEntity.velocity.value.ToLateralNormalized();
            if (lateralMoveDirection == Vector3.zero)
            {
                // if this is idle, no need to update
                return false;
            }

            Transform characterTransform = clientEntity.view.Controller.Transform;
            // The view's transform must carry a CharacterController; it is looked up on every
            // call.
            CharacterController characterController = characterTransform.GetComponent<CharacterController>();

            float radius = characterController.radius;
            // Height is never shorter than the radius.
            float height = Mathf.Max(characterController.height, radius);

            // Example: radius 0.5 places the cast origin 1.0 ahead of the character, with a sphere
            // radius of 0.45 swept along the character's up axis for the height distance.
            Vector3 cast = characterTransform.position + lateralMoveDirection * radius * ScanOffsetDist;
            Vector3 castDirection = characterTransform.up;

            hitScanHandle = hitScansService.ScheduleSpherecast(cast, radius * ScanRadiusMod, castDirection, height,
                256);

            return true;
        }

        public static void TryStopCharacterOnOther(this ClientEntity entity, HitScanHandle handle, GameObject gameObject)
        {
            if (!handle.Complete() || !handle.IsCompleted)
            {
                return;
            }

            RaycastHit hit = default;
            handle.GetHit(ref hit);

            // A miss (null collider) or a hit on the excluded object leaves velocity unchanged; a
            // hit keeps only the vertical part of the velocity.
            if (hit.collider != null && hit.collider.gameObject != gameObject)
            {
                VelocityComponent velocity = entity.velocity;
                entity.ReplaceVelocity(new Vector3(0, velocity.value.y, 0));
            }

            handle.Release();
        }
    }
}
