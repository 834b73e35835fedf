/*
 * A purchase dialog controller. It shows a price with its currency icon and a colour that depends
 * on affordability, along with localized title and message texts, and forwards its buttons as
 * three public events. CustomInit builds an inner currency-widget controller and loads the
 * currency icon settings asset. It then registers the buttons through an inner component-provider
 * controller and the display components directly on ViewModel. Sync reads both the loaded settings
 * and the registered components, so it needs CustomInit to have run and CustomUninit not yet.
 * CustomUninit releases the settings handle.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.UI.UnlockSlotDialog
{
    public class GuiControllerBuyAuxiliaryItemDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private readonly IResourceContextManager _resourceContextManager;
        private GuiComponentButton _buttonCancel;
        private GuiComponentButton _buttonPurchase;
        private ModelComponentColor _currencyColor;
        /// <summary>
        /// A handle to the settings asset in the lobby resource context. It is held from CustomInit
        /// until CustomUninit releases and clears it.
        /// </summary>
        private IResourceRequestHandle<CurrencyIconsSettings> _currencyIconsSettingsHolder;
        private ModelComponentImage _currencyImage;
        private ModelComponentText _currencyValue;
        private ModelComponentBool _canBuy;
        private ModelComponentText _title;
        private ModelComponentText _message;
        private GuiControllerCurrencies _controllerCurrencies;
        
        [Inject] private readonly ICurrenciesViewService _currenciesViewService;

        public GameEvent<GameEventArgs> OnClickCancel { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickPurchase { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnClickGetCurrency { get; } = new GameEvent<GameEventArgs>();

        protected override void CustomInit()
        {
            base.CustomInit();

            // The currency widget is a sub-container of this view, so its controller is created
            // over that inner container rather than over ViewModel.
            var container = ViewModel.Registry<GuiModelComponentSubComponentContainer>("currencyWidget");
            _controllerCurrencies =
                CreateInnerController<GuiControllerCurrencies, ModelsComponentContainer>(container.ComponentContainer
                    .Value);
            _currenciesViewService.UpdateDefaultCurrency(_controllerCurrencies, true, false);

            _currencyIconsSettingsHolder =
                _resourceContextManager.GetAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings",
                    "lobbyResourcesContext");

            var componentProvider = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            
            _buttonCancel = componentProvider.RegistryComponent("buttonCancel", new GuiComponentButton());
            _buttonPurchase = componentProvider.RegistryComponent("buttonPurchase", new GuiComponentButton());

            var buttonGetCurrency = componentProvider.RegistryComponent("buttonGetCurrency", new GuiComponentButton());
             
            SubscribeAggregator.Redispatch(_buttonCancel.OnClick, OnClickCancel);
            SubscribeAggregator.Redispatch(_buttonPurchase.OnClick, OnClickPurchase);
            SubscribeAggregator.Redispatch(buttonGetCurrency.OnClick, OnClickGetCurrency);
            // Both the dialog's own get-currency button and the widget's add button end up in
            // OnClickGetCurrency, so listeners cannot tell which one was pressed.
            SubscribeAggregator.Redispatch(_controllerCurrencies.OnAddButtonClicked, OnClickGetCurrency);
            _currencyColor = ViewModel.RegistryComponent("currencyColor", new ModelComponentColor());
            _currencyValue = ViewModel.RegistryComponent("currencyValue", new ModelComponentText());
            _currencyImage = ViewModel.RegistryComponent("currencyImage", new ModelComponentImage());
            _canBuy = ViewModel.RegistryComponent("canBuy", new ModelComponentBool());
            _title = ViewModel.Text("title");
            _message = ViewModel.Text("message");
            
        }

        public void Sync(bool canBuy, Price price, string titleKey, string messageKey)
        {
            _canBuy.Value.Value = canBuy;
            // The description is looked up by the price's currency and supplies both the colour
            // and the icon below.
            CurrencyIconsSettings.CurrencyDescription priceCurrencyDescription =
                _currencyIconsSettingsHolder.Value.GetDescription(price.Currency);
            // An affordable price uses the currency's own colour. Otherwise the shared
            // NotEnoughColor from the same settings marks it.
            _currencyColor.Value.Value =
                canBuy ? priceCurrencyDescription.color : _currencyIconsSettingsHolder.Value.NotEnoughColor;
            _currencyValue.Text.Value = TextUtils.ToSpaceStep(price.Amount.ToString(), 3);
            _currencyImage.Img.Value = priceCurrencyDescription.icon;
            // Title and message arrive as localization keys and are translated here, so callers
            // pass keys, not display text.
            _title.Text.Value = localization.GetTranslate(titleKey);
            _message.Text.Value = localization.GetTranslate(messageKey);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Once the handle is released and nulled, Sync can no longer be used, because it
            // dereferences this field.
            _resourceContextManager.ReleaseAssetHolder(_currencyIconsSettingsHolder);
            _currencyIconsSettingsHolder = null;
        }
    }
}
