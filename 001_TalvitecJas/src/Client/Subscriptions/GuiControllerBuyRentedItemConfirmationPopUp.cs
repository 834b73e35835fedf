/*
 * Confirmation popup for buying an item that is currently rented; it shows either a character or a
 * weapon with its price. CustomInit binds the view-model keys and redispatches the close, buy-item
 * and buy-subscription clicks as public events for the owning code. The Init and Set methods then
 * fill the bound values, so they must run after CustomInit has assigned the fields.
 */
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;


namespace Talvitec.Jas.Client.Subscriptions
{
    public sealed class GuiControllerBuyRentedItemConfirmationPopUp : GuiControllerWithAnalytics
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnBuyItemClick { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnBuySubscriptionClick { get; } = new GameEvent<GameEventArgs>();

        private ModelComponentBool _hasSubscription;
        private ModelComponentText _price;
        private ModelComponentImage _currencyIcon;
        private ModelComponentBool _hasEnoughCurrency;
        private ModelComponentBool _isCharacter;
        private GuiControllerHangarWeaponItem _weaponItem;
        private GuiControllerHangarCharacter _characterItem;
        private CurrencyIconsSettings _currencySettings;

        protected override void CustomInit()
        {
            base.CustomInit();
            GuiControllersComponentContainer innerControllers = CreateDefaultInnerController(ViewModel);
            // The close control is a plain click component, not a registered button, but it feeds
            // OnBackClick the same way the buttons feed their events.
            ModelComponentClicked closeClicked = Clicked("closeButton");
            SubscribeAggregator.Redispatch(closeClicked, OnBackClick);
            GuiComponentButton buyItemButton = Button(innerControllers, "buyItemButton");
            SubscribeAggregator.Redispatch(buyItemButton.OnClick, OnBuyItemClick);
            GuiComponentButton buySubscriptionButton = Button(innerControllers, "buySubscriptionButton");
            SubscribeAggregator.Redispatch(buySubscriptionButton.OnClick, OnBuySubscriptionClick);

            _hasSubscription = ViewModel.Bool("hasSubscription");
            _price = ViewModel.Text("price");
            _currencyIcon = ViewModel.Image("currencyIcon");
            _hasEnoughCurrency = ViewModel.Bool("hasEnoughCurrency");
            _isCharacter = ViewModel.Bool("isCharacter");
            // Both item controllers are registered up front. Which one applies is carried by the
            // isCharacter flag, which InitCharacter or InitWeapon sets.
            _weaponItem = innerControllers.RegistryComponent("weapon", new GuiControllerHangarWeaponItem());
            _characterItem = innerControllers.RegistryComponent("character", new GuiControllerHangarCharacter());
            // The currency icon settings are loaded once here from the lobby resources context and
            // are reused by every SetPrice call.
            _currencySettings = _resourcesAggregator.GetAsset<CurrencyIconsSettings>(
                $"Settings/{nameof(CurrencyIconsSettings)}",
                "lobbyResourcesContext"
            ).Value;
            SetWindowName("buy_rented_item_pop_up");
        }

        public void InitCharacter(Character character)
        {
            // InitWeapon clears this flag, so whichever Init call ran last decides which item the
            // view model marks as current.
            _isCharacter.Value.Value = true;
            _characterItem.Sync(character);
        }

        public void InitWeapon(Weapon weapon)
        {
            _isCharacter.Value.Value = false;
            _weaponItem.ToHasWeaponState(weapon);
        }

        public void SetHasSubscription(bool hasSubscription)
        {
            _hasSubscription.Value.Value = hasSubscription;
        }

        public void SetPrice(Price price, bool hasEnoughCurrency)
        {
            // The amount is shown as its plain ToString, and the icon is looked up by the price's
            // currency. hasEnoughCurrency is taken from the caller, not computed here.
            _price.Text.Value = price.Amount.ToString();
            _currencyIcon.Img.Value = _currencySettings.Get(price.Currency);
            _hasEnoughCurrency.Value.Value = hasEnoughCurrency;
        }
    }
}
