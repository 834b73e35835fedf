/*
 * Builds a debug list of a fixed set of players where each row shows whether that player is in the
 * current squad and whether they are ready. Row toggles and an add-player form raise events; the
 * class does not change the squad itself. Initialization registers the view components, takes a
 * snapshot of squad membership into _members, then builds one row per player. UpdatePlayers also
 * runs on every ChangeActive. It refreshes that snapshot, adds rows for players that have none,
 * and rewrites every row's toggles. In this class toggle values are set only from the snapshot,
 * and every listener, including the per-row ones, goes through one SubscribeAggregator that
 * CustomUninit unsubscribes.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Jas.Shared.Network;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.Squads.Debug
{
    public sealed class PlayersListSquadsDebugComponent : SquadDebugState
    {
        [Inject] private ISquadManager _squadManager;
        [Inject] private EmptySquadProvider _emptySquadProvider;
        
        /// <summary>
        /// Keys under which each row registers its components; CreateNewPlayer registers them and
        /// UpdatePlayer looks them up, so both must use the same names.
        /// </summary>
        private const string PlayerIdTextComponentName = "id";
        private const string PlayerNameTextComponentName = "name";
        private const string PlayerInSquadToggleComponentName = "inSquadToggle";
        private const string PlayerIsReadyToggleComponentName = "isReadyToggle";
        private const string PlayerIsReadyInteractableComponentName = "isReadyInteractable";
        
        /// <summary>
        /// Players shown by the list, fixed at construction; rows are keyed by each player's
        /// Id.Value.
        /// </summary>
        private readonly IReadOnlyList<MetaPlayerModel> _players;
        
        private ModelTextInputComponent _idInput;
        private ModelTextInputComponent _nameInput;
        private ModelComponentDictionaryComponentsContainer _playersContainer;
        private ISquad _squad;
        /// <summary>
        /// Snapshot of the current squad's members keyed by PlayerId and refilled by UpdateSquad;
        /// UpdatePlayer reads in-squad and ready state only from here.
        /// </summary>
        private Dictionary<PlayerId, ISquadMember> _members = new();
        private ModelComponentBool _loadingPanelComponent;
        private readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();
        
        public GameEvent<GameEventPairtArgs<string, string>> OnAddPlayerClick { get; } = new();
        public GameEvent<GameEventSimpleArg<PlayerId>> OnInvitePlayer { get; } = new();
        public GameEvent<GameEventSimpleArg<PlayerId>> OnKickPlayer { get; } = new();
        public GameEvent<GameEventPairtArgs<PlayerId, bool>> OnChangeIsReady { get; } = new();

        public PlayersListSquadsDebugComponent(IReadOnlyList<MetaPlayerModel> players)
        {
            _players = players;
        }

        protected override void CustomInit()
        {
            base.CustomInit();

            ModelsComponentContainer component = Model.ComponentContainer.Value;
            ModelComponentClicked addPlayerButton = component.RegistryComponent("addPlayerButton", new ModelComponentClicked());
            _subscribeAggregator.ListenEvent(addPlayerButton.OnEvent, HandleAddPlayerClick);

            _idInput = component.RegistryComponent("idInput", new ModelTextInputComponent());
            _nameInput = component.RegistryComponent("nameInput", new ModelTextInputComponent());
            _loadingPanelComponent = component.RegistryComponent("loadingPanel", new ModelComponentBool());
            // Each intent copies the typed text into the input's Text, so HandleAddPlayerClick
            // reads the latest values.
            _subscribeAggregator.ListenEvent(_idInput.IntentTextChange, HandleIdInputChange);
            _subscribeAggregator.ListenEvent(_nameInput.IntentTextChange, HandleNameInputChange);
            _playersContainer = component.RegistryComponent("players", new ModelComponentDictionaryComponentsContainer());

            // The membership snapshot is filled before the rows are updated below; with the
            // initial empty dictionary every row would show as out of the squad.
            UpdateSquad();
            // Rows are rebuilt from scratch here, and each row is created before it is updated
            // because UpdatePlayer requires the row to exist.
            _playersContainer.Model.Clear();
            foreach (MetaPlayerModel player in _players)
            {
                CreateNewPlayer(player);
                UpdatePlayer(player);
            }
        }

        private void UpdateSquad()
        {
            // Without a current squad the snapshot is taken from the provider's empty squad, so
            // membership is read from that squad instead.
            _squad = _squadManager.TryGetCurrentSquad(out Squad squad) ? squad : _emptySquadProvider.EmptySquad;
            _squad.GetMembersTo(ref _members);
        }

        private void HandleIdInputChange(object sender, GameEventSimpleArg<string> args)
        {
            _idInput.Text.Value = args.Value;
        }

        private void HandleNameInputChange(object sender, GameEventSimpleArg<string> args)
        {
            _nameInput.Text.Value = args.Value;
        }

        public override void ChangeActive(bool isActive)
        {
            // Rows are refreshed on every call, whether the panel is being shown or hidden.
            base.ChangeActive(isActive);
            UpdatePlayers();
        }

        public void UpdatePlayers()
        {
            UpdateSquad();
            foreach (MetaPlayerModel player in _players)
            {
                // Only players without a row get one here; existing rows keep their components and
                // listeners and are only updated.
                if (!_playersContainer.Model.ContainsKey(player.Id.Value))
                {
                    CreateNewPlayer(player);
                }

                UpdatePlayer(player);
            }
        }
        
        public void SetLoading(bool isActive)
        {
            _loadingPanelComponent.Value.Value = isActive;
        }

        private void CreateNewPlayer(MetaPlayerModel player)
        {
            ModelsComponentContainer container = new ModelsComponentContainer();
            // The row is added before its components are registered, under the id's Value, which
            // is the key UpdatePlayers and UpdatePlayer look up.
            _playersContainer.Model.Add(player.Id.Value, container);
            
            ModelComponentText id = container.RegistryComponent(PlayerIdTextComponentName, new ModelComponentText());
            id.Text.Value = player.Id.Value;
            ModelComponentText name = container.RegistryComponent(PlayerNameTextComponentName, new ModelComponentText());
            name.Text.Value = player.Name;

            ModelToggleInputComponent inSquadToggle = container.RegistryComponent(PlayerInSquadToggleComponentName, new ModelToggleInputComponent());
            // The lambda captures this player, so each row's toggle reports its own player; the
            // toggle's value itself is not changed here.
            _subscribeAggregator.ListenEvent(inSquadToggle.IntentToggleChanged, (_,  isOn) => HandleInSquadToggleChanged(player, isOn.Value));
            
            ModelToggleInputComponent isReadyToggle = container.RegistryComponent(PlayerIsReadyToggleComponentName, new ModelToggleInputComponent());
            _subscribeAggregator.ListenEvent(isReadyToggle.IntentToggleChanged, (_,  isOn) => HandleIsReadyToggleChanged(player, isOn.Value));
            
            // UpdatePlayer sets this flag equal to the in-squad state on every update.
            container.RegistryComponent(PlayerIsReadyInteractableComponentName, new ModelComponentBool());
        }

        private void HandleInSquadToggleChanged(MetaPlayerModel player, bool isOn)
        {
            // Turning the toggle on raises an invite and turning it off raises a kick; the squad
            // and the snapshot are left untouched until the next UpdatePlayers.
            if (isOn)
            {
                OnInvitePlayer?.Dispatch(this, new GameEventSimpleArg<PlayerId>(player.Id));
                return;
            }
            
            OnKickPlayer?.Dispatch(this, new GameEventSimpleArg<PlayerId>(player.Id));
        }
        
        private void HandleIsReadyToggleChanged(MetaPlayerModel player, bool isOn)
        {
            OnChangeIsReady?.Dispatch(this, new GameEventPairtArgs<PlayerId, bool>(player.Id, isOn));
        }

        private void UpdatePlayer(MetaPlayerModel player)
        {
            // CreateNewPlayer must have run for this player first, otherwise JasException is
            // thrown.
            if (!_playersContainer.Model.TryGetValue(player.Id.Value, out ModelsComponentContainer view))
            {
                throw new JasException($"Requested player update in {typeof(PlayersListSquadsDebugComponent)} but player doesn't exist");
            }
            
            var inSquadToggle = view.Get<ModelToggleInputComponent>(PlayerInSquadToggleComponentName);
            var isReadyToggle = view.Get<ModelToggleInputComponent>(PlayerIsReadyToggleComponentName);
            var isReadyInteractable = view.Get<ModelComponentBool>(PlayerIsReadyInteractableComponentName);

            bool isPlayerInSquad = _members.ContainsKey(player.Id);
            inSquadToggle.Value.Value = isPlayerInSquad;
            // Ready is true only when the player is a member whose IsReadyToBattle is set;
            // non-members always show false. Example: a member who is not ready shows in-squad on,
            // ready off, ready-interactable on.
            isReadyToggle.Value.Value = _members.TryGetValue(player.Id, out ISquadMember? squadPlayer) && squadPlayer.IsReadyToBattle;
            isReadyInteractable.Value.Value = isPlayerInSquad;
        }
        
        private void HandleAddPlayerClick(object sender, GameEventArgs args)
        {
            // Sends the id first and the name second, taken from whatever the two inputs currently
            // hold.
            OnAddPlayerClick?.Dispatch(this, new GameEventPairtArgs<string, string>(_idInput.Text.Value, _nameInput.Text.Value));
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Drops every listener registered through the aggregator, including the per-row toggle
            // listeners added by CreateNewPlayer.
            _subscribeAggregator.Unsubscribe();
        }
    }
}
