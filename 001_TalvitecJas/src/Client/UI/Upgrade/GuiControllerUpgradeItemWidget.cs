/*
 * Drives one upgrade-level card: CustomInit registers the named model components the card
 * publishes (upgrade button, availability state, which info widgets to show, soft and hard price,
 * a dictionary of other token prices) and five inner level-info controllers that share the same
 * container. After init, callers push data in through SetUpgradeState, SyncItem, SetPrices,
 * SetPerksHighlight and TakeNotice. Clicks flow back out through the three public events. All
 * fields are assigned in CustomInit, so these methods must not run before it. CustomUninit drops
 * the redispatch subscriptions, uninits the process aggregator and releases the loaded assets.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase.Extensions;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.Upgrade.ItemLevelInfoWidgets;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using NaughtyAttributes;
using Zenject;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerUpgradeItemWidget : GuiControllerComponentBaseWithInnerControllers<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Written as its int value into "upgradeAvailabilityState", so these numbers are what
        /// consumers of the model see; renumbering a member changes the published value.
        /// </summary>
        public enum UpgradeState
        {
            None = 0,
            Available = 1,
            NotSelected = 2,
            AlreadyUpgraded = 3,
            NotEnoughResources = 4
        }

        /// <summary>
        /// Written as its int value into "infoWidgetsState" by SyncItem to say which inner widgets
        /// are in use. Perk, stat and ultimate cases each map to their own values.
        /// </summary>
        public enum InfoWidgetState
        {
            None = 0,
            OnePerk = 1,
            TwoPerks = 2,
            Stat = 3,
            OneUltimate = 4,
            TwoUltimates = 5
        }

        
        /// <summary>
        /// Event dispatches when upgrade button clicked.
        /// </summary>
        public GameEvent<GameEventArgs> OnUpgradeClicked { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// Event dispatches when first perk info clicked.
        /// </summary>
        public GameEvent<GameEventArgs> OnFirstPerkClicked { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// Event dispatches when second perk info clicked.
        /// </summary>
        public GameEvent<GameEventArgs> OnSecondPerkClicked { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// Only used to build _processAggregator. The ??= in CustomInit means a repeated init keeps
        /// the aggregator already created.
        /// </summary>
        [Inject] private readonly IProcessAggregatorsFactory _processAggregatorsFactory;
        /// <summary>
        /// Runs HighlightPerksProcess as a coroutine and is uninitialised in CustomUninit.
        /// </summary>
        private IProcessAggregator _processAggregator = null!;

        private GuiControllerPerkItemLevelInfo _firstPerkInfo = null!;
        private GuiControllerPerkItemLevelInfo _secondPerkInfo = null!;
        private GuiControllerStatUpItemLevelInfo _statUpInfo = null!;
        private GuiControllerSpecialityItemLevelInfo _firstUltimateInfo = null!;
        private GuiControllerSpecialityItemLevelInfo _secondUltimateInfo = null!;

        private ModelComponentClicked _upgradeButton = null!;
        private ModelComponentInt _upgradeState = null!;
        private ModelComponentInt _infoWidgetsState = null!;
        
        private ModelComponentText _softPrice = null!;
        private ModelComponentBool _softEnough = null!;
        private ModelComponentBool _hasSoftPrice = null!;

        private ModelComponentText _hardPrice = null!;
        private ModelComponentBool _hardEnough = null!;
        private ModelComponentBool _hasHardPrice = null!;

        private ModelComponentDictionaryComponentsContainer _prices = null!;
        
        /// <summary>
        /// Collects every Redispatch made in CustomInit so CustomUninit can remove them all with
        /// one Unsubscribe call.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        /// <summary>
        /// Loaded in CustomInit and used by SetPrices to pick the icon for each currency that is
        /// not soft or hard.
        /// </summary>
        private TokenIconsSettings _tokenIconsSettings = null!;
        /// <summary>
        /// This controller only reads this value, as the number of seconds HighlightPerksProcess
        /// waits before highlighting the second perk.
        /// </summary>
        private ModelComponentFloat _perksHighlightDelay = null!;

        protected override void CustomInit()
        {
            _processAggregator ??= _processAggregatorsFactory.Create();

            var modelContainer = Model.ComponentContainer.Value;

            // The asset is obtained through ResourcesAggregator, whose holders are released in
            // CustomUninit.
            _tokenIconsSettings =
                ResourcesAggregator
                    .GetAsset<TokenIconsSettings>("Settings/TokenIconsSettings", "lobbyResourcesContext").Value;

            // Each component is registered in the shared container under a string key. Renaming a
            // key changes the name under which that value is published.
            _upgradeButton = modelContainer.RegistryComponent("upgradeButton", new ModelComponentClicked());
            _upgradeState = modelContainer.RegistryComponent("upgradeAvailabilityState", new ModelComponentInt());
            _infoWidgetsState = modelContainer.RegistryComponent("infoWidgetsState", new ModelComponentInt());

            _softPrice = modelContainer.RegistryComponent("softPrice", new ModelComponentText());
            _softEnough = modelContainer.RegistryComponent("softEnough", new ModelComponentBool());
            _hasSoftPrice = modelContainer.RegistryComponent("hasSoft", new ModelComponentBool());

            _hardPrice = modelContainer.RegistryComponent("hardPrice", new ModelComponentText());
            _hardEnough = modelContainer.RegistryComponent("hardEnough", new ModelComponentBool());
            _hasHardPrice = modelContainer.RegistryComponent("hasHard", new ModelComponentBool());
            
            // Holds one sub-container per extra currency, keyed by currency name, rebuilt on every
            // SetPrices call.
            _prices = modelContainer.RegistryComponent("tokens", new ModelComponentDictionaryComponentsContainer());
            // Unlike the components above, this value is fetched by name through Float and is
            // never assigned here.
            _perksHighlightDelay = modelContainer.Float("perksHighlightDelay");

            // Each inner controller receives the same container and, in its own init, registers
            // itself there under the given id.
            _firstPerkInfo = RegistryInnerController(new GuiControllerPerkItemLevelInfo("firstPerkInfo", modelContainer));
            _secondPerkInfo = RegistryInnerController(new GuiControllerPerkItemLevelInfo("secondPerkInfo", modelContainer));
            _statUpInfo = RegistryInnerController(new GuiControllerStatUpItemLevelInfo("statUpInfo", modelContainer));
            _firstUltimateInfo = RegistryInnerController(new GuiControllerSpecialityItemLevelInfo("firstUltimateInfo", modelContainer));
            _secondUltimateInfo = RegistryInnerController(new GuiControllerSpecialityItemLevelInfo("secondUltimateInfo", modelContainer));

            // Redispatch forwards the button's event to the public OnUpgradeClicked, so listeners
            // never touch the model component.
            _subscribeAggregator.Redispatch(_upgradeButton.OnEvent, OnUpgradeClicked);
            
            _subscribeAggregator.Redispatch(_firstPerkInfo.OnClicked, OnFirstPerkClicked);
            _subscribeAggregator.Redispatch(_secondPerkInfo.OnClicked, OnSecondPerkClicked);

            // The ultimate widgets reuse the perk events: a click on the first ultimate raises
            // OnFirstPerkClicked and a click on the second raises OnSecondPerkClicked. Listeners
            // therefore tell branches apart by event, not by widget kind.
            _subscribeAggregator.Redispatch(_firstUltimateInfo.OnClicked, OnFirstPerkClicked);
            _subscribeAggregator.Redispatch(_secondUltimateInfo.OnClicked, OnSecondPerkClicked);
        }
        
        protected override void CustomUninit()
        {
            // Base teardown runs first, then the subscriptions, the coroutine aggregator and the
            // asset holders owned here are released.
            base.CustomUninit();
            
            _subscribeAggregator.Unsubscribe();
            _processAggregator.UnInit();
            ResourcesAggregator.ReleaseAllAssetHolders();
        }

        /// <summary>
        /// Publishes the enum as its int value for the view.
        /// </summary>
        public void SetUpgradeState(UpgradeState state)
        {
            _upgradeState.Value.Value = (int) state;
        }

        /// <summary>
        /// Fires the take-notice event on both perk widgets only when the entry at levelIndex is a
        /// perk and is exactly the next level. For example, with current level 3, an entry with
        /// Level 4 triggers it, while Level 5 or a stat entry does nothing. levelIndex must be a
        /// valid index into Entries.
        /// </summary>
        public void TakeNotice(IUpgradableItem item, int levelIndex)
        {
            var entry = item.UpgradableTrait.Description.Entries[levelIndex];

            if (entry.Kind != UpgradeKind.Perk || UpgradableTraitCompanion.Level(item) + 1 != entry.Level)
            {
                return;
            }

            _firstPerkInfo.TakeNotice();
            _secondPerkInfo.TakeNotice();
        }

        /// <summary>
        /// Chooses which info widgets the card uses from the kind of the entry at levelIndex, then
        /// syncs only those. selectedBranch defaults to 0, which matches no branch, so with no
        /// selection neither widget is marked selected.
        /// </summary>
        public void SyncItem(IUpgradableItem item, UpgradableItemDescriptionTrait trait,
            ParameterViewDescription paramViewDescription,
            int levelIndex, Maybe<int> selectedBranch,
            IPerkDescriptions perkDescriptions,
            ISpecializationDescriptions specializationDescriptions)
        {
            var entry = item.UpgradableTrait.Description.Entries[levelIndex];
            if (entry.Kind is UpgradeKind.Perk)
            {
                // A single progression gives one widget; any other count gives two.
                var isSingleBranch = item.UpgradableTrait.Description.PerksProgressions.Count == 1;
                _infoWidgetsState.Value.Value = isSingleBranch ? (int) InfoWidgetState.OnePerk : (int) InfoWidgetState.TwoPerks;

                // Branches are numbered from 1: the first widget shows branch 1 with its
                // descriptions and is selected only when branch 1 is chosen.
                _firstPerkInfo.SyncItem(
                    item, levelIndex,
                    1,
                    selectedBranch.GetOrElse(0) == 1, 
                    perkDescriptions.GetBranch(1));
                
                // With one branch the second widget is not synced and keeps whatever it last held.
                if (!isSingleBranch)
                {
                    _secondPerkInfo.SyncItem(
                        item, levelIndex, 
                        2, 
                        selectedBranch.GetOrElse(0) == 2,
                        perkDescriptions.GetBranch(2));
                }
            }
            else if (entry.Kind is UpgradeKind.StatUp)
            {
                _infoWidgetsState.Value.Value = (int) InfoWidgetState.Stat;

                // The stat widget is never shown as selected.
                _statUpInfo.SyncItem(item, trait, paramViewDescription, levelIndex, false);
            }
            else if (entry.Kind is UpgradeKind.Ultimate)
            {
                // The ultimate layout also counts PerksProgressions, so one or two ultimate
                // widgets follow the number of perk branches.
                var isSingleBranch = item.UpgradableTrait.Description.PerksProgressions.Count == 1;
                _infoWidgetsState.Value.Value = isSingleBranch ? (int) InfoWidgetState.OneUltimate : (int) InfoWidgetState.TwoUltimates;
                
                _firstUltimateInfo.SyncItem(item, levelIndex, selectedBranch.GetOrElse(0) == 1, specializationDescriptions.GetBranch(1));
                
                if (!isSingleBranch)
                {
                    _secondUltimateInfo.SyncItem(item, levelIndex, selectedBranch.GetOrElse(0) == 2, specializationDescriptions.GetBranch(2));
                }
            }
            else
            {
                // Any other kind hides all widgets. None of the inner controllers is touched.
                _infoWidgetsState.Value.Value = (int) InfoWidgetState.None;
            }
        }

        /// <summary>
        /// Shows the first soft and first hard price in their dedicated fields and puts every other
        /// price into the "tokens" dictionary, each entry with wallet amount, required amount, an
        /// enough flag and an icon. Clearing first removes tokens left from the previous item. When
        /// soft or hard is absent, only the has-flag turns false and the old text stays. For
        /// example, 80 soft owned against a soft price of 100 sets softEnough to false.
        /// </summary>
        public void SetPrices(IReadOnlyCollection<Price> prices, JasWallet wallet)
        {
            _prices.Model.Clear();

            var softPrice = prices.FirstOrDefault(e => e.Currency == Currencies.Soft);
            var hardPrice = prices.FirstOrDefault(e => e.Currency == Currencies.Hard);
            
            _hasSoftPrice.Value.Value = softPrice != null;
            _hasHardPrice.Value.Value = hardPrice != null;

            if (softPrice != null)
            {
                _softPrice.Text.Value = softPrice.Amount.ToString();
                _softEnough.Value.Value = wallet.Get(softPrice.Currency) >= softPrice.Amount;
            }

            if (hardPrice != null)
            {
                _hardPrice.Text.Value = hardPrice.Amount.ToString();
                _hardEnough.Value.Value = wallet.Get(hardPrice.Currency) >= hardPrice.Amount;
            }

            foreach (var price in prices)
            {
                // Skips entries already shown in the dedicated soft and hard fields.
                if (price.Equals(softPrice) || price.Equals(hardPrice))
                {
                    continue;
                }

                var currency = price.Currency;
                var priceAmount = price.Amount;
                var amount = wallet.Get(currency);

                var priceContainer = new ModelsComponentContainer();

                var priceArgs = priceContainer.RegistryComponent("price", new ModelComponentTextArgs());
                // Owned amount comes first, then the required one. Owning 3 against a price of 5
                // gives ["3", "5"] and enough false.
                priceArgs.Args.Value = new[]
                {
                    amount.ToString(),
                    priceAmount.ToString()
                };
                
                var enough = priceContainer.RegistryComponent("enough", new ModelComponentBool());
                enough.Value.Value = amount >= priceAmount;

                var icon = priceContainer.RegistryComponent("icon", new ModelComponentImage());
                icon.Img.Value = _tokenIconsSettings.TryGet(price.Currency);

                // Entries are keyed by currency name, so the view lists one container per extra
                // currency.
                _prices.Model.Add(currency.Name, priceContainer);
            }
        }

        /// <summary>
        /// Turning off clears perk and stat highlights immediately. The ultimate widgets have no
        /// highlight here. Turning on starts HighlightPerksProcess through the process aggregator
        /// instead of setting flags directly.
        /// </summary>
        public void SetPerksHighlight(bool isHighlighted)
        {
            if (!isHighlighted)
            {
                _firstPerkInfo.SetHighlight(false);
                _secondPerkInfo.SetHighlight(false);
                _statUpInfo.SetHighlight(false);
                return;
            }

            _processAggregator.RegisterIEnumerateProcessor(HighlightPerksProcess());
        }

        /// <summary>
        /// Highlights the stat and first perk widgets at once and the second perk only after
        /// perksHighlightDelay seconds, giving a staggered effect.
        /// </summary>
        private IEnumerator HighlightPerksProcess()
        {
            _statUpInfo.SetHighlight(true);
            _firstPerkInfo.SetHighlight(true);

            yield return new CoroutineSystemWaitForSeconds(_perksHighlightDelay.Value.Value);
            
            _secondPerkInfo.SetHighlight(true);
        }
    }
}
