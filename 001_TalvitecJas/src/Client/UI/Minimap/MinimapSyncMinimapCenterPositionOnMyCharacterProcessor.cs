/*
 * Centres the minimap on the local player's spawned character each frame, using its x/z position.
 * If no character is spawned or it has no position, the previous centre stays.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapSyncMinimapCenterPositionOnMyCharacterProcessor : BaseMinimapEntityProcessor
    {
        /// <summary>
        /// Actor id passed in at construction, used to find the player entity in the server
        /// context.
        /// </summary>
        private readonly CcgActorId _playerId;

        public MinimapSyncMinimapCenterPositionOnMyCharacterProcessor(Contexts contexts, GuiControllerMinimapScreen screen, CcgActorId playerId) : base(contexts, screen)
        {
            _playerId = playerId;
        }

        public override void Execute()
        {
            var localPlayer = Contexts.server.GetEntityWithActor(_playerId);
            
            if (!localPlayer.hasSpawnedCharacter)
                return;
            
            // The character is looked up in the server context by the id stored on the player's
            // spawned-character component.
            var character = Contexts.server.GetEntityWithEntityIdentity(localPlayer.spawnedCharacter.CharacterId);
            
            if (character.hasPosition)
            {
                var point = character.position.value;
                var position = new Vector2(point.x, point.z);
                Screen.SetMinimapCenter(position);
            }
        }
    }
}
