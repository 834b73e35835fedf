/*
 * Confirmation popup for destroying an item; it only turns clicks into two public events. Both the
 * close click and the cancel button raise OnBackClick, so the caller handles dismissal in one
 * place. The destroy button raises OnDestroyClick.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerDestroyItemConfirmationPopUp : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnDestroyClick { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();
            GuiControllersComponentContainer innerControllers = CreateDefaultInnerController(ViewModel);
            ModelComponentClicked closeClicked = ViewModel.Clicked("closeButton");
            SubscribeAggregator.Redispatch(closeClicked, OnBackClick);
            GuiComponentButton cancelButton = innerControllers.Registry<GuiComponentButton>("cancelButton");
            SubscribeAggregator.Redispatch(cancelButton.OnClick, OnBackClick);
            GuiComponentButton destroyButton = innerControllers.Registry<GuiComponentButton>("destroyButton");
            SubscribeAggregator.Redispatch(destroyButton.OnClick, OnDestroyClick);
        }
    }
}
