/*
 * Rewards widget for a currency card. It publishes its own component container into a parent
 * container under a given id. On each Sync it shows the first soft and the first hard currency
 * reward in dedicated amount fields. Every other currency reward goes into a "tokens" dictionary
 * of small containers, each holding an amount and an icon, and reward things that are not
 * currencies are ignored.
 */
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerRewardsWidget :
        GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        readonly string _id;
        readonly ModelsComponentContainer _parentContainer;
        
        ModelComponentText _softPrice;
        ModelComponentText _hardPrice;
        
        ModelComponentBool _hasSoftPrice;
        ModelComponentBool _hasHardPrice;

        ModelComponentDictionaryComponentsContainer _prices;

        public GuiControllerRewardsWidget(string id, ModelsComponentContainer parentContainer)
        {
            _id = id;
            _parentContainer = parentContainer;
        }

        protected override void CustomInit()
        {
            var modelContainer = Model.ComponentContainer.Value;
            // Registers a sub-container entry in the parent under _id and points it at this
            // widget's own container, so the components added below are visible through the
            // parent.
            var container = _parentContainer.RegistryComponent(_id, new GuiModelComponentSubComponentContainer());
            container.ComponentContainer.Value = modelContainer;
            
            _softPrice = modelContainer.RegistryComponent("softPrice", new ModelComponentText());
            _hasSoftPrice = modelContainer.RegistryComponent("hasSoft", new ModelComponentBool());
            _hardPrice = modelContainer.RegistryComponent("hardPrice", new ModelComponentText());
            _hasHardPrice = modelContainer.RegistryComponent("hasHard", new ModelComponentBool());

            _prices = modelContainer.RegistryComponent("tokens", new ModelComponentDictionaryComponentsContainer());
        }

        public void Sync(RewardsContainer reward)
        {
            // Cleared first so tokens from a previous pack never survive a re-sync.
            _prices.Model.Clear();
            
            // Flattens all groups in order and keeps only currency rewards. For example, entries
            // Soft 100, Hard 5 and some other currency with 3 give softPrice "100", hardPrice "5",
            // and one token whose price args are ["3"].
            var currencies = reward.Groups
                                   .SelectMany(e => e.Entries)
                                   .Select(e => e.Thing as RewardThingCurrency)
                                   .Where(e => e != null)
                                   .ToList();

            var softCurrency = currencies.FirstOrDefault(e => e.Currency == Currencies.Soft);
            var hardCurrency = currencies.FirstOrDefault(e => e.Currency == Currencies.Hard);

            // When a currency is absent, only its flag goes false; the amount text from an earlier
            // sync is left as it was.
            _hasSoftPrice.Value.Value = softCurrency != null;
            _hasHardPrice.Value.Value = hardCurrency != null;
            
            if (softCurrency != null)
            {
                _softPrice.Text.Value = softCurrency.Amount.ToString();
            }

            if (hardCurrency != null)
            {
                _hardPrice.Text.Value = hardCurrency.Amount.ToString();
            }

            foreach (var currency in currencies)
            {
                // The entries already shown as soft or hard are skipped so they do not also appear
                // as tokens.
                if(Equals(currency, softCurrency) || Equals(currency, hardCurrency))
                    continue;

                Currency currencyIdentity = currency.Currency;
                var currencyCountString = currency.Amount.ToString();
                
                var container = new ModelsComponentContainer();
                container.RegistryComponent("price", new ModelComponentTextArgs()).Args.Value = new[] {currencyCountString};
                container.RegistryComponent("icon", new ModelComponentImage()).Img.Value = GetCurrencyIcon(currencyIdentity);

                _prices.Model.Add(currencyIdentity.Name, container);
            }
        }

        private Sprite GetCurrencyIcon(Currency currency)
        {
            return null;
        }
    }
}
