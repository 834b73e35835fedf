/*
 * Drives one subscription shop card. It fills the price, duration, remaining time and bonus texts
 * from a shop entry, and decides whether buying is allowed given the player's active subscription.
 * Init handles a plain entry, and InitOffer layers an active offer on top of it. The buy click
 * dispatches whatever SKU the last Init call left in _sku. Prices come from store products looked
 * up by SKU through the injected controller.
 */
using System;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Offers.Models;
using static Talvitec.Jas.Meta.Model.Subscriptions.SubscriptionsShop;
using UnityEngine.Purchasing;
using Zenject;
using Talvitec.Jas.Client.Core.Localizations;


namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerSubscriptionCard : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        [Inject] private readonly IPlayerManagerHighLevel _playerManager;
        [Inject] private readonly ISingularController _singularController;
        
        public readonly GameEvent<GameEventArgs> OnTurnBackCardClicked = new GameEvent<GameEventArgs>();
        public readonly GameEvent<GameEventSimpleArg<string>> OnBuyClick = new GameEvent<GameEventSimpleArg<string>>();
        
        private Entry _entry;
        /// <summary>
        /// The SKU sent with OnBuyClick. Init sets it to the entry's SKU, and InitOffer replaces it
        /// with the offer's.
        /// </summary>
        private string _sku;
        private ModelComponentBool _isBackSide;
        private ModelComponentBool _isOffer;
        private ModelComponentBool _canBuy;
        private ModelComponentText _oldPrice;
        private ModelComponentText _currentPrice;
        private ModelComponentTimer _offerDuration;
        private ModelComponentText _duration;
        private ModelComponentTimer _remainingTime;
        private ModelComponentBool _isActive;
        private ModelComponentText _subscriptionValue;
        private ModelComponentText _additionalGold;
        private ModelComponentText _currencyBonusText;
        private ModelComponentBool _hasBetterSubscription;
        private ModelComponentBool _hasSubscription;
        
        protected override void CustomInit()
        {
            base.CustomInit();

            ModelsComponentContainer container = Model.ComponentContainer.Value;
            _isActive = container.Bool("isActive");
            _isBackSide = container.Bool("isBackSide");
            _isOffer = container.Bool("isOffer");
            _canBuy = container.Bool("canBuy");
            _hasBetterSubscription = container.Bool("hasBetterSubscription");
            _hasSubscription = container.Bool("hasSubscription");
            _oldPrice = container.Text("oldPrice");
            _currentPrice = container.Text("currentPrice");
            _offerDuration = container.Timer("offerDuration");
            _duration = container.Text("duration");
            _remainingTime = container.Timer("remainingTime");
            _subscriptionValue = container.Text("subscriptionValue");
            _additionalGold = container.Text("additionalGold");
            _currencyBonusText = container.Text("currencyBonusText");

            GuiComponentButton buyButton = RegistryInnerController(
                new GuiComponentButton("buyButton", container)
            );
            // The lambda reads _sku at click time, so a later Init or InitOffer changes which SKU
            // is sent.
            SubscribeAggregator.ListenEvent(buyButton.OnClick, () => OnBuyClick.Dispatch(this, _sku));
            ModelComponentClicked turnBackCardButton = container.Clicked("turnBackCardButton");
            SubscribeAggregator.Redispatch(turnBackCardButton, OnTurnBackCardClicked);
        }

        public void SetIsActive(bool isActive)
        {
            _isActive.Value.Value = isActive;
        }

        public void Init(Entry entry)
        {
            _entry = entry;
            _sku = _entry.Sku;
            // This reset means a card reused for a plain entry after an offer drops the offer
            // state. InitOffer sets the flag back after calling Init.
            _isOffer.Value.Value = false;
            bool hasSubscription = _playerManager.GetActiveSubscription().TryGet(out var activeSubscription);
            var subscription = entry.Subscription;
            var subscriptionTier = subscription.Tier;
            // A same-tier subscription counts as maxed when its remaining time already reaches the
            // shop's MaxDuration; with no MaxDuration configured, it never counts as maxed. For
            // example, with a 90-day maximum, 100 days left blocks buying and 30 days left allows
            // it.
            bool isMaxTier = hasSubscription && activeSubscription.Tier == subscriptionTier &&
                             _playerManager.Config().SubscriptionsShop.MaxDuration.Map(maxDuration =>
                                 (activeSubscription.EndAt - _playerManager.Now) >= maxDuration).GetOrElse(false);
            // Tiers compare by order, so an active tier above this card's tier blocks buying the
            // lower one.
            bool hasBetterTier = hasSubscription && activeSubscription.Tier > subscriptionTier;
            _canBuy.Value.Value = !isMaxTier && !hasBetterTier;
            _hasBetterSubscription.Value.Value = hasBetterTier;
            // The card is marked as owned only when the active subscription has this card's own
            // tier.
            _hasSubscription.Value.Value = hasSubscription && activeSubscription.Tier == subscriptionTier;
            SetPrice(_currentPrice, entry.Sku);
            _duration.Text.Value = Localization.GetTimerText(entry.Duration);
            // With no active subscription the timer shows zero.
            _remainingTime.Value.Value = hasSubscription ? (activeSubscription.EndAt - _playerManager.Now) : TimeSpan.Zero;
            // Entries without a value fall back to the fixed "150%" text.
            _subscriptionValue.Text.Value = entry.Value.GetOrElse("150%");
            _additionalGold.Text.Value = subscription.AdditionalGold.ToString();
            _currencyBonusText.Text.Value = Localization.GetTranslate("subscriptions_banner_curriency_per_month",
                subscription.AdditionalGold,
                subscription.AdditionalSilver);
        }

        public void InitOffer(Entry entry, PlayerActiveOffer offer)
        {
            Init(entry);
            _isOffer.Value.Value = true;
            _offerDuration.Value.Value = offer.GetRemainingTime(_playerManager.Now);
            // The current price shows the offer SKU and the old price shows the base SKU. _sku is
            // switched last so that the buy click buys the offer.
            SetPrice(_currentPrice, offer.Description.sku);
            SetPrice(_oldPrice, offer.Description.baseSku);
            _sku = offer.Description.sku;
        }

        public void TurnSide()
        {
            _isBackSide.Value.Value = !_isBackSide.Value.Value;
        }

        private void SetPrice(ModelComponentText text, string sku) {
            Product product = _singularController.GetProduct(sku);
            // Falls back to an empty string when the product, its metadata or the price string is
            // missing.
            text.Text.Value = product?.metadata?.localizedPriceString ?? string.Empty;
        }
    }
}
