/*
 * Controls the lobby player panel. It creates the player info widget through an inner controller
 * container on its view model. It forwards settings and feedback button clicks as OnClickSettings
 * and OnClickFeedback, so callers subscribe to the panel rather than to model components.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public class GuiControllerPlayerPanel : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnClickSettings { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickFeedback { get; } = new GameEvent<GameEventArgs>();
        
        public GuiControllerPlayerInfoWidget PlayerInfoWidget { get; private set; }

        protected override void CustomInit()
        {
            base.CustomInit();
            var innerControllersContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            // Unlike the widgets on the main screen, this one is created by Registry<T> from its
            // type rather than passed in as a ready instance.
            PlayerInfoWidget = innerControllersContainer.Registry<GuiControllerPlayerInfoWidget>("playerInfoWidget");

            var settingsButton = ViewModel.Clicked("settingsButton");
            SubscribeAggregator.Redispatch(settingsButton.OnEvent, OnClickSettings);

            var feedbackButton = ViewModel.Clicked("feedbackButton");
            SubscribeAggregator.Redispatch(feedbackButton.OnEvent, OnClickFeedback);
        }
    }
}
