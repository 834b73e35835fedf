/*
 * Provides a debug dialog that drives squad lobby operations through a test gateway transport. The
 * dialog registers four state sub-controllers, each derived from SquadDebugState, into an inner
 * component container. SelectState keeps exactly one of them active, and every state's back button
 * returns to the command selector. Squad creation and invites read player ids from text inputs.
 * The players-list state shares the seeded _players list. Its invite, kick and ready actions call
 * the gateway's lobby API, show a loading flag, wait one fixed second, and then refresh the list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.Squads.Debug;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.TestKit;
using Zenject;

namespace Talvitec.Jas.Client.UI.Squads
{
    public sealed class GuiControllerSquadDebugDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private readonly ISquadManager _squadManager;
        [Inject] private readonly SquadsSettings _squadsSettings;
        [Inject] private readonly TestKitGatewayTransport _lobbyTestGateway;
        
        /// <summary>
        /// Holds the state sub-controllers; it must be created before any RegistryState call,
        /// because RegistryState registers into it.
        /// </summary>
        private GuiControllersComponentContainer _controllersComponentContainer;

        /// <summary>
        /// Stays null until the first SelectState call at the end of CustomInit, which is why
        /// SelectState uses a null-conditional on the previous state.
        /// </summary>
        private SquadDebugState _currentActiveState;

        private CreateSquadDebugComponent _createSquadState;
        private SelectCommandDebugComponent _selectCommandState;
        private SendSquadInviteDebugComponent _sendSquadInviteState;
        private PlayersListSquadsDebugComponent _playersListState;
        
        protected override void CustomInit()
        {
            base.CustomInit();

            // Seeding runs before the players-list state is constructed, because that state is
            // handed the same _players field.
            CreateFakePlayers();
            
            // The inner container has to exist before the RegistryState calls below, which
            // register into it.
            _controllersComponentContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            _selectCommandState = RegistryState<SelectCommandDebugComponent>("stateSelectAction", new SelectCommandDebugComponent());
            // These lambdas read _createSquadState, _sendSquadInviteState and _playersListState
            // when a click fires, not now. By then the lines below have assigned those fields.
            SubscribeAggregator.ListenEvent(_selectCommandState.OnCreateSquadClick, (_, _) => SelectState(_createSquadState));
            SubscribeAggregator.ListenEvent(_selectCommandState.OnSendInviteClick, (_, _) => SelectState(_sendSquadInviteState));
            SubscribeAggregator.ListenEvent(_selectCommandState.OnPlayersListClick, (_, _) => SelectState(_playersListState));

            _createSquadState = RegistryState<CreateSquadDebugComponent>("stateCreateSquad", new CreateSquadDebugComponent());
            SubscribeAggregator.ListenEvent(_createSquadState.OnCreateSquadClick, CreateSquad);

            _sendSquadInviteState = RegistryState<SendSquadInviteDebugComponent>("stateSendInvite", new SendSquadInviteDebugComponent());
            SubscribeAggregator.ListenEvent(_sendSquadInviteState.OnSendClick, SendInviteToSquad);

            // HandleAddPlayer adds to this same _players field and then calls UpdatePlayers on
            // this state.
            _playersListState = RegistryState<PlayersListSquadsDebugComponent>("playersList", new PlayersListSquadsDebugComponent(_players));
            SubscribeAggregator.ListenEvent(_playersListState.OnAddPlayerClick, HandleAddPlayer);
            SubscribeAggregator.ListenEvent(_playersListState.OnInvitePlayer, HandleInvitePlayer);
            SubscribeAggregator.ListenEvent(_playersListState.OnKickPlayer, HandleKickPlayer);
            SubscribeAggregator.ListenEvent(_playersListState.OnChangeIsReady, HandleChangeIsReady);
            
            
            var buttonCloseComponent = ViewModel.RegistryComponent<ModelComponentClicked>("buttonClose", new ModelComponentClicked());
            SubscribeAggregator.ListenEvent(buttonCloseComponent.OnEvent, (_, _) => Close());
            
            // The dialog opens on the command selector, and this also deactivates nothing since no
            // state is active yet.
            SelectState(_selectCommandState);
        }

        private void CreateFakePlayers()
        {
            // If the list already has entries, seeding is skipped, so the five players are not
            // added twice.
            if (_players.Count != 0)
                return;
            _players.Add(new MetaPlayerModel(new PlayerId("1"), "RedRex", true));
            _players.Add(new MetaPlayerModel(new PlayerId("2"), "SkySea", true));
            _players.Add(new MetaPlayerModel(new PlayerId("3"), "Capibara", true));
            _players.Add(new MetaPlayerModel(new PlayerId("4"), "NoobDino", true));
            _players.Add(new MetaPlayerModel(new PlayerId("5"), "Calvados", true));

            foreach (var playerModel in _players)
            {
                // Each seeded player gets a public profile on the gateway under its own nickname.
                CrutchSetupPlayer(playerModel.Id, playerModel.Name);
            }
        }

        private void SendInviteToSquad(object sender, GameEventArgs args)
        {
            var playerSenderId = new PlayerId(_sendSquadInviteState.SenderPlayerId);
            var playerTargetId = new PlayerId(_sendSquadInviteState.TargetPlayerId);

            // Neither call passes a name, so both profiles are created with the default name built
            // in CrutchSetupPlayer.
            CrutchSetupPlayer(playerSenderId);
            CrutchSetupPlayer(playerTargetId);
            
            Log.I($"Send invite to squad. SenderId: {playerSenderId}, targetId: {playerTargetId}");
            _lobbyTestGateway.LobbyExternalApi.InvitePlayer(playerSenderId, playerTargetId);
        }

        private void CreateSquad(object sender, GameEventArgs args)
        {
            var playerSenderId = new PlayerId(_createSquadState.OwnerPlayerId);
            
            CrutchSetupPlayer(playerSenderId);
            Log.I($"Create squad. OwnerId: {playerSenderId}");
            // Creates the squad for the typed owner id with two empty bundles and a capacity taken
            // from the MaxMembers setting.
            _lobbyTestGateway.LobbyExternalApi.Create(playerSenderId, new Bundle(), new Bundle(), _squadsSettings.MaxMembers);
        }
        
        private void HandleAddPlayer(object sender, GameEventPairtArgs<string, string> args)
        {
            var playerId = new PlayerId(args.Key);
            var name = args.Value;
            _players.Add(new MetaPlayerModel(playerId, name, true));
            // Registers the gateway profile under the entered name before refreshing the list
            // view.
            CrutchSetupPlayer(playerId, name);
            _playersListState.UpdatePlayers();
        }

        /// <summary>
        /// If the local player has no squad, one is created and awaited first. The target id then
        /// joins through the gateway's Join. Join is not awaited, so the one-second delay is what
        /// gives it time before the list refreshes.
        /// </summary>
        private async void HandleInvitePlayer(object sender, GameEventSimpleArg<PlayerId> args)
        {
            _playersListState.SetLoading(true);

            if (_squadManager.TryGetCurrentSquad(out _) == false)
            {
                await _squadManager.CreateSquad();
            }
            
            _lobbyTestGateway.LobbyExternalApi.Join(args.Value, new Bundle());

            await Task.Delay(TimeSpan.FromSeconds(1));
            
            _playersListState.SetLoading(false);

            _playersListState.UpdatePlayers();
        }

        private async void HandleKickPlayer(object sender, GameEventSimpleArg<PlayerId> args)
        {
            _playersListState.SetLoading(true);

            // A kick needs a current squad, because the kick is issued in the name of that squad's
            // owner id.
            if (_squadManager.TryGetCurrentSquad(out var squad) == false)
                throw new JasException($"Can't kick player {args.Value} no squad found");
            
            // Kicking is requested on behalf of the squad owner, not the local player.
            _lobbyTestGateway.LobbyExternalApi.Kick(squad.OwnerId, args.Value);
            
            await Task.Delay(TimeSpan.FromSeconds(1));

            _playersListState.SetLoading(false);

            _playersListState.UpdatePlayers();
        }

        private async void HandleChangeIsReady(object sender, GameEventPairtArgs<PlayerId, bool> args)
        {
            _playersListState.SetLoading(true);

            // Writes two member-data entries for the given player: the ready flag from the event,
            // and the ready number reset to 0.
            _lobbyTestGateway.LobbyExternalApi.SetLobbyMemberData(args.Key, new Dictionary<BundleKey, BundleValue>()
            {
                { SquadMemberDataKey.MemberReadyToBattleStatus, args.Value},
                { SquadMemberDataKey.MemberReadyToBattleNumber, 0},
            });
            
            // The gateway call is not awaited; the fixed delay is what gives it time before the
            // list is redrawn.
            await Task.Delay(TimeSpan.FromSeconds(1));

            _playersListState.SetLoading(false);

            _playersListState.UpdatePlayers();
        }

        [Obsolete("delete when the test tool stops crashing in the absence of a nickname")]
        private void CrutchSetupPlayer(PlayerId playerId, string name = null)
        {
            name ??= "Player: " + playerId.Value;
            _lobbyTestGateway.SetExternalPlayerPublicProfile(playerId,
                name, 
                true, 
                new Bundle());
        }

        /// <summary>
        /// The previous state is deactivated before the new one is activated. If state is already
        /// current, it is switched off and then on again, so it ends up active.
        /// </summary>
        private void SelectState(SquadDebugState state)
        {
            _currentActiveState?.ChangeActive(false);
            _currentActiveState = state;
            _currentActiveState.ChangeActive(true);
        }
        
        /// <summary>
        /// Every registered state gets its back button wired to HandleStateClickBack, so no state
        /// needs its own return handling.
        /// </summary>
        private T RegistryState<T>(string subComponentName, T state) where T : SquadDebugState
        {
            var stateRes = _controllersComponentContainer.RegistryComponent<T>(subComponentName, state);
            SubscribeAggregator.ListenEvent(stateRes.OnBackClick, HandleStateClickBack);
            return stateRes;        
        }
        
        private void HandleStateClickBack(object sender, GameEventArgs args)
        {
            SelectState(_selectCommandState);
        }

        private static readonly ILog Log = LogManager.Create<GuiControllerSquadDebugDialog>();
        private readonly List<MetaPlayerModel> _players = new ();
    }

    /// <summary>
    /// Turns the selector view's three buttons into public events that the dialog maps to the other
    /// states.
    /// </summary>
    public class SelectCommandDebugComponent : SquadDebugState
    {
        public GameEvent<GameEventArgs> OnCreateSquadClick { get; } = new ();
        public GameEvent<GameEventArgs> OnSendInviteClick { get; } = new ();
        public GameEvent<GameEventArgs> OnPlayersListClick { get; } = new ();

        /// <summary>
        /// This aggregator is separate from the private one in SquadDebugState; each is
        /// unsubscribed in its own class's CustomUninit.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator = new ();

        protected override void CustomInit()
        {
            base.CustomInit();

            var buttonCreateSquads = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("buttonCreateSquad", new ModelComponentClicked());
            var buttonInviteToSquad = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("buttonInviteToSquad", new ModelComponentClicked());
            var buttonPlayersList = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("playersListButton", new ModelComponentClicked());
            
            // Redispatch forwards each button's click event to the matching public event.
            _subscribeAggregator.Redispatch(buttonCreateSquads.OnEvent, OnCreateSquadClick);
            _subscribeAggregator.Redispatch(buttonInviteToSquad.OnEvent, OnSendInviteClick);
            _subscribeAggregator.Redispatch(buttonPlayersList.OnEvent, OnPlayersListClick);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
        }
    }

    public class SendSquadInviteDebugComponent : SquadDebugState
    {
        public GameEvent<GameEventArgs> OnSendClick { get; } = new ();

        /// <summary>
        /// Both ids are read from the text-input models each time they are accessed, so they return
        /// whatever the inputs currently hold.
        /// </summary>
        public string SenderPlayerId => _playerIdSenderComponent.Text.Value;
        public string TargetPlayerId =>  _playerIdTargetComponent.Text.Value;
        
        [Inject] private IPlayerManagerHighLevel _playerManager;
        
        private readonly SubscribeAggregator _subscribeAggregator = new ();
        private ModelTextInputComponent _playerIdSenderComponent;
        private ModelTextInputComponent _playerIdTargetComponent;
        

        protected override void CustomInit()
        {
            base.CustomInit();

            var buttonSend = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("buttonSendInvite", new ModelComponentClicked());
            var buttonSetMyIdSender = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("buttonSetMyIdSender", new ModelComponentClicked());
            var buttonSetMyIdTarget = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("buttonSetMyIdTarget", new ModelComponentClicked());
            _playerIdSenderComponent = Model.ComponentContainer.Value.RegistryComponent<ModelTextInputComponent>("inputSenderPlayerId", new ModelTextInputComponent());
            _playerIdTargetComponent = Model.ComponentContainer.Value.RegistryComponent<ModelTextInputComponent>("inputTargetPlayerId", new ModelTextInputComponent());

            _subscribeAggregator.Redispatch(buttonSend.OnEvent, OnSendClick);

            // The text a user enters is copied into the component's Text value, which is what
            // SenderPlayerId and TargetPlayerId read.
            _subscribeAggregator.ListenEvent(_playerIdSenderComponent.IntentTextChange, HandleInputPlayerSender);
            _subscribeAggregator.ListenEvent(_playerIdTargetComponent.IntentTextChange, HandleInputPlayerTarget);
            
            _subscribeAggregator.ListenEvent(buttonSetMyIdSender.OnEvent, (_, _) =>
            {
                // Fills the field with the local player's id, so the local player can be used as
                // sender without typing.
                _playerIdSenderComponent.Text.Value = _playerManager.PlayerState.Id.Value;
            });
            
            _subscribeAggregator.ListenEvent(buttonSetMyIdTarget.OnEvent, (_, _) =>
            {
                _playerIdTargetComponent.Text.Value = _playerManager.PlayerState.Id.Value;
            });
        }

        private void HandleInputPlayerTarget(object sender, GameEventSimpleArg<string> args)
        {
            _playerIdTargetComponent.Text.Value = args.Value;
        }

        private void HandleInputPlayerSender(object sender, GameEventSimpleArg<string> args)
        {
            _playerIdSenderComponent.Text.Value = args.Value;
        }
        
        protected override void CustomUninit()
        {
            base.CustomUninit();
            _subscribeAggregator.Unsubscribe();
        }
    }
    
    /// <summary>
    /// Base for every dialog state. Each state registers an "isActive" flag and a "backButton" in
    /// its own sub-component container, and re-raises the back click as OnBackClick.
    /// </summary>
    public abstract class SquadDebugState : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        public GameEvent<GameEventArgs> OnBackClick { get; } = new ();

        private readonly SubscribeAggregator _subscribeAggregator = new ();
        private ModelComponentBool _activeComponent;

        protected override void CustomInit()
        {
            base.CustomInit();

            _activeComponent = Model.ComponentContainer.Value.RegistryComponent<ModelComponentBool>("isActive", new ModelComponentBool());
            var buttonBack = Model.ComponentContainer.Value.RegistryComponent<ModelComponentClicked>("backButton", new ModelComponentClicked());

            // Back clicks are forwarded to OnBackClick, which RegistryState in the dialog
            // subscribes to.
            _subscribeAggregator.Redispatch(buttonBack.OnEvent, OnBackClick);
        }

        /// <summary>
        /// Writes the "isActive" flag. It relies on CustomInit having run first, since that is
        /// where _activeComponent is assigned.
        /// </summary>
        public virtual void ChangeActive(bool isActive)
        {
            _activeComponent.Value.Value = isActive;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Drops the back-button forwarding set up in CustomInit.
            _subscribeAggregator.Unsubscribe();
        }
    }
}
