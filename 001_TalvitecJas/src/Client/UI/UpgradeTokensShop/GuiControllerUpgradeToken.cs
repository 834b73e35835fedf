/*
 * Drives the view model of one upgrade-token shop card. It registers the card's named model
 * components and an inner prices widget, fills them from a shop entry on each Sync, and turns the
 * card's click into an event carrying the token currency's name. Sync must run before a click is
 * handled, because the click handler reads the currency that Sync stores.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.CurrencyShop;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.UpgradeTokensShop
{
    public class GuiControllerUpgradeToken : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        private ModelComponentText _name;
        private ModelComponentText _amountInStock;
        private ModelComponentBool _soldOut;
        private ModelComponentBool _available;
        private ModelComponentClicked _clicked;
        private ModelComponentImage _icon;
        private ModelComponentColor _backgroundColor;
        private ModelComponentBool _comingSoon;
        
        private GuiControllerPricesWidget _pricesWidget;

        [Inject] private ILocalizationManager _localizationManager;
        
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        public GameEvent<GameEventSimpleArg<string>> OnClickEvent { get; } = new GameEvent<GameEventSimpleArg<string>>();
        
        /// <summary>
        /// Set by Sync and read by HandleClick to name the clicked token.
        /// </summary>
        private Currency _currency;
        
        protected override void CustomInit()
        {
            base.CustomInit();

            var componentContainer = Model.ComponentContainer.Value;

            // The string keys are the names under which each component is registered in the card's
            // component container.
            _name = componentContainer.RegistryComponent("name", new ModelComponentText());
            _amountInStock = componentContainer.RegistryComponent("amountInStock", new ModelComponentText());
            _available = componentContainer.RegistryComponent("available", new ModelComponentBool());
            _clicked = componentContainer.RegistryComponent("clicked", new ModelComponentClicked());
            _soldOut = componentContainer.RegistryComponent("soldOut", new ModelComponentBool());
            _icon = componentContainer.RegistryComponent("icon", new ModelComponentImage());
            _backgroundColor = componentContainer.RegistryComponent("backgroundColor",new ModelComponentColor());
            _comingSoon =  componentContainer.RegistryComponent("comingSoon",new ModelComponentBool());
            
            // The prices widget registers its components under "prices" in the same container and
            // is synced together with the card.
            _pricesWidget = RegistryInnerController(new GuiControllerPricesWidget("prices",componentContainer));

            // Clicks arrive through this aggregator subscription and are forwarded by HandleClick.
            _subscribeAggregator.ListenEvent(_clicked.OnEvent, HandleClick);
        }
        

        private void HandleClick(object sender, GameEventArgs args)
        {
            OnClickEvent.Dispatch(sender, new GameEventSimpleArg<string>(_currency.Name));
        }
        
        public void Sync(UpgradeTokensShopDaySetEntry token, JasWallet wallet, TokenIconsSettings tokenIconsSettings, bool unlocked)
        {
            _currency = token.UpgradeToken;
            _name.Text.Value = _localizationManager.GetTokenName(token.UpgradeToken);
            // Remaining stock is shown as plain text; a limit of zero also marks the card as sold
            // out below.
            _amountInStock.Text.Value = token.UpgradeTokenLimit.ToString();
            // The icon is looked up by the token currency in the icon settings.
            _icon.Img.Value = tokenIconsSettings.TryGet(token.UpgradeToken);
            _soldOut.Value.Value = token.UpgradeTokenLimit == 0;
            var kind = token.UpgradeTokenKind;
            // The background colour comes from the token's upgrade kind, looked up in the icon
            // settings.
            _backgroundColor.Value.Value = tokenIconsSettings.GetColor(kind);
            // All three conditions are required. For example, an unlocked entry with limit 3 but
            // an unknown (unset) kind is not available.
            _available.Value.Value = unlocked && token.UpgradeTokenLimit > 0 && kind != default(UpgradeKind);
            // An unknown (unset) kind shows as coming soon and is never available.
            _comingSoon.Value.Value = kind == default(UpgradeKind);
                
            // The widget takes an array of prices; this card passes its single price together with
            // the wallet.
            _pricesWidget.Sync(new []{token.Price}, wallet);
        }
    }
}
