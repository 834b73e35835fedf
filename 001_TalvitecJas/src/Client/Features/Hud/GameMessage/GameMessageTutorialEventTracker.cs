/*
 * Translates the localization key of each tutorial message entity and posts it as an important,
 * unformatted HUD message.
 */
using Entitas;
using Talvitec.Jas.Client.Core.Localizations;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public sealed class GameMessageTutorialEventTracker : IGameMessageEventTracker
    {
        private readonly ILocalizationManager _localization;
        private readonly IGroup<EventsEntity> _tutorialEvents;

        public GameMessageTutorialEventTracker(Contexts contexts, ILocalizationManager localization)
        {
            _localization = localization;
            _tutorialEvents = contexts.events.GetGroup(EventsMatcher.TutorialMessage);
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            // Every entity in the group is posted on each call, and the tracker keeps no record of
            // what it has already shown.
            foreach (var entity in _tutorialEvents)
            {
                var component = entity.tutorialMessage;
                var message = _localization.GetTranslate(component.messageLocalizationKey);
                messagesScreen.GameMessages.ImportantMessages.Add(message, ImportantMessageNoFormatting.PathToPrefab);
            }
        }
    }
}
