/*
 * Runs a pop-up with a cancel button and a connect button. Cancel clicks are re-dispatched
 * straight out through OnPopUpClose. Connect subscribes to the social network manager's
 * authentication event and then starts authentication. Any authentication result also closes the
 * pop-up, and uninit drops that subscription.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.SocialNetwork;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.MainMenu
{
    public class GuiControllerConnectGooglePlayPopUp : GuiControllerShooterBase<ModelsComponentContainer>, INeedInjection
    {
        [Zenject.Inject] private readonly ISocialNetworkManager _iSocialNetworkManager;

        public GameEvent<GameEventArgs> OnPopUpClose { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();

            var inner = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            var cancelButton = inner.RegistryComponent("cancelButton", new GuiComponentButton());
            // The cancel click is forwarded as-is, so listeners of OnPopUpClose cannot tell a
            // cancel from a finished authentication.
            SubscribeAggregator.Redispatch(cancelButton.OnClick, OnPopUpClose);
            var connectButton = inner.RegistryComponent("connectButton", new GuiComponentButton());
            SubscribeAggregator.ListenEvent(connectButton.OnClick, OnConnect);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Uninit removes the handler added by OnConnect, so a pop-up closed mid-authentication
            // is not called back afterwards.
            _iSocialNetworkManager.OnAuthenticated.RemoveSubscription(OnAuthenticate);
        }

        private void OnConnect(object sender, GameEventArgs args)
        {
            // The subscription is made before Authenticate is called, so a result raised during
            // the call is still caught.
            _iSocialNetworkManager.OnAuthenticated.AddSubscription(OnAuthenticate);
            _iSocialNetworkManager.Authenticate(false);
        }

        private void OnAuthenticate(object sender, GameEventSimpleArg<bool> args)
        {
            // The boolean in the event argument is ignored, so the pop-up closes on success and
            // failure alike.
            OnPopUpClose.Dispatch(this, null);
        }
    }
}
