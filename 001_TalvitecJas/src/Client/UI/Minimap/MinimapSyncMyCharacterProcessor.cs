/*
 * Shows the local player's own marker and moves it each frame to the spawned character's x/z
 * position. The marker is rotated to the camera's heading. The constructor switches the marker on,
 * so it is visible before the first update.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncMyCharacterProcessor : BaseMinimapEntityProcessor
    {
        private readonly CcgActorId _playerId;
        
        public MinimapSyncMyCharacterProcessor(Contexts contexts, GuiControllerMinimapScreen screen, CcgActorId playerId) : base(contexts, screen)
        {
            _playerId = playerId;
            Screen.ChangeActiveMyCharacter(true);
        }

        public override void Execute()
        {
            var localPlayer = Contexts.server.GetEntityWithActor(_playerId);
            
            if (!localPlayer.hasSpawnedCharacter)
                return;
            
            var character = Contexts.server.GetEntityWithEntityIdentity(localPlayer.spawnedCharacter.CharacterId);
            
            if (character.hasPosition)
            {
                var point = character.position.value;
                var position = new Vector2(point.x, point.z);
                
                var camPoint = Contexts.client.camera.Camera.Camera.transform.forward;
                var camPosition = new Vector2(camPoint.x, camPoint.z);
                
                // Heading is the counter-clockwise angle from +z to the camera's forward on the
                // ground plane. A camera facing +x gives (1,0) and -90 degrees.
                var angle = Vector2.SignedAngle(Vector2.up, camPosition);
            
                Screen.UpdateMyCharacter(position, angle);
            }
        }
    }
}
