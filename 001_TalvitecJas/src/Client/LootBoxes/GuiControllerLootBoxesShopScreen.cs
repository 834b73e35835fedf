/*
 * Shows the loot box shop: a back button whose clicks are re-raised as OnBackClick, and one card
 * per shop slot. FillLootBoxes gives the slot dictionary to the container, using each key as the
 * card key, and InitLootBox fills each card. A card gets its free flag, daily-limit availability
 * and reset timer, icon, localized name, rarity color, price and affordability, and button wiring.
 * Info, buy and free-buy clicks are re-raised with the slot as argument. CustomInit must run
 * first, since it loads the settings assets and binds the container.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Shops.LootBox;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.LootBoxes;

public sealed class GuiControllerLootBoxesShopScreen : GuiControllerShooterBase<ModelsComponentContainer>
{
    /// <summary>
    /// Current time, used for daily-limit checks and for the countdown to the next reset.
    /// </summary>
    [Inject]
    private readonly IDateTimeProvider _dateTimeProvider;
    /// <summary>
    /// Supplies the wallet that decides whether the player can pay a slot's price.
    /// </summary>
    [Inject]
    private readonly IPlayerManagerHighLevel _playerManager;
    
    private ModelComponentDictionaryComponentsContainer _container;

    private RaritySettings _raritySettings;
    private CurrencyIconsSettings _currencySettings;
    private IProgressionViewDescription _progressionViewDescription;

    public GameEvent<GameEventArgs> OnBackClick { get; } = new();
    public GameEvent<GameEventSimpleArg<PlayerLootBoxShopSlot>> OnBuyLootBoxClick { get; } = new ();
    public GameEvent<GameEventSimpleArg<PlayerLootBoxShopSlot>> OnLootBoxInfoClick { get; } = new ();
    
    protected override void CustomInit()
    {
        base.CustomInit();

        _raritySettings = _resourcesAggregator.GetAsset<RaritySettings>("Settings/RaritySettings", "lobbyResourcesContext").Value;
        _currencySettings = _resourcesAggregator.GetAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings", "lobbyResourcesContext").Value;
        _progressionViewDescription = _resourcesAggregator
            .GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", "lobbyResourcesContext").Value;

        GuiComponentButton backButton = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel)
            .RegistryComponent<GuiComponentButton>("backButton", new GuiComponentButton());
        SubscribeAggregator.Redispatch(backButton.OnClick, OnBackClick);

        _container = ViewModel.Container("container");
    }

    public void FillLootBoxes(IReadOnlyDictionary<string, PlayerLootBoxShopSlot> collection)
    {
        _container.FillWith(collection, kvp => kvp.Key, InitLootBox);
    }

    private void InitLootBox(string key, ModelsComponentContainer container, KeyValuePair<string, PlayerLootBoxShopSlot> elem)
    {
        var slot = elem.Value;
        
        // A slot with no price at all counts as free.
        container.Bool("isFree").Value.Value = !slot.Price.HasValue;

        bool hasDailyLimit = slot.HasDailyLimit(_dateTimeProvider.Now, out DailyLimitState dailyState);
        // A slot is available when it has no daily limit, or when at least one purchase remains in
        // the current limit period.
        container.Bool("isAvailable").Value.Value = !hasDailyLimit || dailyState.AvailableCount > 0;
        
        // The remaining count and the timer are written only for limited slots; unlimited cards
        // leave these fields unset.
        if (hasDailyLimit)
        {
            container.Text("availableAmount").Text.Value = dailyState.AvailableCount.ToString();
            // The timer holds the time left until the reset; with a reset at 00:00 and now 22:30,
            // it gets 1.5 hours.
            container.Registry<ModelComponentTimer>("timer").Value.Value = dailyState.NextResetAt - _dateTimeProvider.Now;
        }

        container.Image("icon").Img.Value = _progressionViewDescription
            .GetViewDescriptionParamForContainer<ViewImageComponent>("image", slot.Description.Reward).Image;
        container.Text("name").Text.Value =  localization.GetLootBoxName(slot);
        container.Color("color").Value.Value = _raritySettings.GetRarityColor(slot.Rarity);

        // Price text, currency icon and affordability are set only when a price exists, so free
        // cards skip them.
        if (slot.Price.TryGet(out Price prc))
        {
            container.Text("price").Text.Value =  prc.Amount.ToString();
            container.Image("currencyIcon").Img.Value = _currencySettings.Get(prc.Currency);
            // Affordability is checked once, against the wallet as it is when the card is filled.
            container.Bool("isEnoughCurrency").Value.Value = _playerManager.Wallet.CanWithdraw(prc);
        }
 
        SubscribeAggregator.RedispatchWithArg(container.Clicked("infoButton"), OnLootBoxInfoClick, slot);
        SubscribeAggregator.RedispatchWithArg(container.Clicked("buyButton"), OnBuyLootBoxClick, slot);
        
        // The free-buy button fires the same OnBuyLootBoxClick with the same slot, so listeners
        // cannot tell a free buy from a paid buy by the event alone.
        GuiComponentButton buyButtonFree = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(container).RegistryComponent<GuiComponentButton>("buyButtonFree", new GuiComponentButton());
        SubscribeAggregator.ListenEvent(buyButtonFree.OnClick, (_, _) => OnBuyLootBoxClick?.Dispatch(this, new GameEventSimpleArg<PlayerLootBoxShopSlot>(slot)));
    }
}
