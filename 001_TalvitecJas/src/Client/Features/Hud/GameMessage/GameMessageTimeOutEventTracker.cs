/*
 * Shows one important message once the match time left drops below a configured timeout. One
 * instance exists per configured timeout, and each fires at most once.
 */
using Talvitec.Jas.Client.Core.Localizations;
using static Talvitec.Jas.Client.UI.GuiMap.GameMessages;
using Talvitec.Jas.Client.UI.Hud;

namespace Talvitec.Jas.Client.Features.Hud.GameMessage
{
    public class GameMessageTimeOutEventTracker : IGameMessageEventTracker
    {
        private const string Message = "match_hud_timeout_message";
        private readonly Contexts _contexts;
        private readonly ILocalizationManager _localization;
        private readonly int _timeout;
        private bool _eventHappens;

        public GameMessageTimeOutEventTracker(int timeout, Contexts contexts, ILocalizationManager localization)
        {
            _contexts = contexts;
            _timeout = timeout;
            _localization = localization;
        }

        public void Execute(GuiControllerGameMessagesScreen messagesScreen)
        {
            // Latched after the message is posted, so later calls do nothing.
            if (_eventHappens)
            {
                return;
            }
            
            if (_contexts.server.hasGame == false)
            {
                return;
            }

            var gameEntity = _contexts.server.gameEntity;
            
            if (gameEntity.hasGameTime == false)
            {
                return;
            }

            var gameTimeToEnd = gameEntity.gameTime.TimeToEnd;

            // The comparison is strict: with a timeout of 60, the message fires when TimeToEnd
            // reaches 59.9 but not at exactly 60. The timeout itself is passed as the argument to
            // the translated text.
            if (_timeout > gameTimeToEnd)
            {
                _eventHappens = true;
                messagesScreen.GameMessages.ImportantMessages.Add(_localization.GetTranslate(Message, _timeout.ToString()), 
                    MessageType1.PathToPrefab);
            }
        }
    }
}
