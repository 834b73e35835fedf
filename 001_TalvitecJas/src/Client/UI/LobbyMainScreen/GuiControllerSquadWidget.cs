/*
 * Keeps a squad panel in the view model. It holds one card per slot in a dictionary keyed by slot
 * index as a string, plus flags for the leave button, squad actions, visibility, highlight and
 * friends online. SetSquadInfo is the main entry: it fills cards for the members in order, marks
 * the remaining slots up to the squad size as empty, and removes any cards past that. Cards are
 * created lazily by GetOrAddContainer and reused across updates, so per-card kick subscriptions
 * are reset on each update. Invite, kick and leave presses leave the widget as its three events.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System.Collections.Generic;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class GuiControllerSquadWidget : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        private readonly IPlayerIconProvider _iconProvider;
        /// <summary>
        /// Comes from the owning controller, so the subscriptions made here are held by that
        /// aggregator.
        /// </summary>
        private readonly SubscribeAggregator _subscribeAggregator;

        public GameEvent<GameEventArgs> OnInvitePlayerClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventSimpleArg<PlayerId>> OnKickPlayerClicked { get; } = new GameEvent<GameEventSimpleArg<PlayerId>>();
        public GameEvent<GameEventArgs> OnLeaveSquadClicked { get; } = new GameEvent<GameEventArgs>();

        private ModelComponentDictionaryComponentsContainer _playersContainer;
        
        private ModelComponentText _playersOnlineComponent;
        private ModelComponentBool _hasLeaveButtonComponent;
        private ModelComponentBool _hasFriendsOnlineComponent;
        private ModelComponentBool _isSquadActionsAvailable;
        private ModelComponentBool _visible;
        private ModelComponentBool _isHighlighted;

        public GuiControllerSquadWidget(IPlayerIconProvider iconProvider, SubscribeAggregator subscribeAggregator)
        {
            _iconProvider = iconProvider;
            _subscribeAggregator = subscribeAggregator;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            var componentContainer = Model.ComponentContainer.Value;

            _visible = componentContainer.Registry<ModelComponentBool>("visible");
            _playersContainer = componentContainer.RegistryComponent("playersContainer", new ModelComponentDictionaryComponentsContainer());
            _playersOnlineComponent = componentContainer.RegistryComponent("playersOnline", new ModelComponentText());
            _hasFriendsOnlineComponent = componentContainer.RegistryComponent("hasFriendsOnline", new ModelComponentBool());
            _hasLeaveButtonComponent = componentContainer.RegistryComponent("hasLeaveButton", new ModelComponentBool());
            _isSquadActionsAvailable = componentContainer.RegistryComponent("isSquadActionsAvailable", new ModelComponentBool());
            // Squad actions start available; SetSquadActionsAvailability and SetViewOnlyState
            // change this later.
            _isSquadActionsAvailable.Value.Value = true;
            _isHighlighted = componentContainer.Registry<ModelComponentBool>("isHighlighted");
            
            var leaveButtonComponent = componentContainer.RegistryComponent("leaveSquadButton", new ModelComponentClicked());
            _subscribeAggregator.Redispatch(leaveButtonComponent.OnEvent, OnLeaveSquadClicked);
        }

        public void SetVisible(bool isVisible)
        {
            _visible.Value.Value = isVisible;
        }

        public void SetSquadInfo(IEnumerable<ISquadMember> members, int maxMembersCount, PlayerId leaderId, PlayerId currentPlayer)
        {
            // Only the leader gets kick buttons, and never on their own card.
            var isCurrentPlayerIsLeader = currentPlayer == leaderId;
            var memberId = 0;
            foreach (var member in members)
            {
                var id = member.PlayerId;
                var isLeader = id == leaderId;
                var canBeKicked = isCurrentPlayerIsLeader && id != currentPlayer;
                UpdatePlayerInfo(GetOrAddContainer(memberId), member, isLeader, canBeKicked);
                memberId += 1;
            }

            // After the loop, memberId holds the member count, so a squad of one hides the leave
            // button. SetViewOnlyState can override this until the next SetSquadInfo.
            _hasLeaveButtonComponent.Value.Value = memberId > 1;
            // fill no player data
            for (; memberId < maxMembersCount; memberId++)
            {
                var noPlayerContainer = GetOrAddContainer(memberId);
                SetNoPlayerCard(noPlayerContainer);
            }
            // clear other
            var containersCount = _playersContainer.Model.Count;
            // containersCount is read after the empty cards are added. Keys stay the contiguous
            // range 0 to count-1, so this removes every card from the first unused index upward.
            // Example: with 3 members, maxMembersCount 4 and 5 cards from an earlier update, keys
            // 0–2 are filled, key 3 becomes empty and key 4 is removed. If members outnumber
            // maxMembersCount, no empty cards are added and only cards past the last member are
            // removed.
            for (; memberId < containersCount; memberId++)
            {
                var memberIdKey = memberId.ToString();
                _playersContainer.Model.Remove(memberIdKey);
            }
        }

        public void SetViewOnlyState(bool isViewOnly)
        {
            SetSquadActionsAvailability(!isViewOnly);
            // This overrides the member-count rule from SetSquadInfo. View-only hides the leave
            // button; leaving view-only shows it, even for a squad of one.
            _hasLeaveButtonComponent.Value.Value = !isViewOnly;
        }

        public void SetSquadActionsAvailability(bool isAvailable)
        {
            _isSquadActionsAvailable.Value.Value = isAvailable;
        }

        public void SetFriendsOnline(int count)
        {
            // A count of zero clears the flag but still sets the text to 0.
            _hasFriendsOnlineComponent.Value.Value = count > 0;
            _playersOnlineComponent.Text.Value = count.ToString();
        }

        /// <summary>
        /// Keys are the slot index as a string. A new card's invite button is redispatched once, at
        /// creation, so reusing a card never stacks invite subscriptions. Every invite press raises
        /// OnInvitePlayerClicked without saying which slot it came from.
        /// </summary>
        private ModelsComponentContainer GetOrAddContainer(int index)
        {
            var key = index.ToString();
            if (_playersContainer.Model.TryGetValue(key, out var container))
                return container;

            container = new ModelsComponentContainer();
            container.RegistryComponent("nicknameLetter", new ModelComponentText());
            container.RegistryComponent("icon", new ModelComponentColor());
            container.RegistryComponent("nicknameTooltip", new ModelComponentText());
            container.RegistryComponent("isLeader", new ModelComponentBool());
            container.RegistryComponent("isReadyToBattle", new ModelComponentBool());
            container.RegistryComponent("canBeKicked", new ModelComponentBool());
            container.RegistryComponent("hasPlayer", new ModelComponentBool()).Value.Value = false;
            container.RegistryComponent("kickPlayerButton", new ModelComponentClicked());
            var inviteButton = container.RegistryComponent("inviteButton", new ModelComponentClicked());
            _subscribeAggregator.Redispatch(inviteButton.OnEvent, OnInvitePlayerClicked);
            _playersContainer.Model.Add(key, container);
            return container;
        }

        private void UpdatePlayerInfo(ModelsComponentContainer container, ISquadMember member, bool isLeader, bool canBeKicked)
        {
            var id = member.PlayerId;
            var nick = member.PlayerName;
            var isReady = member.IsReadyToBattle;
            container.Get<ModelComponentText>("nicknameLetter").Text.Value = nick.Substring(0, 1);
            container.Get<ModelComponentColor>("icon").Value.Value = _iconProvider.GetByNick(nick);
            container.Get<ModelComponentText>("nicknameTooltip").Text.Value = nick;
            container.Get<ModelComponentBool>("isLeader").Value.Value = isLeader;
            container.Get<ModelComponentBool>("isReadyToBattle").Value.Value = isReady;
            container.Get<ModelComponentBool>("hasPlayer").Value.Value = true;
            container.Get<ModelComponentBool>("canBeKicked").Value.Value = canBeKicked;
            var kickPlayerButton = container.Get<ModelComponentClicked>("kickPlayerButton");
            // The kick subscription is rebuilt on each update because the card may now hold a
            // different player. Clear drops the old closure so a press never reports the previous
            // occupant's id, and no new one is added when kicking is not allowed.
            kickPlayerButton.OnEvent.Clear();
            if (canBeKicked)
                kickPlayerButton.OnEvent.AddSubscription((_,_) => OnPlayerKickClicked(id));
        }

        private void OnPlayerKickClicked(PlayerId id)
        {
            OnKickPlayerClicked.Dispatch(this, new GameEventSimpleArg<PlayerId>(id));
        }

        private static void SetNoPlayerCard(ModelsComponentContainer container)
        {
            container.Get<ModelComponentBool>("hasPlayer").Value.Value = false;
            // Only hasPlayer and the kick subscription change here; the old letter, colour,
            // tooltip and flags stay in the card until a member fills it again.
            container.Get<ModelComponentClicked>("kickPlayerButton").OnEvent.Clear();
        }

        public void SetHighlight(bool isHighlighted)
        {
            _isHighlighted.Value.Value = isHighlighted;
        }
    }
}
