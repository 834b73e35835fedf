/*
 * Drives the upgrade screen for one item. Subclasses supply the item and the coroutine that
 * performs the upgrade. On entry the state clears any level and perk selection and subscribes to
 * content-highlight changes. Once a subclass calls CreateScreen, the screen's back, level, perk
 * and upgrade events go to the handlers here, and each selection re-syncs the screen and
 * recomputes the perk highlight. On exit the screen is closed, every subscription is dropped, and
 * assets loaded through LoadAsset are released.
 */
using Talvitec.Analytics.Client;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Upgrade;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.Extensions;
using Zenject;
using Services.ResourcesStorageService;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Talvitec.Jas.Client.ContentHighlightService;

namespace Talvitec.Jas.Client.SceneManagement.States
{
/// <summary>
/// Subclasses must implement GetUpgradableItem and UpgradeCharacterProcess, and must call
/// CreateScreen for anything to be shown.
/// </summary>
public abstract class UpgradeItemState : BaseStateWithAnalytics, IStateDataReceiver<UpgradeItemState.Data>
{
    /// <summary>
    /// Entry parameters for the state; HandleClickBack returns to PreviousStateType.
    /// </summary>
    public struct Data
    {
        public readonly Type PreviousStateType;
        public readonly ItemId ItemId;
        
        public Data(Type previousStateType, ItemId itemId)
        {
            PreviousStateType = previousStateType;
            ItemId = itemId;
        }
    }
    
    /// <summary>
    /// Holds both the highlight subscriptions made in CustomEnter and the screen subscriptions made
    /// in CreateScreen, so the single Unsubscribe in CustomExit drops all of them.
    /// </summary>
    private readonly SubscribeAggregator _subscribeAggregator = new();
    /// <summary>
    /// Each handle from LoadAsset is recorded here and released in UnloadAllAssets on exit.
    /// </summary>
    private readonly List<IResourceHolder> _resourceHolders = new();
    
    [Inject] protected readonly IPlayerManagerHighLevel PlayerManager;
    [Inject] protected readonly ICurrenciesViewService CurrenciesView;
    [Inject] protected readonly IMetaTutorialEventsAggregator MetaTutorialEvents;
    [Inject] protected readonly HangarModel HangarModel;
    [Inject] protected readonly IHangarViewService HangarService;
    
    [Inject] private readonly IGuiManager _guiManager;
    [Inject] private readonly IProcessAggregator _processAggregator;
    [Inject] private readonly IResourceContextManager _resourceContextManager;
    [Inject] private readonly IContentHighlightController _contentHighlight;
    
    /// <summary>
    /// Null before CreateScreen and after CustomExit; the highlight updaters return early while it
    /// is null.
    /// </summary>
    protected GuiControllerUpgradeItemScreen screen;
    protected Data data;
    
    private IPerkDescriptions _perkDescriptions;
    private ISpecializationDescriptions _specializationDescription;
    private IUpgradableItem _upgradableItem;
    private ParameterViewDescription _parameterViewDescription;
    /// <summary>
    /// None means the user has not chosen a perk branch or level; both feed UpdatePerksHighlight.
    /// </summary>
    private Maybe<int> _selectedBranch;
    private Maybe<int> _selectedLevel;
    
    protected UpgradeItemState(IAnalyticsClient analyticsClient) : base(analyticsClient)
    {
    }
    
    /// <summary>
    /// Must be set before the back button is used, since HandleClickBack reads
    /// data.PreviousStateType.
    /// </summary>
    public void SetStateData(Data stateData)
    {
        data = stateData;
    }

    protected override void CustomEnter()
    {
        base.CustomEnter();
        // Cleared on every entry so a selection from an earlier visit cannot suppress or enable
        // the perk highlight.
        _selectedBranch = Maybe<int>.None;
        _selectedLevel = Maybe<int>.None;
        
        MetaTutorialEvents.NotifyUpgradeWeaponOpened();
        
        // These handlers use screen and _upgradableItem, so they do nothing until CreateScreen
        // has run.
        _subscribeAggregator.ListenEvent(
            _contentHighlight.UpgradeLevel.OnValueChanged, 
            UpdateUpgradeLevelHighlight);
        _subscribeAggregator.ListenEvent(
            _contentHighlight.UpgradeButtonForItem.OnValueChanged, 
            UpdateUpgradeButtonHighlight);
        _subscribeAggregator.ListenEvent(
            _contentHighlight.MenuTab.OnValueChanged, 
            UpdateBackButtonHighlight);
        _subscribeAggregator.ListenEvent(
            _contentHighlight.PerksHighlight.OnValueChanged, 
            UpdatePerksHighlight);
    }

