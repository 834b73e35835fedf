/*
 * Backs a purchase confirmation pop-up that shows an item's name, icon and price with its
 * currency, and turns the cancel, purchase and get-currency buttons into public events. CustomInit
 * creates an embedded currencies widget and has the injected currencies view service set it up.
 * Both the pop-up's own get-currency button and that widget's add button raise
 * OnGetCurrencyClicked. The setters only write model values, so the caller sets the item first,
 * then the enough-currency flag and its text. The buy button label starts as a default translation
 * until SetBuyButtonKey replaces it.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Armory
{
    public sealed class GuiControllerPurchaseConfirmationPopUp :
        GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnCancelClicked { get; } = new();
        public GameEvent<GameEventArgs> OnPurchaseClicked { get; } = new();
        public GameEvent<GameEventArgs> OnGetCurrencyClicked { get; } = new();

        private ModelComponentText _itemName;
        private ModelComponentImage _itemIcon;
        private ModelComponentText _price;
        private ModelComponentImage _currencyIcon;
        private ModelComponentColor _currencyColor;
        private ModelComponentBool _hasEnoughCurrency;
        private ModelComponentText _notEnoughCurrencyText;
        private ModelComponentImage _currencyIconWithoutColor;
        private ModelComponentText _buyButtonText;

        private GuiControllerCurrencies _controllerCurrencies;
        
        /// <summary>
        /// Filled by Zenject injection. It must be set before CustomInit runs, because CustomInit
        /// calls it.
        /// </summary>
        [Inject]
        private readonly ICurrenciesViewService _currenciesViewService;

        protected override void CustomInit()
        {
            base.CustomInit();
            var controllersContainer =
                CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            
            var currenciesWidget = ViewModel.Registry<GuiModelComponentSubComponentContainer>("currencyWidget");
            
            // The currencies widget gets its own controller over the sub-container registered as
            // "currencyWidget".
            _controllerCurrencies = CreateInnerController<GuiControllerCurrencies, ModelsComponentContainer>(
                currenciesWidget.ComponentContainer.Value);
            
            _currenciesViewService.UpdateDefaultCurrency(_controllerCurrencies,true, false);

            var cancel = controllersContainer.RegistryComponent<GuiComponentButton>("cancelButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(cancel.OnClick, OnCancelClicked);

            var purchaseButton = controllersContainer.RegistryComponent<GuiComponentButton>("purchaseButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(purchaseButton.OnClick, OnPurchaseClicked);
            
            var getCurrencyButton = controllersContainer.RegistryComponent<GuiComponentButton>("getCurrencyButton", new GuiComponentButton());
            SubscribeAggregator.Redispatch(getCurrencyButton.OnClick, OnGetCurrencyClicked);
            SubscribeAggregator.Redispatch(_controllerCurrencies.OnAddButtonClicked, OnGetCurrencyClicked);

            _itemName = ViewModel.Registry<ModelComponentText>("itemName");
            _itemIcon = ViewModel.Registry<ModelComponentImage>("itemIcon");
            _price = ViewModel.Registry<ModelComponentText>("price");
            _currencyIcon = ViewModel.Registry<ModelComponentImage>("currencyIcon");
            _currencyIconWithoutColor = ViewModel.Registry<ModelComponentImage>("currencyIconWithoutColor");
            _currencyColor = ViewModel.Registry<ModelComponentColor>("currencyColor");
            _notEnoughCurrencyText = ViewModel.Registry<ModelComponentText>("notEnoughCurrencyText");
            _hasEnoughCurrency = ViewModel.Registry<ModelComponentBool>("hasEnoughCurrency");
            _buyButtonText = ViewModel.Text("buyButtonText");
            // Gives the buy button a translated default label right at init, so the label has text
            // before SetBuyButtonKey is ever called.
            _buyButtonText.Text.Value = localization.GetTranslate("item_to_purchase_pop_up_exchange_button");
        }

        /// <summary>
        /// The same icon fills both currency image slots. Only the color component carries the
        /// currency's color.
        /// </summary>
        public void SetItem(string name, Sprite icon, int price, CurrencyIconsSettings.CurrencyDescription description)
        {
            _itemName.Text.Value = name;
            _itemIcon.Img.Value = icon;
            _price.Text.Value = price.ToString();
            _currencyIcon.Img.Value = description.icon;
            _currencyIconWithoutColor.Img.Value = description.icon;
            _currencyColor.Value.Value = description.color;
        }
        
        /// <summary>
        /// Takes a localization key, not display text, and translates it before storing it.
        /// </summary>
        public void SetBuyButtonKey(string localizationKey)
        {
            _buyButtonText.Text.Value = localization.GetTranslate(localizationKey);
        }

        /// <summary>
        /// The text and the flag are set separately here, unlike the shop screen's
        /// SetIsEnoughCurrency, which takes both in one call.
        /// </summary>
        public void SetNotEnoughCurrencyText(string text)
        {
            _notEnoughCurrencyText.Text.Value = text;
        }

        public void SetIsEnoughCurrency(bool isEnough)
        {
            _hasEnoughCurrency.Value.Value = isEnough;
        }
    }
}
