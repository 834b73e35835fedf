/*
 * Runs the hangar screen that shows the player's drop team for the current faction. On entry it
 * builds the drop team views through the hangar view service, opens the hangar GUI screen and
 * creates slot titles for each view entity. It wires highlight, faction-tab, lobby-menu and
 * subscription-widget events through a subscribe aggregator that is cleared on exit. Scene clicks
 * go to the nested HangarSlotHandler, whose private state machine polls input, shows the slot
 * unlock dialog or shows navigation dialogs. Requests to leave for other screens are only
 * dispatched through the public events; switching screens is left to whoever listens to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.ContentHighlightService;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Features.Camera;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.MetaTutorial;
using Talvitec.Jas.Client.SceneManagement.States;
using Talvitec.Jas.Client.Subscriptions;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.UnlockSlotDialog;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.DropTeams;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
using Zenject;
using Character = Talvitec.Jas.Meta.Model.Characters.Character;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// Everything created in CustomEnter (slot handler, screen, subscriptions, lobby menu,
    /// subscription widget) is released in CustomExit, so each entry rebuilds the screen from the
    /// current player state.
    /// </summary>
    public class HangarDropTeamOverviewState : BaseStateWithAnalytics
    {
        /// <summary>
        /// ChangeSelectedCharacter is called on this model right before switching to the character
        /// states, so they start with the clicked slot.
        /// </summary>
        [Inject] private readonly HangarModel _hangarModel;
        /// <summary>
        /// Every subscription the outer state makes goes through this aggregator, and the single
        /// Unsubscribe call on exit drops them all; the nested states use their own
        /// SubscribeAggregator property instead.
        /// </summary>
        [Inject] private readonly SubscribeAggregator _subscribeAggregator;
        [Inject] private readonly DiContainer _container;
        [Inject] private readonly FactionViewService _factionService;
        [Inject] private readonly IGuiManager _guiManager;
        [Inject] private readonly IHangarViewService _hangarService;
        [Inject] private readonly IContentHighlightController _highlightController;
        [Inject] private readonly IMetaCameraManager _lobbyCameraManager;
        [Inject] private readonly IPlayerManagerHighLevel _playerStateManager;
        [Inject] private readonly IProcessAggregator _processAggregator;
        [Inject] private readonly ISceneReferencesManager _sceneReferencesManager;
        [Inject] private readonly ISoundService _soundService;
        [Inject] private readonly ILobbyMenuStates _lobbyMenuStates;
        [Inject] private readonly IMetaTutorialEventsAggregator _metaTutorialEvents;
        [Inject] private readonly SubscriptionWidgetService _subscriptionWidget;

        /// <summary>
        /// These events are only raised here. OnToStoreRequest, OnToArmoryRequest and
        /// OnToQuestsRequest come from the nested confirmation dialog, and
        /// OnToSubscriptionShopRequest is forwarded from the subscription widget.
        /// </summary>
        public GameEvent<GameEventArgs> OnToStoreRequest { get; } = new();
        public GameEvent<GameEventArgs> OnToArmoryRequest { get; } = new();
        public GameEvent<GameEventArgs> OnToSubscriptionShopRequest { get; } = new();
        public GameEvent<GameEventArgs> OnToQuestsRequest { get; } = new();
        /// <summary>
        /// Carries the Type of the target state chosen by the lobby menu mapping in
        /// HandleReceiveChangeStateRequest.
        /// </summary>
        public GameEvent<GameEventSimpleArg<Type>> OnToStateRequest { get; } = new();
        /// <summary>
        /// Raised only after the new faction has been written to the faction service, so listeners
        /// already read the new value.
        /// </summary>
        public GameEvent<GameEventSimpleArg<Faction>> OnChangeFactionRequest { get; } = new();

        /// <summary>
        /// Null before entry and after CloseDialog; the slot handler dereferences it when adding
        /// and removing titles.
        /// </summary>
        private GuiControllerHangarScreen _hangarScreen;
        /// <summary>
        /// Created anew on each entry and disposed on exit, which stops its state machine and with
        /// it the per-frame input polling.
        /// </summary>
        private HangarSlotHandler _slotHandler;
        /// <summary>
        /// Set true by the slot purchase state while the unlock command is pending and cleared when
        /// it finishes. TryHandleInput and the purchase dialog buttons return early while it is
        /// true.
        /// </summary>
        private bool _blockInput;
        private InteractableGroup _charactersInteractableGroup;
        /// <summary>
        /// Non-null while the remove-all-rented-content coroutine is running;
        /// HandleRemoveAllRentedContent uses it as a guard against a second run.
        /// </summary>
        private ICoroutineProcessor _removeContentProcess;

        public HangarDropTeamOverviewState(IAnalyticsClient analyticsClient) : base(analyticsClient) { }

        /// <summary>
        /// Order matters here: the drop team views are created before CreateHangarScreen because
        /// UpdateSlots reads the hangar service's entities, and the slot handler exists before the
        /// screen because UpdateSlots calls into it.
        /// </summary>
        protected override void CustomEnter()
        {
            // Cleared first so a flag left set from an earlier visit cannot keep clicks blocked.
            _blockInput = false;
            base.CustomEnter();

            JasPlayer player = _playerStateManager.PlayerState;
            Faction faction = _factionService.CurrentFaction.Value;

            // Builds the drop team views for this player and faction; their entities are what
            // UpdateSlots turns into slot titles.
            _hangarService.CreateDropTeam(player, faction);

            // The slot handler later queries this group with the keys "character" and "slot" to
            // find what was clicked.
            _charactersInteractableGroup = new InteractableGroup(LayerMask.LayerToName(8));
            _slotHandler = new HangarSlotHandler(_container, this, _charactersInteractableGroup, _soundService);

            // Entry passes false for immediately, while a faction change passes true.
            UpdateCamera(false);
            CreateHangarScreen();
            _container.Inject(_charactersInteractableGroup);

            // Both drop team highlight sources refresh the same per-slot routine,
            // UpdateCharactersHighlight.
            _subscribeAggregator.ListenEvent(
                _highlightController.DropTeamSlot.OnValueChanged,
                UpdateCharactersHighlight);
            _subscribeAggregator.ListenEvent(
                _highlightController.DropTeamEmptySlot.OnValueChanged,
                UpdateCharactersHighlight);
            _subscribeAggregator.ListenEvent(
                _highlightController.SelectedFaction.OnValueChanged,
                UpdateFactionTabHighlight);

            EnterLobbyMenuLogic();
            _metaTutorialEvents.NotifyHangarScreenOpen();

            // A click on the widget is forwarded unchanged as OnToSubscriptionShopRequest.
            _subscriptionWidget.Show();
            _subscribeAggregator.Redispatch(
                _subscriptionWidget.SubscriptionClicked,
                OnToSubscriptionShopRequest);
        }

        /// <summary>
        /// The slot handler is disposed before the screen is closed, then processes, subscriptions,
        /// the lobby menu and the subscription widget are released.
        /// </summary>
        protected override void CustomExit()
        {
            base.CustomExit();
            _slotHandler.Dispose();
            _slotHandler = null;

            CloseDialog();
            // The remove-all-rented coroutine is registered on this aggregator, so it is covered
            // by this UnInit call.
            _processAggregator.UnInit();
            _subscribeAggregator.Unsubscribe();

            _lobbyMenuStates.Dispose();

            _subscriptionWidget.Close();
        }

        /// <summary>
        /// Shows the lobby menu with the hangar tab selected and routes its tab requests through
        /// HandleReceiveChangeStateRequest.
        /// </summary>
        private void EnterLobbyMenuLogic()
        {
            _lobbyMenuStates.Show();
            _lobbyMenuStates.Select(LobbyMenuTab.Hangar);
            _subscribeAggregator.ListenEvent(_lobbyMenuStates.OnChangeStateRequest, HandleReceiveChangeStateRequest);
        }

        /// <summary>
        /// Maps the lobby menu's string keys to state types and raises OnToStateRequest with them;
        /// for example "armory" dispatches typeof(ArmoryHubScreenState). A key not listed throws
        /// ArgumentOutOfRangeException with the key in the message.
        /// </summary>
        private void HandleReceiveChangeStateRequest(object sender, GameEventSimpleArg<string> args)
        {
            switch (args.Value)
            {
                case "mainScreen":
                    OnToStateRequest.Dispatch(this, new GameEventSimpleArg<Type>(typeof(MainScreenState)));
                    break;
                case "armory":
                    OnToStateRequest.Dispatch(this, new GameEventSimpleArg<Type>(typeof(ArmoryHubScreenState)));
                    break;
                case "storeId":
                    break;
                case "shopsHub":
                    OnToStateRequest.Dispatch(this, new GameEventSimpleArg<Type>(typeof(ShopHubScreenState)));
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"{this}.{nameof(HandleReceiveChangeStateRequest)} " +
                                                          $"not implemented: {args.Value}");
            }
        }

        /// <summary>
        /// Opens the hangar screen, then fills it: selects the current faction tab, decides on the
        /// remove-all-rented button, subscribes to screen and hangar-service events, and finally
        /// rebuilds slot titles, premium tab info and both highlights from current state.
        /// </summary>
        private void CreateHangarScreen()
        {
            _hangarScreen = _guiManager.CreateDialog<
                GuiControllerHangarScreen, GuiComponentedView,
                Core.Components.ModelsComponentContainer>(
                GuiMap.HangarScreen,
                ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");
            Faction faction = _factionService.CurrentFaction.Value;
            _hangarScreen.SelectFaction(faction);

            // The button is offered only when the player has no active subscription and
            // HasRentedItemsInDropTeams, called here with a null filter, reports rented items.
            _hangarScreen.SetHasRemoveAllRentedContentButton(
                !_playerStateManager.HasActiveSubscription() &&
                _playerStateManager.HasRentedItemsInDropTeams(null));
            _subscribeAggregator.ListenEvent(_hangarScreen.OnRemoveAllRentedContentClicked,
                HandleRemoveAllRentedContent);

            _subscribeAggregator.ListenEvent(_hangarScreen.OnChangeFaction,
                HandleChangeFaction);
            // Later creations and removals of view entities keep the slot titles in step after the
            // initial build below.
            _subscribeAggregator.ListenEvent(
                _hangarService.OnCreateEntity,
                HandleCreateEntity);
            _subscribeAggregator.ListenEvent(
                _hangarService.OnRemoveEntity,
                HandleRemoveEntity);

            // UpdateSlots needs _hangarScreen already assigned, which is why these refreshes come
            // last.
            UpdateSlots();
            UpdatePremiumContentForTabs();
            UpdateCharactersHighlight();
            UpdateFactionTabHighlight();
        }

        /// <summary>
        /// For every faction in FactionUtils.AllFactions it counts rented items in that faction's
        /// drop team only. With a count of 3 the tab gets hasRentedItems true and count 3; with 0
        /// it gets false and 0.
        /// </summary>
        private void UpdatePremiumContentForTabs()
        {
            foreach (FactionType faction in FactionUtils.AllFactions)
            {
                Faction currentFaction = faction.ToFaction();
                int rentedItemsCount = _playerStateManager.GetRentedItemsCountInDropTeams(
                    f => f == currentFaction);
                bool hasRentedItems = rentedItemsCount > 0;
                _hangarScreen.UpdatePremiumContentInfo(
                    currentFaction,
                    hasRentedItems,
                    _playerStateManager.HasActiveSubscription(),
                    rentedItemsCount);
            }
        }

        /// <summary>
        /// Only the slot's title is removed; nothing here touches the view entity.
        /// </summary>
        private void HandleRemoveEntity(object sender, GameEventPairtArgs<SlotNumber, MetaViewEntity> args)
        {
            _slotHandler.HandleRemoveEntity(args.Key, args.Value);
        }

        private void HandleCreateEntity(object sender, GameEventPairtArgs<SlotNumber, MetaViewEntity> args)
        {
            _slotHandler.HandleCreateHangarEntity(args.Key, args.Value);
        }

        /// <summary>
        /// Rebuilds all slot titles from scratch: every title is removed, then each entity the
        /// hangar service currently holds goes through the same path as a newly created one. Called
        /// on screen creation and after a slot is bought.
        /// </summary>
        private void UpdateSlots()
        {
            _slotHandler.RemoveAllEntities();

            foreach (KeyValuePair<SlotNumber, MetaViewEntity> keyValuePair in _hangarService.Entities())
            {
                _slotHandler.HandleCreateHangarEntity(keyValuePair.Key, keyValuePair.Value);
            }
        }

        /// <summary>
        /// The faction is stored before OnChangeFactionRequest is raised; the camera is then
        /// switched immediately and the character highlight recomputed for the new faction's drop
        /// team.
        /// </summary>
        private void HandleChangeFaction(object sender, GameEventSimpleArg<Faction> args)
        {
            _factionService.CurrentFaction.Value = args.Value;
            OnChangeFactionRequest.Dispatch(this, args);
            UpdateCamera(true);
            UpdateCharactersHighlight();
        }

        /// <summary>
        /// Activates the virtual camera of the current scene reference, passing immediately
        /// straight through.
        /// </summary>
        private void UpdateCamera(bool immediately)
        {
            HangarSceneReferences reference = _sceneReferencesManager.CurrentSceneReference;
            _lobbyCameraManager.Camera.ActivateCineMachineCamera(reference.VirtualCamera, immediately);
        }

        /// <summary>
        /// Ignores clicks while a previous run is still in progress, so the removal request is not
        /// sent twice.
        /// </summary>
        private void HandleRemoveAllRentedContent(object sender, GameEventArgs args)
        {
            if (_removeContentProcess != null)
            {
                return;
            }

            _removeContentProcess = _processAggregator.RegisterIEnumerateProcessor(RemoveAllRentedContentProcess());
        }

        /// <summary>
        /// Waits for the removal request, shown with a throbber, then asks the hangar service to
        /// update each slot of the current faction's drop team, clears the guard and requests a
        /// change to this same state type.
        /// </summary>
        private IEnumerator RemoveAllRentedContentProcess()
        {
            yield return _playerStateManager
                .RemoveAllRentedItemsWithThrobber(_guiManager)
                .WaitWithCoroutine();

            foreach (PlayerDropTeamSlot slot in _playerStateManager.PlayerState.DropTeams
                         .GetDropTeam(_factionService.CurrentFaction.Value).Slots)
            {
                _hangarService.UpdateSlot(_playerStateManager.PlayerState,
                    _factionService.CurrentFaction.Value, SlotNumber.FromIndex(slot.Index));
            }

            // Cleared before ChangeState so the guard does not carry over into the next run.
            _removeContentProcess = null;

            this.ChangeState<HangarDropTeamOverviewState>();
        }

        /// <summary>
        /// Highlights the faction tab named by the highlight controller's selected faction.
        /// </summary>
        private void UpdateFactionTabHighlight()
        {
            _hangarScreen.HighlightFaction(_highlightController.SelectedFaction.Value);
        }

        /// <summary>
        /// Walks the current faction's drop team slots in order. A slot title is highlighted when
        /// the empty-slot highlight matches the pair (current faction, slot number); an equipped
        /// character is highlighted when its description id matches the drop team slot highlight.
        /// Only the first matching character is lit: if slots 1 and 3 both match, slot 1 gets true,
        /// hasHighlight becomes true, and slot 3 gets false.
        /// </summary>
        private void UpdateCharactersHighlight()
        {
            Faction faction = _factionService.CurrentFaction.Value;
            PlayerDropTeam dropTeam = _playerStateManager.PlayerState.DropTeams.GetDropTeam(faction);
            bool hasHighlight = false;

            foreach (PlayerDropTeamSlot dropTeamSlot in dropTeam.Slots)
            {
                SlotNumber slotNumber = SlotNumber.FromIndex(dropTeamSlot.Index);
                _hangarScreen.SlotsTitlesController.SetHighlightForSlot(
                    slotNumber, 
                    _highlightController.DropTeamEmptySlot.Value.Is((_factionService.CurrentFaction.Value, slotNumber.Number)));
                if (dropTeamSlot.TryGetEquipment(out ItemId itemId))
                {
                    Character character = _playerStateManager.PlayerState.Characters.GetCharacter(itemId);
                    bool highLightCharacter = !hasHighlight && _highlightController.DropTeamSlot.Value.Is(character.Description.Id.Value);
                    _hangarScreen.SlotsTitlesController.SetHighlightForCharacter(slotNumber, highLightCharacter);
                    hasHighlight |= highLightCharacter;
                }
            }
        }

        /// <summary>
        /// Returns early when no screen is open, so a second call has no effect.
        /// </summary>
        private void CloseDialog()
        {
            if (_hangarScreen == null)
            {
                return;
            }

            _hangarScreen.Close();
            _hangarScreen = null;
        }
        
        /// <summary>
        /// Handles scene clicks and slot titles for the outer state. Its constructor injects three
        /// nested states from the container, registers them in a private Fsm and starts in
        /// OverviewDropTeam; the nested states reach the outer state's fields through _state.
        /// </summary>
        private class HangarSlotHandler : IDisposable
        {
            private readonly InteractableGroup _interactableGroup;
            private readonly ISoundService _soundService;
            private readonly HangarDropTeamOverviewState _state;

            private Fsm _fsm;

            /// <summary>
            /// Raised by TryHandleInput and listened to only by OverviewDropTeam, which turns them
            /// into transitions to the purchase or confirmation state.
            /// </summary>
            private readonly GameEvent<GameEventPairtArgs<SlotNumber, Price>> OnBuySlotRequest = new();
            private readonly GameEvent<GameEventArgs> OnNotAvailableCharactersRequest = new();

            public HangarSlotHandler(DiContainer container, HangarDropTeamOverviewState state, 
                InteractableGroup interactableGroup, ISoundService soundService)
            {
                _state = state;
                _interactableGroup = interactableGroup;
                _soundService = soundService;
                _fsm = new Fsm();

                OverviewDropTeam dropTeamState = new OverviewDropTeam(this);
                container.Inject(dropTeamState);
                _fsm.RegistryState(dropTeamState);

                SlotPurchase purchaseState = new SlotPurchase(this);
                container.Inject(purchaseState);
                _fsm.RegistryState(purchaseState);

                ConfirmationDialogState messageState = new(this);
                container.Inject(messageState);
                _fsm.RegistryState(messageState);

                _fsm.Start<OverviewDropTeam>();
            }

            public void Dispose()
            {
                _fsm.Stop();
                _fsm = null;
            }

            /// <summary>
            /// Called once per frame by OverviewDropTeam, so clicks are only read while no dialog
            /// state is active. A left-button press is resolved against the interactable group, and
            /// a character hit takes precedence over a slot hit.
            /// </summary>
            private void TryHandleInput()
            {
                if (_state._blockInput)
                {
                    return;
                }

                if (!Input.GetMouseButtonDown(0))
                {
                    return;
                }

                // Selecting a character stores its slot and item id in the hangar model and
                // switches the outer state to the selected-character state.
                if (_interactableGroup.GetSelectedEntity("character",
                        out _,
                        out MetaViewEntity characterEntity))
                {
                    SlotContainer slotsContainer =
                        characterEntity.GetComponent<SlotContainer>();
                    ItemIdContainer id = characterEntity.GetComponent<ItemIdContainer>();
                    _state._hangarModel.ChangeSelectedCharacter(slotsContainer.Slot, id.Id);
                    _soundService.SendUISoundEvent(UISoundEventTypes.GenericButton);
                    _state.ChangeState<HangarOverviewSelectedCharacterState>();
                }
                else if (_interactableGroup.GetSelectedEntity("slot",
                             out _,
                             out MetaViewEntity slotEntity))
                {
                    _soundService.SendUISoundEvent(UISoundEventTypes.GenericButton);
                    SlotContainer slot = slotEntity.GetComponent<SlotContainer>();
                    Faction faction = _state._factionService.CurrentFaction.Value;
                    JasPlayer player = _state._playerStateManager.PlayerState;
                    JasUnlocker unlocker = new JasUnlocker(player);
                    IReadOnlyList<PlayerDropTeamSlot> allDropTeamSlots = player.DropTeams.GetSlots(faction);
                    PlayerDropTeamSlot dropTeamSlot = player.DropTeams.GetSlot(faction, slot.Slot.Index);
                    // A locked slot starts a purchase only when it is the faction's first locked
                    // slot and its highest-priority locked requirement is a price; a lock by
                    // account or faction level does nothing on click. Example: with slots [open,
                    // locked by price, locked by price], clicking the second dispatches a buy
                    // request and clicking the third does nothing.
                    if (dropTeamSlot.IsLocked(unlocker))
                    {
                        if (ShowSlotUnlockCondition(allDropTeamSlots, dropTeamSlot, unlocker))
                        {
                            if (GetRequirementPriority(
                                        dropTeamSlot.Description.Requirements.Entries, 
                                        unlocker) is PriceRequirement priceRequirement)
                            {
                                OnBuySlotRequest.Dispatch(this,
                                    new GameEventPairtArgs<SlotNumber, Price>(slot.Slot, priceRequirement.Value));
                            }
                        }
                    }
                    else
                    {
                        // Only empty unlocked slots react; clicking an unlocked, occupied slot
                        // does nothing here.
                        if (!dropTeamSlot.TryGetEquipment(out _))
                        {
                            // With no character available to equip, the not-available dialog is
                            // requested instead of opening the character picker.
                            if (!NonAssignedSlotUtils.HasAvailableForEquipCharacters(_state._playerStateManager, faction, true))
                            {
                                OnNotAvailableCharactersRequest.Dispatch(this, GameEventArgs.Empty);
                                return;
                            }
                            
                            // Stores the slot with a null character id, then switches to the
                            // character-change state, passing this state's type as its data.
                            _state._hangarModel.ChangeSelectedCharacter(slot.Slot, null);
                            _state.ChangeState<HangarChangeCharacterState, Type>(typeof(HangarDropTeamOverviewState));
                        }
                    }
                }
            }

            /// <summary>
            /// Only the slot's title is dropped; the view argument is not used.
            /// </summary>
            public void HandleRemoveEntity(SlotNumber slot, MetaViewEntity view)
            {
                _state._hangarScreen.SlotsTitlesController.RemoveTitle(slot);
            }

            public void RemoveAllEntities()
            {
                _state._hangarScreen.SlotsTitlesController.RemoveAll();
            }

            /// <summary>
            /// Adds the titles for one view entity. A "slot" entity gets a lock-requirement title
            /// if it is the current faction's first locked slot, or an available-slot title if it
            /// is unlocked and empty; other slots get none. The "character" tag is checked
            /// separately, so one entity can receive both kinds of title.
            /// </summary>
            public void HandleCreateHangarEntity(SlotNumber slot, MetaViewEntity view)
            {
                Faction faction = _state._factionService.CurrentFaction.Value;
                JasPlayer player = _state._playerStateManager.PlayerState;
                JasUnlocker unlocker = new JasUnlocker(player);
                TagsContainer viewTags = view.GetComponent<TagsContainer>();
                bool isSlot = viewTags.tags.Contains("slot");

                IReadOnlyList<PlayerDropTeamSlot> allDropTeams = player.DropTeams.GetSlots(faction);
                if (isSlot)
                {
                    PlayerDropTeamSlot playerDropTeamSlot = player.DropTeams
                        .GetSlot(faction, slot.Index);
                    if (playerDropTeamSlot.IsLocked(unlocker))
                    {
                        if (ShowSlotUnlockCondition(allDropTeams, playerDropTeamSlot, unlocker))
                        {
                            IRequirement requirement = GetRequirementPriority(
                                playerDropTeamSlot.Description.Requirements.Entries,
                                unlocker);

                            // The title shows the highest-priority locked requirement together
                            // with the player's wallet.
                            _state._hangarScreen.SlotsTitlesController
                                .AddLockRequirement(requirement, player.Wallet, view);
                        }
                    }
                    else
                    {
                        if (!playerDropTeamSlot.TryGetEquipment(out _))
                        {
                            _state._hangarScreen.SlotsTitlesController
                                .AddAvailableSlot(view);
                        }
                    }
                }
                
                if (viewTags.tags.Contains("character"))
                {
                    // The character title is attached to the view the hangar service holds for
                    // this slot, looked up again rather than taken from the argument.
                    Character character = player.Characters.GetCharacter(view.Id);
                    MetaViewEntity viewBySlot = _state._hangarService.GetViewEntityBySlot(slot);
                    _state._hangarScreen.SlotsTitlesController
                        .AddCharacter(character, viewBySlot, _state._playerStateManager.HasRent());
                }
            }

            /// <summary>
            /// Returns the first locked account-level requirement, else the first locked
            /// faction-level one, else the first locked price. A slot locked by both a faction
            /// level and a price therefore yields the faction-level requirement. If none of the
            /// three types is locked it throws; both callers reach it only after IsLocked returned
            /// true.
            /// </summary>
            private IRequirement GetRequirementPriority(IReadOnlyList<IRequirement> requirements,
                IUnlocker unlocker)
            {
                if (TryGetLockedTypedRequirement<AccountLevelRequirement>(requirements, unlocker, out var request))
                {
                    return request;
                }

                if (TryGetLockedTypedRequirement<FactionLevelRequirement>(requirements, unlocker, out request))
                {
                    return request;
                }

                if (TryGetLockedTypedRequirement<PriceRequirement>(requirements, unlocker, out request))
                {
                    return request;
                }


                throw new Exception($"{this}. Not found requirement");
            }
            
            /// <summary>
            /// Returns the first entry of type T that the unlocker still reports locked; entries of
            /// other types or already met are skipped, and an empty list gives false with a null
            /// result.
            /// </summary>
            private bool TryGetLockedTypedRequirement<T>(IReadOnlyList<IRequirement> requirements,
                IUnlocker unlocker, out IRequirement result) where T : IRequirement
            {
                foreach (IRequirement requirement in requirements)
                {
                    if (requirement is T typedRequirement)
                    {
                        if (unlocker.IsLocked(typedRequirement))
                        {
                            result = requirement;
                            return true;
                        }
                    }
                }

                result = null;
                return false;
            }

            /// <summary>
            /// True only when the given slot is the first locked slot in list order. For slots
            /// [open, A locked, B locked] it returns true for A and false for B; when no slot is
            /// locked it returns false.
            /// </summary>
            private bool ShowSlotUnlockCondition(IReadOnlyList<PlayerDropTeamSlot> slots,
                PlayerDropTeamSlot slot,
                IUnlocker unlocker)
            {
                foreach (PlayerDropTeamSlot playerDropTeamSlot in slots)
                {
                    if (playerDropTeamSlot.IsLocked(unlocker))
                    {
                        return playerDropTeamSlot == slot;
                    }
                }
                
                return false;
            }

            /// <summary>
            /// Default nested state: listens for the handler's buy and not-available events and
            /// runs a coroutine that calls TryHandleInput every frame.
            /// </summary>
            private class OverviewDropTeam : BaseState
            {
                [Inject] private readonly IProcessAggregator _processAggregator;
                private readonly HangarSlotHandler _hangarSlotHandler;

                public OverviewDropTeam(HangarSlotHandler hangarSlotHandler)
                {
                    _hangarSlotHandler = hangarSlotHandler;
                }

                protected override void CustomEnter()
                {
                    base.CustomEnter();
                    SubscribeAggregator.ListenEvent(
                        _hangarSlotHandler.OnBuySlotRequest,
                        HandleReceiveBuySlotRequest);
                    SubscribeAggregator.ListenEvent(
                        _hangarSlotHandler.OnNotAvailableCharactersRequest,
                        HandleReceiveNotAvailableCharacters);
                    // The loop never ends on its own; it relies on the UnInit call in CustomExit.
                    _processAggregator.RegisterIEnumerateProcessor(Process());
                }

                private void HandleReceiveNotAvailableCharacters(object sender, GameEventArgs args)
                {
                    this.ChangeState<ConfirmationDialogState, string>(
                        ConfirmationDialogState.CaseNotAvailableCharacters);
                }

                /// <summary>
                /// Passes the slot and price as state data, which SlotPurchase reads before
                /// building its dialog.
                /// </summary>
                private void HandleReceiveBuySlotRequest(object sender, GameEventPairtArgs<SlotNumber, Price> args)
                {
                    this.ChangeState<SlotPurchase, KeyValuePair<SlotNumber, Price>>(
                        new KeyValuePair<SlotNumber, Price>(args.Key, args.Value));
                }

                /// <summary>
                /// Yielding null resumes the loop on the next frame.
                /// </summary>
                private IEnumerator Process()
                {
                    while (true)
                    {
                        _hangarSlotHandler.TryHandleInput();
                        yield return null;
                    }
                }

                protected override void CustomExit()
                {
                    base.CustomExit();
                    _processAggregator.UnInit();
                }
            }

            /// <summary>
            /// Shows the slot unlock dialog for the slot and price given through SetStateData; the
            /// data must be set before entry because CreateDialog reads _price.
            /// </summary>
            private class SlotPurchase : BaseState, IStateDataReceiver<KeyValuePair<SlotNumber, Price>>
            {
                [Inject] private readonly FactionViewService _factionViewService;
                [Inject] private readonly IGuiManager _guiManager;
                [Inject] private readonly IHangarViewService _hangarService;
                [Inject] private readonly IPlayerManagerHighLevel _playerManager;
                [Inject] private readonly IProcessAggregator _processAggregator;
                private readonly HangarSlotHandler _hangarSlotHandler;

                private GuiControllerBuyAuxiliaryItemDialog _dialog;
                private Price _price;
                private SlotNumber _slot;

                public SlotPurchase(HangarSlotHandler hangarSlotHandler)
                {
                    _hangarSlotHandler = hangarSlotHandler;
                }

                public void SetStateData(KeyValuePair<SlotNumber, Price> data)
                {
                    _price = data.Value;
                    _slot = data.Key;
                }

                protected override void CustomEnter()
                {
                    base.CustomEnter();
                    CreateDialog();
                }

                protected override void CustomExit()
                {
                    base.CustomExit();
                    _processAggregator.UnInit();
                    _dialog?.Close();
                    _dialog = null;
                }

                private void CreateDialog()
                {
                    _dialog = _guiManager.CreateDialog<GuiControllerBuyAuxiliaryItemDialog,
                        GuiComponentedView, Core.Components.ModelsComponentContainer>(
                        GuiMap.BuyAuxiliaryItemDialog,
                        ShowDialogOptions.DefaultDialogOption,
                        "lobbyResourcesContext");

                    // The dialog is told up front whether the wallet can cover the price.
                    bool canWithdraw = _playerManager.Wallet.CanWithdraw(_price);
                    _dialog.Sync(
                        canWithdraw,
                        _price,
                        "hangar_unlocking_character_slot_pop_up_title",
                        "hangar_unlocking_character_slot_pop_up_description");
                    SubscribeAggregator.ListenEvent(_dialog.OnClickCancel, HandleCancel);
                    SubscribeAggregator.ListenEvent(_dialog.OnClickPurchase,
                        HandlePurchase);
                    SubscribeAggregator.ListenEvent(_dialog.OnClickGetCurrency,
                        HandleClickGetCurrency);
                }

                /// <summary>
                /// Guarded by _blockInput like the other buttons, so nothing happens while the
                /// unlock command is pending.
                /// </summary>
                private void HandleClickGetCurrency(object sender, GameEventArgs args)
                {
                    if (_hangarSlotHandler._state._blockInput)
                    {
                        return;
                    }

                    this.ChangeState<ConfirmationDialogState, string>(
                        ConfirmationDialogState.CaseNotEnoughMoney);
                }

                /// <summary>
                /// The shared flag is set before the command starts, so repeated Purchase clicks,
                /// Cancel, Get Currency and scene clicks are all ignored until BuyProcess clears
                /// it.
                /// </summary>
                private void HandlePurchase(object sender, GameEventArgs args)
                {
                    if (_hangarSlotHandler._state._blockInput)
                    {
                        return;
                    }

                    _hangarSlotHandler._state._blockInput = true;
                    _processAggregator.RegisterIEnumerateProcessor(BuyProcess());
                }

                /// <summary>
                /// Sends UnlockDropTeamSlotCommand for the current faction and the slot index, then
                /// waits for the task. The block is lifted once the wait ends; only on success is
                /// the slot refreshed and the state returned to the overview, otherwise the dialog
                /// stays open for another try or a cancel.
                /// </summary>
                private IEnumerator BuyProcess()
                {
                    Faction faction = _factionViewService.CurrentFaction.Value;
                    UnlockDropTeamSlotCommand command = new UnlockDropTeamSlotCommand(faction, _slot.Index);
                    Task<JasPlayer> task = _playerManager.ExecuteCommand(command, false, false);
                    yield return task.WaitWithCoroutine();

                    _hangarSlotHandler._state._blockInput = false;
                    if (task.IsCompletedSuccessfully)
                    {
                        // The hangar service refreshes the bought slot's views first, and
                        // UpdateSlots then rebuilds all titles from the refreshed entities.
                        _hangarService.UpdateSlot(_playerManager.PlayerState, faction, _slot);
                        _hangarSlotHandler._state.UpdateSlots();
                        ChangeState<OverviewDropTeam>();
                    }
                }

                private void HandleCancel(object sender, GameEventArgs args)
                {
                    if (_hangarSlotHandler._state._blockInput)
                    {
                        return;
                    }

                    ChangeState<OverviewDropTeam>();
                }
            }

            /// <summary>
            /// Shows one of two double-button dialogs chosen by the case key given through
            /// SetStateData. Each StateConfig names the dialog view and the handlers for button 1
            /// and button 2; the dialog's cancel always returns to OverviewDropTeam.
            /// </summary>
            private class ConfirmationDialogState : BaseState, IStateDataReceiver<string>
            {
                [Inject] private readonly IGuiManager _guiManager;
                private readonly HangarSlotHandler _hangarSlotHandler;

                private GuiControllerCommonDoubleButtonDialog _dialog;

                public const string CaseNotEnoughMoney = "notEnoughMoneyCase";
                public const string CaseNotAvailableCharacters = "notAvailableCharactersCase";

                private readonly Dictionary<string, StateConfig> _caseHandlers;
                private string _case;

                public ConfirmationDialogState(HangarSlotHandler hangarSlotHandler)
                {
                    _hangarSlotHandler = hangarSlotHandler;
                    _caseHandlers = new Dictionary<string, StateConfig>();
                    // Not enough money: button 1 raises the outer quests request and button 2 the
                    // store request.
                    _caseHandlers[CaseNotEnoughMoney] = new StateConfig(
                        GuiMap.BuySlotNavigationDialog,
                        ToQuests,
                        ToStore);
                    // No characters available: button 1 returns to the overview and button 2
                    // raises the armory request.
                    _caseHandlers[CaseNotAvailableCharacters] = new StateConfig(
                        GuiMap.NotAvailableCharactersDialog,
                        Cancel,
                        ToArmory);
                }

                protected override void CustomEnter()
                {
                    base.CustomEnter();
                    CreateDialog();
                }

                protected override void CustomExit()
                {
                    base.CustomExit();
                    _dialog?.Close();
                    _dialog = null;
                    // Cleared so every entry depends on a fresh SetStateData; a key other than the
                    // two case constants makes the lookup in CreateDialog throw
                    // KeyNotFoundException.
                    _case = string.Empty;
                }

                private void CreateDialog()
                {
                    var config = _caseHandlers[_case];
                    _dialog = _guiManager.CreateDialog<GuiControllerCommonDoubleButtonDialog,
                        GuiComponentedView, Core.Components.ModelsComponentContainer>(
                        config.DialogDescription,
                        ShowDialogOptions.DefaultDialogOption,
                        "lobbyResourcesContext");

                    SubscribeAggregator.ListenEvent(
                        _dialog.OnClickButton1, 
                        config.Handler1);
                    SubscribeAggregator.ListenEvent(
                        _dialog.OnClickButton2, 
                        config.Handler2);
                    SubscribeAggregator.ListenEvent(
                        _dialog.OnClickCancel, 
                        Cancel);
                }
                /// <summary>
                /// Pairs a dialog view with its two button handlers; built once per case in the
                /// constructor.
                /// </summary>
                private struct StateConfig
                {
                    public readonly ViewDescription DialogDescription;
                    public readonly MessageHandler<GameEventArgs> Handler1;
                    public readonly MessageHandler<GameEventArgs> Handler2;

                    public StateConfig(ViewDescription viewDescription, MessageHandler<GameEventArgs> handler1, MessageHandler<GameEventArgs> handler2)
                    {
                        DialogDescription = viewDescription;
                        Handler1 = handler1;
                        Handler2 = handler2;
                    }
                }

                /// <summary>
                /// The navigation handlers only raise the outer state's events, with this nested
                /// state as sender; they do not change the nested state themselves.
                /// </summary>
                private void ToStore(object sender, GameEventArgs args)
                {
                    _hangarSlotHandler._state.OnToStoreRequest.Dispatch(this, args);
                }

                private void ToArmory(object sender, GameEventArgs args)
                {
                    _hangarSlotHandler._state.OnToArmoryRequest.Dispatch(this, args);
                }

                /// <summary>
                /// Used both for the dialog's cancel and as button 1 of the not-available case.
                /// </summary>
                private void Cancel(object sender, GameEventArgs args)
                {
                    ChangeState<OverviewDropTeam>();
                }

                private void ToQuests(object sender, GameEventArgs args)
                {
                    _hangarSlotHandler._state.OnToQuestsRequest.Dispatch(this, args);
                }

                /// <summary>
                /// Must be one of CaseNotEnoughMoney or CaseNotAvailableCharacters.
                /// </summary>
                public void SetStateData(string data)
                {
                    _case = data;
                }
            }
        }
    }
}