    protected override void CustomExit()
    {
        base.CustomExit();
        
        CurrenciesView.Close();

        screen?.Close();
        screen = null;
        _perkDescriptions = null;
        _specializationDescription = null;
        
        // The subscriptions are dropped here, so handlers registered in CreateScreen do not fire
        // into a later visit.
        _subscribeAggregator.Unsubscribe();
        UnloadAllAssets();
    }
    
    /// <summary>
    /// Called again on every level and perk selection, so the screen syncs against the item's
    /// current state rather than a cached copy.
    /// </summary>
    protected abstract (IUpgradableItem item, UpgradableItemDescriptionTrait trait) GetUpgradableItem();
    /// <summary>
    /// Registered with the process aggregator when upgrade is clicked; the branch is None when no
    /// perk is chosen.
    /// </summary>
    protected abstract IEnumerator UpgradeCharacterProcess(Maybe<int> selectedBranch);

    /// <summary>
    /// Stores the description objects before the first Sync because Sync and the selection handlers
    /// read them from fields.
    /// </summary>
    protected void CreateScreen(
        IUpgradableItem upgradableItem, 
        UpgradableItemDescriptionTrait trait, 
        ParameterViewDescription paramViewDescription, 
        IPerkDescriptions perkDescriptions,
        ISpecializationDescriptions specializationDescriptions)
    {
        screen = _guiManager.CreateDialog<GuiControllerUpgradeItemScreen, GuiComponentedView, ModelsComponentContainer>(
            GuiMap.UpgradeScreen, 
            options: ShowDialogOptions.DefaultScreenOption,
            resourcesContext: "commonUiResourceContext");
        _upgradableItem = upgradableItem;
        _perkDescriptions = perkDescriptions;
        _specializationDescription = specializationDescriptions;
        _parameterViewDescription = paramViewDescription;
        
        screen.PerksController.InitPerks(upgradableItem.UpgradableTrait.Description, _perkDescriptions);
        screen.RibbonLevelsController.Init(upgradableItem, _perkDescriptions, _specializationDescription);
        Sync(upgradableItem, trait);

        // Preselects the item's current level as a zero-based index, e.g. a level 3 item selects
        // index 2 (clamped in HandleLevelSelected).
        HandleLevelSelected(this, new GameEventSimpleArg<int>(upgradableItem.Level() - 1));
        
        _subscribeAggregator.ListenEvent(
            screen.NavigationWidget.OnClickBack, HandleClickBack);
        _subscribeAggregator.ListenEvent(
            screen.OnLevelSelected, HandleLevelSelected);
        _subscribeAggregator.ListenEvent(
            screen.OnPerkSelected, HandlePerkSelected);
        _subscribeAggregator.ListenEvent(
            screen.OnUpgradeClicked, HandleClickUpgrade);
        
        // Applies the highlight values that were already set before the screen existed; the
        // CustomEnter listeners only cover later changes.
        UpdateUpgradeLevelHighlight();
        UpdateUpgradeButtonHighlight();
        UpdateBackButtonHighlight();
        UpdatePerksHighlight();
    }

    protected void Sync(IUpgradableItem item, UpgradableItemDescriptionTrait trait)
    {
        // Always syncs with no branch selected.
        screen.SyncItem(item, trait, _parameterViewDescription, PlayerManager.PlayerState.Wallet, Maybe<int>.None, _perkDescriptions, _specializationDescription);
    }

    private void HandleClickUpgrade(object sender, GameEventArgs args)
    {
        // The branch comes from the screen's own SelectedBranch, not from _selectedBranch.
        _processAggregator.RegisterIEnumerateProcessor(UpgradeCharacterProcess(screen.SelectedBranch));
    }

    protected void HandleLevelSelected(object sender, GameEventSimpleArg<int> args)
    {
        var (item, trait) = GetUpgradableItem();
        // Entries holds levels 2 and up, so an item at its max level (index Level() - 1) has no
        // next entry: its last entry is selected.
        var level = Math.Min(args.Value, item.UpgradableTrait.Description.Entries.Count - 1);
        _selectedLevel = Maybe.Some(level);
        // Choosing a level discards any perk choice, which lets the perk highlight show again for
        // this level.
        _selectedBranch = Maybe<int>.None;
        UpdatePerksHighlight();

        screen.RibbonLevelsController.Select(level);
        screen.SyncItem(item, trait, _parameterViewDescription, PlayerManager.PlayerState.Wallet, Maybe<int>.None, _perkDescriptions, _specializationDescription);
        screen.UpgradeItemWidget.TakeNotice(item, level);
    }

