/*
 * Posts a killing message naming the victim for each kill event whose killer is the local player.
 */
using Entitas;
using Talvitec.Jas.Client.Core.Localizations;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class GameMessageSelfKillingEventTracker : IGameMessageEventTracker
    {
        private readonly Contexts _contexts;
        private readonly IGroup<EventsEntity> _killCharacterEvents;
        private readonly ILocalizationManager _localization;

        public GameMessageSelfKillingEventTracker(Contexts contexts, ILocalizationManager localization)
        {
            _contexts = contexts;
            _killCharacterEvents = _contexts.events.GetGroup(EventsMatcher.KillEvent);
            _localization = localization;
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            var localPlayerId = _contexts.client.localPlayer.Id;
            // Every event in the group is handled on each call; events with other killers are
            // skipped.
            foreach (var eventEntity in _killCharacterEvents)
            {
                var killEvent = eventEntity.killEvent;
                if (killEvent.killerActor != localPlayerId)
                {
                    continue;
                }
                
                // The victim is found by its entity identity rather than by actor, and its display
                // name comes from GuiNameUtils using the localization manager.
                var rewardedPlayerEntity = _contexts.server.GetEntityWithEntityIdentity(killEvent.victimEntity);
                var rewardedPlayerName = GuiNameUtils.GetLocalizedName(_contexts, rewardedPlayerEntity, _localization);
                messagesScreen.GameMessages.KillingMessages.Add(rewardedPlayerName, KillingMessage.PathToPrefab);
            } 
        }
    }
}
