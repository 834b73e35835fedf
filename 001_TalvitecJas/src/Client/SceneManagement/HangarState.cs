/*
 * Drives the hangar screen as an application state that hosts its own nested machine of hangar
 * sub-screens. On entry it refreshes scene references and rebuilds the drop team for the player's
 * current faction. It then points the camera at the hangar scene, builds and starts the nested
 * machine, and shows the currency bar. Sub-state events are wired to character rebuilds or to
 * outer state changes, mostly shop screens opened with a ShopOpenerInfo. One aggregator holds
 * every subscription, so exit removes them together, stops the nested machine and restores the
 * main-screen camera.
 */
using System;
using Facebook.Unity;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Shops;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class HangarState : BaseStateWithAnalytics
  {
    [Inject] private HangarModel _hangarModel = null!;
    [Inject] private DiContainer _container = null!;
    [Inject] private FactionViewService _factionService = null!;
    [Inject] private IHangarViewService _hangarService = null!;
    [Inject] private IMetaCameraManager _lobbyCameraManager = null!;
    [Inject] private IPlayerManagerHighLevel _playerStateManager = null!;
    [Inject] private IProcessAggregator _processAggregator = null!;
    [Inject] private ISceneReferencesManager _sceneReferencesManager = null!;
    [Inject] private ICurrenciesViewService _currenciesViewService = null!;
    
    private Fsm _fsm;
    /// <summary>
    /// Collects every listener added during entry so that CustomExit can remove them all in one
    /// call.
    /// </summary>
    private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
    
    public HangarState(IAnalyticsClient analyticsClient) : base(analyticsClient)
    {
    }
    
    protected override void CustomEnter()
    {
      base.CustomEnter();
      
      // Must run before UpdateViewFaction, which reads the CurrentSceneReference that this rebuild
      // fills.
      _sceneReferencesManager.Rebuild();
      RecreateCharacters();
      UpdateViewFaction();
      InitFsm();
      // Cleared only after InitFsm has read the initial state, so a requested starting sub-state
      // applies to this entry alone.
      _hangarModel.ClearInitialState();
      
      _currenciesViewService.ShowDefaultCurrency(true, false);
      _subscribeAggregator
        .ListenEvent(_currenciesViewService.OnAddCurrenciesClicked, () =>
        {
          ChangeState<CurrencyShopState, ShopOpenerInfo>(ShopOpenerInfo.AddCurrencyButton);
        });
    }
    
    private void InitFsm()
    {
      // A new machine is built on every entry; the previous one was stopped in CustomExit.
      _fsm = new Fsm();
      
      // Sub-states are built by hand and then passed to the container, which fills their [Inject]
      // fields before registration gives them this machine.
      var stateChange = new HangarChangeCharacterState(AnalyticsClient);
      _container.Inject(stateChange);
      _fsm.RegistryState(stateChange);
      
      var stateSelectedCharacter = new HangarOverviewSelectedCharacterState(AnalyticsClient);
      _container.Inject(stateSelectedCharacter);
      _fsm.RegistryState(stateSelectedCharacter);
      
      var upgradeCharacterState = new UpgradeCharacterState(AnalyticsClient);
      _container.Inject(upgradeCharacterState);
      _fsm.RegistryState(upgradeCharacterState);
      
      var upgradeWeapon = new UpgradeWeaponState(AnalyticsClient);
      _container.Inject(upgradeWeapon);
      _fsm.RegistryState(upgradeWeapon);
      
      var changeWeaponState = new HangarChangeWeaponState(AnalyticsClient);
      _container.Inject(changeWeaponState);
      _fsm.RegistryState(changeWeaponState);
      
      var dropTeamState = new HangarDropTeamOverviewState(AnalyticsClient);
      _subscribeAggregator.ListenEvent(dropTeamState.OnChangeFactionRequest, HandleReceiveChangeFaction);
      _container.Inject(dropTeamState);
      _fsm.RegistryState(dropTeamState);
      
      // A drop-team request that carries a target type goes through HandleReceiveToState; the
      // requests below map to fixed target states.
      _subscribeAggregator.ListenEvent(dropTeamState.OnToStateRequest, HandleReceiveToState);
      _subscribeAggregator.ListenEvent(dropTeamState.OnToQuestsRequest, ChangeState<QuestScreenState>);
      _subscribeAggregator.ListenEvent(dropTeamState.OnToStoreRequest, ChangeState<ShopHubScreenState>);
      _subscribeAggregator.ListenEvent(dropTeamState.OnToArmoryRequest, ChangeState<ArmoryHubScreenState>);
      _subscribeAggregator.ListenEvent(dropTeamState.OnToSubscriptionShopRequest, ToShop<SubscriptionsShopState>);

      _subscribeAggregator.ListenEvent(stateChange.OnToSubscriptionShopRequest, ToShop<SubscriptionsShopState>);
      _subscribeAggregator.ListenEvent(stateChange.OnToCurrencyShopRequest, ToShop<CurrencyShopState>);

      _subscribeAggregator.ListenEvent(changeWeaponState.OnToSubscriptionShopRequest, ToShop<SubscriptionsShopState>);
      _subscribeAggregator.ListenEvent(changeWeaponState.OnToCurrencyShopRequest, ToShop<CurrencyShopState>);

      _subscribeAggregator.ListenEvent(upgradeCharacterState.OnToCurrencyShopRequest, ToShop<CurrencyShopState>);
      // Upgrade states open the tokens shop with the category of what is being upgraded: character
      // here, weapon below.
      _subscribeAggregator.ListenEvent(upgradeCharacterState.OnToTokensShopRequest, () => ChangeState<UpgradeTokensShopState, UpgradeTokenCategory>(UpgradeTokenCategory.Character));

      _subscribeAggregator.ListenEvent(upgradeWeapon.OnToCurrencyShopRequest, ToShop<CurrencyShopState>);
      _subscribeAggregator.ListenEvent(upgradeWeapon.OnToTokensShopRequest, () => ChangeState<UpgradeTokensShopState, UpgradeTokenCategory>(UpgradeTokenCategory.Weapon));

      // A sub-state type stored in the hangar model replaces the default drop-team overview as the
      // starting point.
      if (_hangarModel.InitialState.TryGet(out var type))
      {
        _fsm.Start(type);
        return;
      }
      
      _fsm.Start<HangarDropTeamOverviewState>();
    }

    /// <summary>
    /// Opens the given shop type with ShopOpenerInfo.Hangar as the opener, which is what most
    /// sub-state shop requests use.
    /// </summary>
    private void ToShop<TState>()
      where TState : BaseShopState
    {
      ChangeState<TState, ShopOpenerInfo>(ShopOpenerInfo.Hangar);
    }
    
    private void HandleReceiveToState(object sender, GameEventSimpleArg<Type> args)
    {
     ChangeState(args.Value);
    }
    
    /// <summary>
    /// Ignores the faction carried by the event and rebuilds from the faction service's current
    /// value.
    /// </summary>
    private void HandleReceiveChangeFaction(object sender, GameEventSimpleArg<Faction> args)
    {
      RecreateCharacters();
    }
    
    private void RecreateCharacters()
    {
      JasPlayer profileInfo = _playerStateManager.PlayerState;
      Faction faction = _factionService.CurrentFaction.Value;
      
      _hangarService.CreateDropTeam(profileInfo, faction);
    }
    
    protected override void CustomExit()
    {
      base.CustomExit();
      _currenciesViewService.Close();
      _processAggregator.UnInit();
      // Exits the active sub-state before the following call removes the listeners on sub-state
      // events.
      _fsm.Stop();
      _subscribeAggregator.Unsubscribe();
      ResetCameraSettings();
    }

    private void ResetCameraSettings()
    {
      // Hands the camera back to the main screen's virtual camera found in the loaded scene, then
      // restores the default lighting.
      var mainScreenReferences = UnityEngine.Object.FindObjectOfType<MainScreenSceneReferences>();
      _lobbyCameraManager.Camera.ActivateCineMachineCamera(mainScreenReferences.VirtualCamera, true);
      SceneLightingManager.RestoreDefaultSceneLighting();
    }
    
    private void UpdateViewFaction()
    {
      var hangarScene = _sceneReferencesManager.CurrentSceneReference;
      _lobbyCameraManager.Camera.ActivateCineMachineCamera(hangarScene.VirtualCamera, true);
    }
  }
}
