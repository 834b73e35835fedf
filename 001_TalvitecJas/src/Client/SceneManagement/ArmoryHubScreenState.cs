/*
 * Runs the armory hub screen as an application state. On entry it creates the hub screen, shows
 * the lobby menu with Armory selected, shows the default currency bar, and subscribes to clicks
 * and menu requests. A click on characters or on a weapon class first copies any predefined
 * faction from ArmorySelectionService into FactionViewService, and only then switches state. The
 * chosen weight is passed on to the weapon shop. Item highlights follow the ArmoryTab value of the
 * content highlight controller. On exit, the screen and currency bar are closed, the menu is
 * disposed and all aggregated listeners are removed.
 */
using System;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.Armory;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
  public sealed class ArmoryHubScreenState : BaseApplicationState
  {
    /// <summary>
    /// This field is taken from blackboard.Main at construction rather than injected, so Main must
    /// already be set when this state is built.
    /// </summary>
    private readonly IGuiManager _guiManager;
    [Inject] private readonly ILobbyMenuStates _viewLobbyMenuStates;
    [Inject] private readonly ICurrenciesViewService _currenciesView;
    [Inject] private readonly IContentHighlightController _contentHighlight;
    [Inject] private readonly FactionViewService _factionViewService;
    [Inject] private readonly ArmorySelectionService _selectionService;
    private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

    private GuiControllerArmoryHub _hubScreen;

    public ArmoryHubScreenState(ApplicationBlackboard blackboard, IAnalyticsClient analyticsClient) : base(blackboard, analyticsClient)
    {
      _guiManager = blackboard.Main.GuiManager;
    }

    protected override void CustomEnter()
    {
      base.CustomEnter();

      _hubScreen = _guiManager.CreateScreen<GuiControllerArmoryHub>(GuiMap.ArmoryHub);
      _subscribeAggregator.ListenEvent<GameEventArgs>(_hubScreen.OnCharactersClicked, HandleCharactersClick);
      _subscribeAggregator.ListenEvent<GameEventSimpleArg<WeaponWeight>>(_hubScreen.OnWeaponClicked, HandleWeaponClick);

      _viewLobbyMenuStates.Show();
      _viewLobbyMenuStates.Select(LobbyMenuTab.Armory);

      _subscribeAggregator.ListenEvent<GameEventSimpleArg<string>>(_viewLobbyMenuStates.OnChangeStateRequest, HandleMenuTabChange);

      _currenciesView.ShowDefaultCurrency(true);
      _subscribeAggregator.ListenEvent<GameEventArgs>(_currenciesView.OnAddCurrenciesClicked,
        HandleAddCurrency);


      // The event arguments are discarded, because the refresh only reads the current tab value.
      _subscribeAggregator.ListenEvent(_contentHighlight.ArmoryTab.OnValueChanged, (_,_) => UpdateTabHighlight());

      // Applies the highlight once at entry, since the listener covers only later changes.
      UpdateTabHighlight();
    }

    private void HandleAddCurrency(object sender, GameEventArgs args)
    {
      ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton);
    }

    private void HandleCharactersClick(object sender, GameEventArgs args)
    {
      ChooseFaction();
      ChangeState<CharactersArmoryShopScreenState>();
    }

    private void HandleWeaponClick(object sender, GameEventSimpleArg<WeaponWeight> args)
    {
      ChooseFaction();
      ChangeState<WeaponArmoryShopScreenState, WeaponWeight>(args.Value);
    }

    protected override void CustomExit()
    {
      base.CustomExit();

      // The null-conditional lets exit run even if the screen was never created.
      _hubScreen?.Close();
      _hubScreen = null;

      _currenciesView.Close();
      _viewLobbyMenuStates.Dispose();
      _subscribeAggregator.Unsubscribe();
    }

    private void HandleMenuTabChange(object sender, GameEventSimpleArg<string> args)
    {
      // Each menu id maps to a state. "storeId" is ignored, so the hub stays open. Any other id
      // not listed throws ArgumentOutOfRangeException.
      switch (args.Value)
      {
        case "mainScreen":
          ChangeState<MainScreenState>();
          break;
        case "hangar":
          ChangeState<HangarState>();
          break;
        case "storeId":
          break;
        case "shopsHub":
          ChangeState<ShopHubScreenState>();
          break;
        default:
          throw new ArgumentOutOfRangeException(
            $"{this}.{nameof(HandleMenuTabChange)} not implemented: {args.Value}");
      }
    }

    private void UpdateTabHighlight()
    {
      // All highlights are cleared before one is set, so at most one stays lit. If ArmoryTab holds
      // no value, none are lit.
      _hubScreen.SetHighlightForAll(false);
      if (_contentHighlight.ArmoryTab.Value.TryGet(out var activeTab))
      {
        _hubScreen.SetHighlight(activeTab, true);
      }
    }

    private void ChooseFaction()
    {
      // When no faction is predefined, the current faction is left as it is.
      if (_selectionService.PredefinedFaction.TryGet(out var factionToSet))
      {
        _factionViewService.CurrentFaction.Value = factionToSet;
      }
    }
  }
}
