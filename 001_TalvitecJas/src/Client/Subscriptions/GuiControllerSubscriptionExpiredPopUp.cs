/*
 * Backs the pop-up shown when a subscription has expired. CustomInit routes the window's close
 * control and three inner buttons to public events, then looks up three view-model fields by key.
 * The close control and the cancel button both raise OnBackClick, so listeners cannot tell them
 * apart. CustomInit must run before SetSubscription or SetHasRebuildHangarButton, because those
 * setters write into the fields it fills.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Subscriptions;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerSubscriptionExpiredPopUp : GuiControllerWithAnalytics
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } =
            new GameEvent<GameEventArgs>();

        public GameEvent<GameEventArgs> OnRebuildHangarClick { get; } =
            new GameEvent<GameEventArgs>();

        public GameEvent<GameEventArgs> OnBuySubscriptionClick { get; } =
            new GameEvent<GameEventArgs>();

        private ModelComponentText _subscription;
        private ModelComponentText _subscriptionName;
        private ModelComponentBool _hasRebuildHangarButton;

        protected override void CustomInit()
        {
            base.CustomInit();

            var innerController = CreateDefaultInnerController
            (
                ViewModel
            );

            var closeButton = Clicked("closeButton");
            SubscribeAggregator.Redispatch(closeButton, OnBackClick);

            var cancelButton = Button(innerController, "cancelButton");
            SubscribeAggregator.Redispatch(
                cancelButton.OnClick, OnBackClick);

            var rebuildHangarButton = Button(innerController, "rebuildHangarButton");
            SubscribeAggregator.Redispatch(
                rebuildHangarButton.OnClick, OnRebuildHangarClick);

            var buySubscriptionButton = Button(innerController, "buySubscriptionButton");
            SubscribeAggregator.Redispatch(
                buySubscriptionButton.OnClick, OnBuySubscriptionClick);

            // Each field is fetched from the view model by its string key, so the keys here have
            // to match the ones the view binds to.
            _subscription = ViewModel.Text("subscription");
            _subscriptionName = ViewModel.Text("subscriptionName");
            _hasRebuildHangarButton = ViewModel.Bool("hasRebuildHangarButton");

            SetWindowName("subscription_expired_pop_up");
        }

        public void SetSubscription(SubscriptionDescription subscription)
        {
            // Both the raw Id and a localized display name are written, so the view gets the key
            // and readable text for the same subscription.
            _subscription.Text.Value = subscription.Id;
            _subscriptionName.Text.Value = localization.GetSubscriptionName(subscription);
        }

        /// <summary>
        /// Only the flag changes here, and the rebuild button keeps its OnRebuildHangarClick
        /// subscription from CustomInit whatever the flag holds.
        /// </summary>
        public void SetHasRebuildHangarButton(bool hasRebuildHangarButton)
        {
            _hasRebuildHangarButton.Value.Value = hasRebuildHangarButton;
        }
    }
}
