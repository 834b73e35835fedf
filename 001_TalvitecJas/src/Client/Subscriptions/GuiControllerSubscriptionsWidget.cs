/*
 * Backs a small subscription widget. CustomInit binds four view-model fields and forwards the
 * widget button's clicks as SubscriptionClicked. SetSubscription fills the fields for one
 * subscription description. If an active offer's subscription tier equals that subscription's
 * tier, the widget switches to offer mode, showing the offer's remaining time and a value text
 * from the shop config. CustomInit must run before SetSubscription.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Offers;
using Talvitec.Jas.Client.Offers.Models;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model.Subscriptions;
using Talvitec.Jas.Shared.Extensions;
using Zenject;

namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerSubscriptionsWidget : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> SubscriptionClicked { get; } =
            new GameEvent<GameEventArgs>();

        [Inject]
        private readonly IPlayerManagerHighLevel _playerManager = null;

        [Inject]
        private readonly OffersController _offersController = null;

        private ModelComponentBool _isOffer;
        private ModelComponentText _subscription;
        private ModelComponentText _remainingTime;
        private ModelComponentText _subscriptionValue;

        protected override void CustomInit()
        {
            base.CustomInit();

            _isOffer = ViewModel.Bool("isOffer");
            _subscription = ViewModel.Text("subscription");
            _remainingTime = ViewModel.Text("remainingTime");
            _subscriptionValue = ViewModel.Text("subscriptionValue");

            var button = ViewModel.Clicked("button");
            SubscribeAggregator.Redispatch(button.OnEvent, SubscriptionClicked);
        }

        public void SetSubscription(SubscriptionDescription subscription)
        {
            // isOffer is cleared first, so a call with no active offer or with a tier mismatch
            // leaves the widget in plain mode. The remaining-time and value texts are not cleared
            // and keep whatever an earlier call wrote.
            _isOffer.Value.Value = false;
            _subscription.Text.Value = subscription.Id;

            if (_offersController.ActiveOffer.TryGet(out var offer))
            {
                var subscriptionTier = offer.GetSubscription(_playerManager).Tier;

                if (subscriptionTier != subscription.Tier)
                {
                    return;
                }

                _isOffer.Value.Value = true;

                // The remaining time is computed once against the player manager's current time.
                // This method does not refresh it later.
                _remainingTime.Text.Value = localization.GetTimerText(offer.GetRemainingTime(_playerManager.Now));

                // Finds the shop entry whose Sku equals the offer's sku and takes that entry's
                // optional Value. If no entry matches, or the entry has no value, the fixed text
                // "150%" is shown instead.
                var valueOption = _playerManager
                    .Config()
                    .SubscriptionsShop
                    .Entries
                    .FirstOrNone(entry => entry.Sku == offer.Description.sku)
                    .FlatMap(entry => entry.Value);

                _subscriptionValue.Text.Value = valueOption.GetOrElse("150%");
            }
        }
    }
}
