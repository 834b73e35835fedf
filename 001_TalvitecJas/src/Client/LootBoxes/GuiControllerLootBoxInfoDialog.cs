/*
 * Builds the contents of a loot box info dialog: a close button whose clicks are re-raised as
 * CloseClick, a colored title, and, for each chance group, one title row followed by one row per
 * currency or token reward. Each row shows a percent and a rarity color. CustomInit must run
 * before SetTitle or FillInfoEntries, because it binds the view model parts and loads the rarity
 * settings and progression view description from the lobby resources context. FillInfoEntries
 * clears both containers and rebuilds them from scratch on each call.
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
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.LootBoxes;

public sealed class GuiControllerLootBoxInfoDialog : GuiControllerShooterBase<ModelsComponentContainer>
{
    /// <summary>
    /// "F0" prints no decimals, so a chance of 0.256 becomes 25.6 and is shown as "26".
    /// </summary>
    private const string ChanceFormat = "F0";
    
    private ModelComponentDictionaryComponentsContainer _container;
    private ModelComponentDictionaryComponentsContainer _titlesContainer;
    private ModelComponentColor _titleColor;
    private ModelComponentText _title;
    private IProgressionViewDescription _progressionViewDescription;
    private RaritySettings _raritySettings;

    public GameEvent<GameEventArgs> CloseClick { get; } = new GameEvent<GameEventArgs>();

    protected override void CustomInit()
    {
        base.CustomInit();

        GuiComponentButton closeButton = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel)
            .RegistryComponent<GuiComponentButton>("closeButton", new GuiComponentButton());
        SubscribeAggregator.Redispatch(closeButton.OnClick, CloseClick);

        _container = ViewModel.Container("container");
        _titlesContainer = ViewModel.Container("titlesContainer");
        _titleColor = ViewModel.Color("titleColor");
        _title = ViewModel.Text("title");

        _raritySettings = _resourcesAggregator.GetAsset<RaritySettings>("Settings/RaritySettings", "lobbyResourcesContext").Value;
        _progressionViewDescription = _resourcesAggregator
            .GetAsset<IProgressionViewDescription>("progressions/account_progression_reward_config", "lobbyResourcesContext").Value;
    }

    public void SetTitle(string title, Color color)
    {
        _title.Text.Value = title;
        _titleColor.Value.Value = color;
    }

    /// <summary>
    /// Titles are keyed by group index, and entries by a running id shared across all groups.
    /// </summary>
    public void FillInfoEntries(IReadOnlyList<RewardsContainer.Chances> chances)
    {
        // Both containers are emptied first, so a repeated call shows only the new chances and
        // never mixes in rows from an earlier fill.
        _titlesContainer.Model.Clear();
        _container.Model.Clear();
        // The id is not reset per group, which keeps entry keys unique across groups; groups with
        // 2 and 3 rewards get ids 0–1 and 2–4.
        int id = 0;
        for (int i = 0; i < chances.Count; i++)
        {
            RewardsContainer.Chances chancesEntry = chances[i];
            AddTitle(i, chancesEntry.Chance);

            foreach ((Currency currency, RewardsContainer.Thing things) in chancesEntry.Currencies)
            {
                string name = GetEntryName(localization.GetCurrencyName(currency), things);
                AddEntry(id.ToString(), name, things.Chance, GetCurrencyColor(currency));
                id++;
            }

            foreach (var ((type, upgradeKind), things) in chancesEntry.Tokens)
            {
                // The token's currency key is the token type followed by its lower-cased upgrade
                // kind, so tokens can reuse the currency lookups for name and color.
                Currency currency = Currency.ValueOf(type + upgradeKind.ToString().ToLower());
                string name = GetEntryName(localization.GetTokenName(currency), things);
                AddEntry(id.ToString(), name, things.Chance, GetCurrencyColor(currency));
                id++;
            }
        }
    }

    /// <summary>
    /// Produces "name - amount unit", where the unit word comes from the localization key for
    /// pieces; an amount of 5 gives "name - 5 " plus that word.
    /// </summary>
    private string GetEntryName(string name, RewardsContainer.Thing thing)
        => $"{name} - {thing.Amount} {localization.GetTranslate("unit_of_measurement_pieces")}";

    /// <summary>
    /// Wraps a single unit of the currency in a one-group, one-entry reward container, so the
    /// progression view description can resolve its "rarity" view parameter; that rarity is then
    /// mapped to a color by the rarity settings.
    /// </summary>
    private Color GetCurrencyColor(Currency currency)
    {
        RewardThingCurrency rewardThingCurrency = new RewardThingCurrency(currency, 1);
        RewardsContainer rewards = new RewardsContainer(string.Empty, new []{new RewardsGroup(1, new []{new RewardsGroup.Entry(1,1, rewardThingCurrency)})});
        Talvitec.Jas.Meta.Model.Shops.LootBox.Rarity rarity = _progressionViewDescription
            .GetViewDescriptionParam<ViewRarityComponent>("rarity", rewards, rewardThingCurrency).Rarity;
        return _raritySettings.GetRarityColor(rarity);
    }

    private void AddTitle(int index, float chance)
    {
        ModelsComponentContainer bomTitle = new ModelsComponentContainer();
        // The shown group number is 1-based, so index 0 appears as the translated reward title
        // followed by " 1".
        bomTitle.Text("name").Text.Value = localization.GetTranslate("general_reward_title") + $" {index + 1}";
        bomTitle.Text("chance").Text.Value = (chance*100f).ToString(ChanceFormat);
        _titlesContainer.Model.Add(index.ToString(), bomTitle);
    }

    private void AddEntry(string id, string name, float chance, Color color)
    {
        ModelsComponentContainer bomEntry = new ModelsComponentContainer();
        bomEntry.Text("name").Text.Value = name;
        bomEntry.Text("chance").Text.Value = (chance*100f).ToString(ChanceFormat);
        bomEntry.Color("color").Value.Value = color;
        _container.Model.Add(id, bomEntry);
    }
}
