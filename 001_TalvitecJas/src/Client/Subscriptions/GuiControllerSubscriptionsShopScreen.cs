/*
 * Drives the subscriptions shop screen. CustomInit sends the back and close controls to
 * OnBackClick and turns analytics off. EnableOfferAnalytics gives the window a name tied to one
 * offer and turns analytics back on. AddCards creates one card controller per shop entry and fills
 * it from the active offer or from the plain entry. Each card's buy clicks are tracked and
 * forwarded as OnBuyClick, and a flip request from any card flips every card added so far.
 * CustomInit must run before AddCards, because it creates _innerController and _hasOffer.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.Extensions;
using Zenject;
using Talvitec.Jas.Client.Offers.Models;
using Talvitec.Jas.Meta.Model.Subscriptions;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerSubscriptionsShopScreen : GuiControllerWithAnalytics
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } =
            new GameEvent<GameEventArgs>();

        public GameEvent<GameEventSimpleArg<string>> OnBuyClick { get; } =
            new GameEvent<GameEventSimpleArg<string>>();

        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager = null;

        [Inject]
        private readonly OffersController _offersController = null;

        /// <summary>
        /// Holds every card created by any AddCards call, so OnTurnBackCardsClick can flip them all
        /// together; items are only ever appended.
        /// </summary>
        private readonly List<GuiControllerSubscriptionCard> _controllers =
            new List<GuiControllerSubscriptionCard>();

        private GuiControllersComponentContainer _innerController;
        private ModelComponentBool _hasOffer;

        protected override void CustomInit()
        {
            base.CustomInit();

            _innerController = CreateDefaultInnerController(ViewModel);

            var backButton = Button(_innerController, "backButton");
            SubscribeAggregator.Redispatch(backButton.OnClick, OnBackClick);

            var closeButton = Clicked("closeButton");
            SubscribeAggregator.Redispatch(closeButton, OnBackClick);

            // Analytics start disabled, and only EnableOfferAnalytics turns them on, after naming
            // the window from the offer Id.
            SetAnalyticsAvailable(false);

            _hasOffer = ViewModel.Bool("hasOffer");
        }

        public void EnableOfferAnalytics(PlayerActiveOffer offer)
        {
            SetWindowName("offer_window_" + offer.Id);
            SetAnalyticsAvailable(true);
        }

        public void AddCards(IEnumerable<SubscriptionsShop.Entry> entries)
        {
            // Reset at the start of each call, and set true only when an entry in this call
            // becomes the offer card. For example, three entries with one tier-matching entry
            // whose SKU is found ends true.
            _hasOffer.Value.Value = false;

            foreach (var entry in entries)
            {
                // Each card is registered in the inner container under its subscription Id.
                var controller = _innerController.Registry<GuiControllerSubscriptionCard>(entry.Subscription.Id);

                var hasOfferCard = false;
                if (_offersController.ActiveOffer.TryGet(out var offer))
                {
                    var subscriptionTier = _offersController
                        .ActiveOffer
                        .Map(@this => @this.GetSubscription(_playerManager).Tier);

                    // Only an entry whose tier equals the active offer's subscription tier can
                    // show the offer. If the offer's SKU is not found in the shop config,
                    // hasOfferCard stays false and the card falls back to Init below.
                    if (subscriptionTier.Is(entry.Subscription.Tier))
                    {
                        var cardEntry = _playerManager.Config().SubscriptionsShop.FindBySku(offer.Description.sku);
                        if (cardEntry.TryGet(out var sub))
                        {
                            controller.InitOffer(sub, offer);
                            _hasOffer.Value.Value = true;
                            hasOfferCard = true;
                        }
                    }
                }

                if (!hasOfferCard)
                {
                    controller.Init(entry);
                }

                // Tracking is attached to the card's buy event with a label made of "buy_" plus
                // the subscription Id, alongside the redispatch to OnBuyClick.
                this.TrackClick(controller.OnBuyClick, "buy_" + entry.Subscription.Id);
                SubscribeAggregator.Redispatch(controller.OnBuyClick, OnBuyClick);
                SubscribeAggregator.ListenEvent(controller.OnTurnBackCardClicked, OnTurnBackCardsClick);

                _controllers.Add(controller);
                controller.SetIsActive(true);
            }
        }

        private void OnTurnBackCardsClick(object sender, GameEventArgs args)
        {
            // Flips every card in _controllers, including cards added by earlier AddCards calls,
            // so that all of them show the same side.
            _controllers.ForEach(controller => controller.TurnSide());
        }
    }
}