    private void HandlePerkSelected(object sender, GameEventSimpleArg<int> args)
    {
        var (item, trait) = GetUpgradableItem();
        // Keeping the branch makes UpdatePerksHighlight switch the highlight off after a perk is
        // picked.
        _selectedBranch = Maybe<int>.Some(args.Value);
        screen.SyncItem(item, trait, _parameterViewDescription, PlayerManager.PlayerState.Wallet, _selectedBranch, _perkDescriptions, _specializationDescription);
        MetaTutorialEvents.NotifyUpgradePerkSelected();
        
        UpdatePerksHighlight();
    }

    private void HandleClickBack(object sender, GameEventArgs args)
    {
        ChangeState(data.PreviousStateType);
    }

    /// <summary>
    /// Convenience overload; the handle stays recorded and is released on exit.
    /// </summary>
    protected T LoadAsset<T>(string path, string contextName) where T : UnityEngine.Object
    {
        LoadAsset<T>(path, contextName, out var value);
        return value;
    }
    
    protected void LoadAsset<T>(string path, string contextName, out T value) where T : UnityEngine.Object
    {
        // The handle, not just the value, is kept so it can be handed back to the manager in
        // UnloadAllAssets.
        var handle = _resourceContextManager.GetAsset<T>(path, contextName);
        _resourceHolders.Add(handle);
        value = handle.Value;
    }

    private void UnloadAllAssets()
    {
        foreach (var holder in _resourceHolders)
        {
            _resourceContextManager.ReleaseAssetHolder(holder);
        }
        
        // Clearing prevents handles from being released a second time on a later exit.
        _resourceHolders.Clear();
    }

    private void UpdateUpgradeLevelHighlight()
    {
        if (screen == null) return;
        // Passes the current level's zero-based index together with the highlight value.
        screen.RibbonLevelsController.SetLevelHighlight(_upgradableItem.Level() - 1, _contentHighlight.UpgradeLevel.Value);
    }

    private void UpdateUpgradeButtonHighlight()
    {
        if (screen == null) return;
        // True only when the highlighted item id matches this item.
        screen.SetUpgradeButtonHighlight(_contentHighlight.UpgradeButtonForItem.Value.Is(_upgradableItem.Id));
    }

    private void UpdateBackButtonHighlight()
    {
        if (screen == null) return;
        screen.NavigationWidget.SetBackButtonHighlight(false);
        
        var menuTab = _contentHighlight.MenuTab.Value;
        // The back button ends up highlighted only when a menu tab is set and it is not Hangar.
        bool highlight = !menuTab.HasValue || menuTab.Is(LobbyMenuTab.Hangar);

        screen.NavigationWidget.SetBackButtonHighlight(!highlight);
    }

    private void UpdatePerksHighlight()
    {
        if (screen == null) return;
        if (!_contentHighlight.PerksHighlight.Value.TryGet(out var perkInfo))
        {
            // No highlight configured.
            screen.UpgradeItemWidget.SetPerksHighlight(false);
            return;
        }
        
        var (highlightedItemId, highlightedLevel) = perkInfo;
        
        if (_selectedBranch.HasValue)
        {
            // User has already selected some perk, no highlight now.
            screen.UpgradeItemWidget.SetPerksHighlight(false);
            return;
        }

        // A level must be selected and equal the configured level; CreateScreen always selects one
        // via HandleLevelSelected.
        if (!_selectedLevel.TryGet(out var selectedLevel) || selectedLevel != highlightedLevel)
        {
            // Not on the same level as configured.
            screen.UpgradeItemWidget.SetPerksHighlight(false);
            return;
        }
        
        // Fetches the item fresh to compare its Id with the configured item.
        var (currentItem, _) = GetUpgradableItem();
        if (currentItem.Id != highlightedItemId)
        {
            // Not on the correct item.
            screen.UpgradeItemWidget.SetPerksHighlight(false);
            return;
        }
        
        // All highlight conditions are satisfied.
        screen.UpgradeItemWidget.SetPerksHighlight(true);
    }
}
}
