/*
 * Shows a leave-danger-zone announcement when the local player's character enters any client
 * warning zone, and clears it on leaving. _isMessageShown keeps last frame's result, so a message
 * is added only on a change, not every frame.
 */
using Entitas;
using Talvitec.Jas.Client.Features.Hud.GameMessage;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class BossWarningZoneEventTracker : IGameMessageEventTracker
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _zones;
        private bool _isMessageShown;

        public BossWarningZoneEventTracker(Contexts contexts)
        {
            _contexts = contexts;
            _zones = contexts.client.GetGroup(ClientMatcher.WarningZone);
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            var isPlayerInsideDangerZone = IsPlayerInsideZone();
            if (_isMessageShown && !isPlayerInsideDangerZone)
            {
                HideMessage(messagesScreen);
            }
            else if (!_isMessageShown & isPlayerInsideDangerZone)
            {
                ShowMessage(messagesScreen);
            }
            _isMessageShown = isPlayerInsideDangerZone;
        }

        private void HideMessage(GuiControllerGameMessagesScreen messagesScreen)
        {
            // Hiding posts a null message with the same prefab path to the super-important message
            // channel.
            messagesScreen.GameMessages.SuperImportantMessages.Add(null,
                GuiMap.GameMessages.SuperImportantMessageType1.PathToPrefab);
        }

        private void ShowMessage(GuiControllerGameMessagesScreen messagesScreen)
        {
            messagesScreen.GameMessages.SuperImportantMessages.Add("announcer_widget_leave_danger_zone",
                GuiMap.GameMessages.SuperImportantMessageType1.PathToPrefab);
        }

        /// <summary>
        /// Follows the local player id to its server actor entity, then to the spawned character's
        /// client entity, and tests that entity's position. Any missing link counts as outside.
        /// </summary>
        private bool IsPlayerInsideZone()
        {
            if (!_contexts.client.hasLocalPlayer)
                return false;

            var serverEntity = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);
            if (serverEntity == null || !serverEntity.hasSpawnedCharacter)
                return false;

            var clientEntity = _contexts.client.GetEntityWithEntityIdentity(serverEntity.spawnedCharacter.CharacterId);
            if (clientEntity == null)
                return false;

            var position = clientEntity.position.value;

            // Being inside any single zone is enough.
            foreach (var zone in _zones)
            {
                if (zone.warningZone.zone.IsInside(position))
                    return true;
            }

            return false;
        }
    }
}
