/*
 * Turns matching event entities into localized important messages on the game messages screen. A
 * subclass supplies the event matcher, a validity check and the text key plus prefab path for each
 * event. Execute walks the group, skips entities the subclass rejects, translates the key and adds
 * the text with its view. Nothing is added until the client context has a local player.
 */
using Entitas;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.Hud;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public abstract class BaseEntityEventTracker : IGameMessageEventTracker
    {
        protected readonly Contexts Contexts;
        private readonly ILocalizationManager _localization;
        private readonly IGroup<EventsEntity> _events;

        protected BaseEntityEventTracker(Contexts contexts, ILocalizationManager localization, IMatcher<EventsEntity> matcher)
        {
            Contexts = contexts;
            _localization = localization;
            _events = contexts.events.GetGroup(matcher);
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            if (!Contexts.client.hasLocalPlayer)
            {
                return;
            }

            // The group is live, so each call sees only the event entities currently matching the
            // subclass matcher. Every valid entity adds one message per Execute call.
            foreach (var e in _events)
            {
                if (IsValid(e))
                {
                    var msg = GetMessage(e);
                    string text = _localization.GetTranslate(msg.Text);
                    messagesScreen.GameMessages.ImportantMessages.Add(text, msg.View);
                }
            }
        }

        /// <summary>
        /// Pairs a localization key with the prefab path that renders the message; Text is
        /// translated before display and View is passed through unchanged.
        /// </summary>
        protected struct Message
        {
            public readonly string Text;
            public readonly string View;

            public Message(string text, string view)
            {
                Text = text;
                View = view;
            }
        }

        protected abstract Message GetMessage(EventsEntity eventsEntity);
        protected abstract bool IsValid(EventsEntity eventsEntity);
    }
}
