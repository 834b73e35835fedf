/*
 * Sets or clears the attach-camera flag on the client entity of the local player's spawned
 * character. It does nothing when no character is spawned or when that character has no client
 * entity yet.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Role
{
    public static class CameraAttachHelper
    {
        public static void ChangeAttachCamera(Contexts contexts, bool attach)
        {
            var server = contexts.server.GetEntityWithActor(contexts.client.localPlayer.Id);
            if (!server.hasSpawnedCharacter)
            {
                return;
            }

            var client = contexts.client.GetEntityWithEntityIdentity(server.spawnedCharacter.CharacterId);
            if (client == null)
            {
                return;
            }

            client.isAttachCamera = attach;
        }
    }
}
