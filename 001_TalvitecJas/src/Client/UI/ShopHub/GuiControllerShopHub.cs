/*
 * Turns three shop-hub button clicks into public events that outside code can subscribe to.
 * CustomInit wires each one once: the view clicks "lootBoxesClicked", "currencyShopClicked" and
 * "subscriptionsShopClicked" are redispatched through OnLootBoxesClicked, OnCurrencyShopClicked
 * and OnSubscriptionsClicked in that order.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.ShopHub
{
    public class GuiControllerShopHub : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnLootBoxesClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnCurrencyShopClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnSubscriptionsClicked { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();
            SubscribeAggregator.Redispatch(ViewModel.Clicked("lootBoxesClicked"), OnLootBoxesClicked);
            SubscribeAggregator.Redispatch(ViewModel.Clicked("currencyShopClicked"), OnCurrencyShopClicked);
            SubscribeAggregator.Redispatch(ViewModel.Clicked("subscriptionsShopClicked"), OnSubscriptionsClicked);
        }
    }
}
