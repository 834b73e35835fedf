/*
 * Fills a player info widget held in a sub-component container. It shows the nickname, its first
 * letter, an icon colour derived from the nick, a tag built from the player id and a subscription
 * text. It raises OnClick when the widget's button is pressed.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class GuiControllerPlayerInfoWidget : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        [Inject]
        private readonly IPlayerIconProvider _iconProvider;

        private ModelComponentText _nicknameComponent;
        private ModelComponentText _nicknameLetterComponent;
        private ModelComponentText _tagComponent;
        private ModelComponentColor _iconColorComponent;
        private ModelComponentText _subscription;

        public GameEvent<GameEventArgs> OnClick { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();
            var componentContainer = Model.ComponentContainer.Value;
            _nicknameComponent = componentContainer.Text("nickname");
            _nicknameLetterComponent = componentContainer.Text("nicknameLetter");
            _tagComponent = componentContainer.Text("tag");
            _subscription = componentContainer.Text("subscription");
            _iconColorComponent = componentContainer.Color("icon");
            var buttonComponent = componentContainer.Clicked("button");
            SubscribeAggregator.Redispatch(buttonComponent.OnEvent, OnClick);
        }

        /// <summary>
        /// The nick must be non-empty, because Substring(0, 1) throws ArgumentOutOfRangeException
        /// on an empty string. The icon colour comes from the nick through the icon provider, not
        /// from the player id.
        /// </summary>
        public void SetPlayerNick(string nick)
        {
            _nicknameComponent.Text.Value = nick;
            _nicknameLetterComponent.Text.Value = nick.Substring(0, 1);
            _iconColorComponent.Value.Value = _iconProvider.GetByNick(nick);
        }

        public void SetTag(PlayerId id)
        {
            // The tag shown is '#' followed by whatever TakeSymbols(8) returns for the id's string
            // value.
            var takenId = id.Value.TakeSymbols(8);
            _tagComponent.Text.Value = '#' + takenId;
        }

        public void SetSubscription(string subscriptionId)
        {
            _subscription.Text.Value = subscriptionId;
        }
    }
}
