/*
 * Fills a price view for a list of Price values, checked against a wallet. CustomInit registers
 * its fields in its own container and puts that container into the parent container under the
 * given id. Sync takes the first soft and the first hard price for the dedicated fields and turns
 * each other price into a row keyed by currency name in the "tokens" dictionary, with the wallet
 * amount, the price and an enough flag.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerPricesWidget : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        private readonly string _id;
        private readonly ModelsComponentContainer _parentContainer;

        public GuiControllerPricesWidget(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        private ModelComponentText _softPrice;
        private ModelComponentBool _softEnough;
        private ModelComponentText _hardPrice;
        private ModelComponentBool _hardEnough;
        private ModelComponentBool _hasSoftPrice;
        private ModelComponentBool _hasHardPrice;
        private ModelComponentDictionaryComponentsContainer _prices;

        protected override void CustomInit()
        {
            var container = Model.ComponentContainer.Value;
            // Linking the container into the parent under _id is what lets the parent's view reach
            // these fields; the widget needs CustomInit before Sync.
            _parentContainer.RegistryComponent<GuiModelComponentSubComponentContainer>(_id, new GuiModelComponentSubComponentContainer()).ComponentContainer.Value = container;
            _softPrice = container.RegistryComponent<ModelComponentText>("softPrice", new ModelComponentText());
            _softEnough = container.RegistryComponent<ModelComponentBool>("softEnough", new ModelComponentBool());
            _hasSoftPrice = container.RegistryComponent<ModelComponentBool>("hasSoft", new ModelComponentBool());
            _hardPrice = container.RegistryComponent<ModelComponentText>("hardPrice", new ModelComponentText());
            _hardEnough = container.RegistryComponent<ModelComponentBool>("hardEnough", new ModelComponentBool());
            _hasHardPrice = container.RegistryComponent<ModelComponentBool>("hasHard", new ModelComponentBool());
            _prices = container.RegistryComponent<ModelComponentDictionaryComponentsContainer>("tokens", new ModelComponentDictionaryComponentsContainer());
        }

        public void Sync(IReadOnlyCollection<Price> prices, JasWallet wallet)
        {
            // Rows from the previous Sync are cleared, but the soft and hard text and enough flags
            // are not: when a price is missing, only its has-flag changes and the old values stay.
            _prices.Model.Clear();

            // Only the first price of each currency is taken. Example: prices Soft 100 and Hard 5
            // with a wallet of 80 soft give softPrice "100", softEnough false and hasHard true.
            Price price = prices.FirstOrDefault(e => e.Currency == Currencies.Soft);
            Price premiumPrice = prices.FirstOrDefault(e => e.Currency == Currencies.Hard);

            _hasSoftPrice.Value.Value = price != null;
            _hasHardPrice.Value.Value = premiumPrice != null;

            if (price != null)
            {
                _softPrice.Text.Value = price.Amount.ToString();
                // Enough means the wallet amount is at least the price, so equal amounts count as
                // affordable.
                _softEnough.Value.Value = wallet.Get(price.Currency) >= price.Amount;
            }

            if (premiumPrice != null)
            {
                _hardPrice.Text.Value = premiumPrice.Amount.ToString();
                _hardEnough.Value.Value = wallet.Get(premiumPrice.Currency) >= premiumPrice.Amount;
            }

            foreach (Price extendedPrice in prices)
            {
                // The prices already shown in the soft and hard fields are skipped, so each of
                // them appears only once.
                if (extendedPrice.Equals(price) || extendedPrice.Equals(premiumPrice)) continue;

                Currency currency = extendedPrice.Currency;
                var walletCurrency = wallet.Get(currency);
                var container = new ModelsComponentContainer();
                // The row's text arguments are the wallet amount first, then the price. Example: 3
                // held against a price of 5 gives ["3", "5"] and enough false.
                container.RegistryComponent<ModelComponentTextArgs>("price", new ModelComponentTextArgs()).Args.Value = new[]
                {
                    walletCurrency.ToString(), extendedPrice.Amount.ToString()
                };
                container.RegistryComponent<ModelComponentBool>("enough", new ModelComponentBool()).Value.Value = walletCurrency >= extendedPrice.Amount;
                container.RegistryComponent<ModelComponentImage>("icon", new ModelComponentImage()).Img.Value = GetCurrencyIcon(currency);

                // Rows are keyed by currency name, so the dictionary holds one row per currency.
                _prices.Model.Add(currency.Name, container);
            }
        }

        private Sprite GetCurrencyIcon(Currency currency)
        {
            return null;
        }
    }
}
