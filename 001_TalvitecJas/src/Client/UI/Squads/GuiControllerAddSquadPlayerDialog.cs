/*
 * Drives a dialog for finding players and inviting them into the squad. It holds two row lists,
 * search results and recent players, plus an inner squad widget that is set to view-only. The
 * dialog neither searches nor invites by itself. The search button and invite buttons raise
 * OnSearch and OnInvitePlayer, and the owner pushes results back through SetFoundPlayers,
 * SetRecentPlayers, UpdatePlayerInviteStatus and UpdateSquadWidget. Each row carries three status
 * flags, and rows are keyed by the player's id value so a status change can reach the same player
 * in both lists. CustomInit must run before the public setters, since they use the components it
 * registers.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.Squads
{
    public sealed class GuiControllerAddSquadPlayerDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private IPlayerIconProvider _iconProvider;
        [Inject] private ISquadManager _squadManager;
        [Inject] private IPlayerManagerHighLevel _playerManager;
        [Inject] private EmptySquadProvider _emptySquadProvider;
        
        private ModelTextInputComponent _searchComponent;
        private ModelComponentDictionaryComponentsContainer _foundPlayersContainer;
        private ModelComponentDictionaryComponentsContainer _recentPlayersContainer;
        private ModelComponentBool _hasFoundPlayersComponent;
        private GuiControllerSquadWidget _squadWidget;

        public GameEvent<GameEventSimpleArg<string>> OnSearch { get; } = new();
        public GameEvent<GameEventSimpleArg<PlayerId>> OnInvitePlayer { get; } = new();

        protected override void CustomInit()
        {
            base.CustomInit();
            
            ModelComponentClicked searchButtonComponent =
                ViewModel.RegistryComponent<ModelComponentClicked>("searchButton", new ModelComponentClicked());
            SubscribeAggregator.ListenEvent(searchButtonComponent.OnEvent, OnSearchClicked);

            _searchComponent =
                ViewModel.RegistryComponent<ModelTextInputComponent>("search", new ModelTextInputComponent());
            // Starts as an empty string, which OnSearchClicked sends if nothing has been typed.
            _searchComponent.Text.Value = string.Empty;
            // The intent handler copies typed text into Text, which is what OnSearchClicked later
            // reads.
            SubscribeAggregator.ListenEvent(_searchComponent.IntentTextChange, HandleSearchFieldUpdate);
            
            _foundPlayersContainer =
                ViewModel.RegistryComponent("foundPlayersContainer", new ModelComponentDictionaryComponentsContainer());
            
            _recentPlayersContainer =
                ViewModel.RegistryComponent("recentPlayersContainer", new ModelComponentDictionaryComponentsContainer());

            // The squad widget sits in an inner controller container built on the same ViewModel
            // and is given this dialog's SubscribeAggregator.
            GuiControllersComponentContainer squadWidgetContainer =
                CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _squadWidget = squadWidgetContainer.RegistryComponent("squadWidget",
                new GuiControllerSquadWidget(_iconProvider, SubscribeAggregator));

            _hasFoundPlayersComponent =
                ViewModel.RegistryComponent("hasFoundPlayers", new ModelComponentBool());
            // Stays false until SetFoundPlayers receives at least one player.
            _hasFoundPlayersComponent.Value.Value = false;
            
            var closeButton = ViewModel.RegistryComponent("closeButton", new ModelComponentClicked());
            // The close click is redispatched as OnCloseClick, and the dialog closes by listening
            // to that same event.
            SubscribeAggregator.Redispatch(closeButton.OnEvent, OnCloseClick);
            SubscribeAggregator.ListenEvent(OnCloseClick, (_, _) => Close());
        }

        public void UpdateSquadWidget(IEnumerable<ISquadMember> members, int maxMembersCount, PlayerId leaderId, PlayerId currentPlayer)
        {
            _squadWidget.SetSquadInfo(members, maxMembersCount, leaderId, currentPlayer);
            // Every update of the squad info here also puts the widget into view-only state.
            _squadWidget.SetViewOnlyState(true);
        }

        public void SetRecentPlayers(IEnumerable<(MetaPlayerModel player, PlayerSquadStatus status)> players)
        {
            // Previous rows are removed before the new ones are added, so the list holds only this
            // call's players.
            _recentPlayersContainer.Model.Clear();
            var count = 0;
            foreach ((MetaPlayerModel player, PlayerSquadStatus status) in players)
            {
                AddPlayer(player, status, _recentPlayersContainer);
                count++;
            }

            // The count is every entry given here, whatever its status; for example three entries
            // give SetFriendsOnline(3), and an empty sequence gives 0.
            _squadWidget.SetFriendsOnline(count);
        }

        public void SetFoundPlayers(IEnumerable<(MetaPlayerModel player, PlayerSquadStatus status)> players)
        {
            _foundPlayersContainer.Model.Clear();
            var hasPlayers = false;
            foreach ((MetaPlayerModel player, PlayerSquadStatus status) in players)
            {
                AddPlayer(player, status, _foundPlayersContainer);
                hasPlayers = true;
            }

            // An empty sequence leaves the list cleared and sets the flag to false.
            _hasFoundPlayersComponent.Value.Value = hasPlayers;
        }

        public void UpdatePlayerInviteStatus(PlayerId id, PlayerSquadStatus status)
        {
            // A player may appear in both lists, so both are checked and each row found is
            // updated; an id in neither list is ignored.
            if (_foundPlayersContainer.Model.TryGetValue(id.Value, out ModelsComponentContainer foundPlayerContainer))
            {
                SetInviteStatusInContainer(status, foundPlayerContainer);
            }

            if (_recentPlayersContainer.Model.TryGetValue(id.Value, out ModelsComponentContainer recentPlayerContainer))
            {
                SetInviteStatusInContainer(status, recentPlayerContainer);
            }
        }

        private void AddPlayer(MetaPlayerModel player, PlayerSquadStatus status, ModelComponentDictionaryComponentsContainer container)
        {
            ModelsComponentContainer components = new ModelsComponentContainer();
            string playerName = player.Name;
            // Rows are keyed by the player's id value, the same key UpdatePlayerInviteStatus looks
            // up.
            container.Model.Add(player.Id.Value, components);
            
            ModelComponentText nickname = components.RegistryComponent("nickname", new ModelComponentText());
            nickname.Text.Value = playerName;
            
            ModelComponentText tag = components.RegistryComponent("tag", new ModelComponentText());
            // The tag is '#' followed by the result of TakeSymbols(8) on the id value.
            tag.Text.Value = $"#{player.Id.Value.TakeSymbols(8)}";
            
            ModelComponentText nicknameLetter = components.RegistryComponent("nicknameLetter", new ModelComponentText());
            // Substring(0, 1) needs a non-empty name; an empty name throws
            // ArgumentOutOfRangeException.
            nicknameLetter.Text.Value = playerName.Substring(0, 1);

            ModelComponentColor icon = components.RegistryComponent("icon", new ModelComponentColor());
            // The icon color is looked up by nickname rather than by id.
            icon.Value.Value = _iconProvider.GetByNick(playerName);
            
            components.RegistryComponent("inviteState", new ModelComponentBool());
            components.RegistryComponent("inviteSentState", new ModelComponentBool());
            components.RegistryComponent("inSquadState", new ModelComponentBool());
            // The three flags are registered before this call because SetInviteStatusInContainer
            // reads them by name and casts them.
            SetInviteStatusInContainer(status, components);

            ModelComponentClicked invite = components.RegistryComponent("inviteButton", new ModelComponentClicked());
            // The lambda captures this player, so each row's button invites its own player.
            SubscribeAggregator.ListenEvent(invite.OnEvent, (_, _) => OnInvitePlayerClicked(player));
        }
        
        private void OnInvitePlayerClicked(MetaPlayerModel player)
        {
            // The row is marked Invited locally before the event is raised, so the sent state
            // shows in both lists without waiting for the owner.
            UpdatePlayerInviteStatus(player.Id, PlayerSquadStatus.Invited);
            OnInvitePlayer.Dispatch(this, new GameEventSimpleArg<PlayerId>(player.Id));
        }
        
        private void OnSearchClicked(object sender, GameEventArgs args)
        {
            OnSearch.Dispatch(this, new GameEventSimpleArg<string>(_searchComponent.Text.Value));
        }

        private void HandleSearchFieldUpdate(object sender, GameEventSimpleArg<string> args)
        {
            _searchComponent.Text.Value = args.Value;
        }

        private static void SetInviteStatusInContainer(PlayerSquadStatus status,
            ModelsComponentContainer container)
        {
            var inviteState = (ModelComponentBool) container.ComponentsModels["inviteState"];
            // For NotInSquad, Invited and InSquad exactly one of the three flags is true; any
            // other status value leaves all three false.
            inviteState.Value.Value = status == PlayerSquadStatus.NotInSquad;
            
            var inviteSentState = (ModelComponentBool) container.ComponentsModels["inviteSentState"];
            inviteSentState.Value.Value = status == PlayerSquadStatus.Invited;
            
            var inSquadState = (ModelComponentBool) container.ComponentsModels["inSquadState"];
            inSquadState.Value.Value = status == PlayerSquadStatus.InSquad;
        }
    }
}
