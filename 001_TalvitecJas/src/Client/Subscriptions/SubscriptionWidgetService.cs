/*
 * Shows the lobby widget for the player's subscription and forwards its clicks through
 * SubscriptionClicked. Show closes the widget when the player has no subscription, creates it once
 * otherwise, and prefers the subscription tied to the active offer. Close and Dispose remove the
 * widget and every forwarding subscription.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.Offers.Models;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.UI;
using Zenject;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class SubscriptionWidgetService : IDisposable
    {
        public GameEvent<GameEventArgs> SubscriptionClicked { get; } = new GameEvent<GameEventArgs>();

        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly OffersController _offersController;
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        [Inject] private readonly IGuiManager _guiManager;

        private GuiControllerSubscriptionsWidget _widget;

        public void Show()
        {
            // When the player has no subscription, any open widget is closed instead of being
            // shown.
            var isSubscriptionExist = _playerManager.GetBetterSubscription().TryGet(out var description);
            if (!isSubscriptionExist)
            {
                Close();
                return;
            }

            // An existing widget is kept as it is and its subscription is not refreshed, even if
            // the data has changed.
            if (_widget != null)
            {
                return;
            }

            // An active offer whose SKU is in the subscriptions shop replaces the player's own
            // subscription as the one displayed.
            var isActiveOfferExist = _offersController.ActiveOffer.TryGet(out PlayerActiveOffer activeOffer);
            if (isActiveOfferExist &&
                _playerManager.Config().SubscriptionsShop.FindBySku(activeOffer.Description.sku).TryGet(out var entry))
            {
                description = entry.Subscription;
            }

            _widget = _guiManager.CreateScreen<GuiControllerSubscriptionsWidget>(GuiMap.SubscriptionWidget);
            _widget.SetSubscription(description);
            // Widget clicks are re-raised on SubscriptionClicked, so listeners need not know about
            // the widget instance.
            _subscribeAggregator.Redispatch(_widget.SubscriptionClicked, SubscriptionClicked);
        }

        public void Close()
        {
            _widget?.Close();
            _widget = null;
            // Close may be called with no widget open; it still drops every subscription held by
            // the aggregator.
            _subscribeAggregator.Unsubscribe();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
