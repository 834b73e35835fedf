/*
 * Keeps the lobby main screen's squad widget, battle button and add-player dialog in step with the
 * player's current squad. Squad manager events, player name changes and widget button clicks all
 * lead to UpdateSquadWidget. It refreshes two cached dictionaries of members and outgoing invites,
 * then pushes them to the widget, to the dialog if one is open, and to the battle button. Leaving,
 * kicking, opening the dialog and counting online teammates wait on tasks, so they run as
 * coroutines registered with the process aggregator and refresh the widget afterwards. Construct
 * must run before InitSquadWidget, because the widget methods use the main screen and aggregators
 * it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Client.UI.Squads;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

// ReSharper disable once CheckNamespace
namespace Talvitec.Jas.Client.SceneManagement
{
  public sealed class SquadGuiWidgetsBehaviour : IInitializable, IDisposable
  {
    /// <summary>
    /// Stores the collaborators that are not field-injected; until it runs, _mainScreen and both
    /// aggregators are null.
    /// </summary>
    public void Construct(
      IProcessAggregator processAggregator,
      SubscribeAggregator subscribeAggregator,
      GuiControllerMainScreen mainScreen)
    {
      _processAggregator = processAggregator;
      _subscribeAggregator = subscribeAggregator;
      _mainScreen = mainScreen;
    }

    /// <summary>
    /// Subscribes to squad and name events; Dispose removes exactly the same handlers, so the two
    /// lists must change together.
    /// </summary>
    public void Initialize()
    {
      _squadManager.OnMemberJoinedToSquad += HandleMemberChanges;
      _squadManager.OnMemberLeavedSquad += HandleMemberChanges;
      _squadManager.OnMemberReadyToBattleChanged += HandleReadyToBattleChange;
      _squadManager.OnSquadOwnerChanged += OnSquadOwnerChanged;
      _squadManager.OnOutcomeInviteExpired += OnOutcomeInviteExpired;
      _playerManager.OnPlayerNameChanged.AddSubscription(OnPlayerNameChanged);
    }

    public void Dispose()
    {
      _squadManager.OnMemberJoinedToSquad -= HandleMemberChanges;
      _squadManager.OnMemberLeavedSquad -= HandleMemberChanges;
      _squadManager.OnMemberReadyToBattleChanged -= HandleReadyToBattleChange;
      _squadManager.OnSquadOwnerChanged -= OnSquadOwnerChanged;
      _squadManager.OnOutcomeInviteExpired -= OnOutcomeInviteExpired;
      _playerManager.OnPlayerNameChanged.RemoveSubscription(OnPlayerNameChanged);
    }

    public void InitSquadWidget()
    {
      // When squads are locked the widget is hidden and none of the click listeners below are
      // attached.
      _mainScreen.SquadWidget.SetVisible(_lockedContent.IsUnlocked(LockableContent.Squads));
      if (_lockedContent.IsLocked(LockableContent.Squads))
        return;
      
      // Passing true also queues the online-teammates count on first display.
      UpdateSquadWidget(true);
      _subscribeAggregator.ListenEvent(_mainScreen.SquadWidget.OnLeaveSquadClicked, HandleSquadLeave);
      _subscribeAggregator.ListenEvent(_mainScreen.SquadWidget.OnKickPlayerClicked, HandleKickPlayer);
      _subscribeAggregator.ListenEvent(_mainScreen.SquadWidget.OnInvitePlayerClicked, HandleInvitePlayer);
    }

    /// <summary>
    /// Does nothing while squads are locked; outside a squad, GetSquad supplies the empty squad, so
    /// the widget still gets a capacity and owner.
    /// </summary>
    public void UpdateSquadWidget(bool withFriendsOnline = false)
    {
      if (_lockedContent.IsLocked(LockableContent.Squads))
        return;

      ISquad squad = GetSquad();
      JasPlayer currentPlayer = _playerManager.PlayerState;

      // The member dictionary must be refreshed before its Values are handed to the widget and
      // dialog.
      UpdateSquadInfo();

      GuiControllerSquadWidget widget = _mainScreen.SquadWidget;
      widget.SetSquadActionsAvailability(true);
      widget.SetSquadInfo(_squadMembers.Values, squad.MaxMembersCount, squad.OwnerId, currentPlayer.Id);

      // The dialog exists only once ShowAddSquadPlayerDialogProcess has created it, so the
      // null-conditional skips this step before then.
      _addSquadPlayerDialog?.
        UpdateSquadWidget(_squadMembers.Values, squad.MaxMembersCount, squad.OwnerId, currentPlayer.Id);

      BattleButtonState battleButtonState = GetBattleButtonState();
      _mainScreen?.UpdateBattleButtonState(battleButtonState);

      if (withFriendsOnline)
        _processAggregator.RegisterIEnumerateProcessor(UpdateFriendsOnline());
    }

    /// <summary>
    /// Refreshes the caches first because GetPlayerSquadStatus reads them.
    /// </summary>
    public void UpdatePlayerStatus(PlayerId playerId)
    {
      UpdateSquadInfo();
      PlayerSquadStatus squadStatus = GetPlayerSquadStatus(playerId);
      _addSquadPlayerDialog?.UpdatePlayerInviteStatus(playerId, squadStatus);
    }

    /// <summary>
    /// Looks up to TeammatesForCheckOnline recent teammates and shows how many are online; for
    /// example, 25 teammates with 7 online gives SetFriendsOnline(7).
    /// </summary>
    private IEnumerator UpdateFriendsOnline()
    {
      List<PlayerId> teammates =
        _recentTeammatesProvider
          .GetTeammates(TeammatesForCheckOnline, true)
          .Select(kvp => kvp.Key)
          .ToList();

      Task<IReadOnlyList<MetaPlayerModel>> teammatesStatusesTask = _playersProvider.GetPlayers(teammates);
      yield return teammatesStatusesTask.WaitWithCoroutine();

      int onlineFriendsCount = teammatesStatusesTask.Result.Count(x => x.IsOnline);
      _mainScreen.SquadWidget.SetFriendsOnline(onlineFriendsCount);
    }

    private void HandleSquadLeave(object sender, GameEventArgs args)
    {
      _processAggregator.RegisterIEnumerateProcessor(LeaveSquadProcess());
    }

    /// <summary>
    /// The widget is redrawn only after the leave task has been waited on, so it reflects the squad
    /// state after leaving.
    /// </summary>
    private IEnumerator LeaveSquadProcess()
    {
      yield return _squadManager.LeaveSquad().WaitWithCoroutine();
      UpdateSquadWidget();
    }

    private void HandleKickPlayer(object sender, GameEventSimpleArg<PlayerId> args)
    {
      _processAggregator.RegisterIEnumerateProcessor(KickPlayerProcess(args.Value));
    }

    private IEnumerator KickPlayerProcess(PlayerId id)
    {
      yield return _squadManager.KickPlayer(id).WaitWithCoroutine();
      UpdateSquadWidget();
    }

    private void OnPlayerNameChanged(object sender, GameEventArgs args)
    {
      UpdateSquadWidget();
    }

    private void HandleInvitePlayer(object sender, GameEventArgs args)
    {
      _processAggregator.RegisterIEnumerateProcessor(ShowAddSquadPlayerDialogProcess());
    }

    /// <summary>
    /// Loads the online recent teammates, creates the dialog and wires its search and invite
    /// events.
    /// </summary>
    private IEnumerator ShowAddSquadPlayerDialogProcess()
    {
      var teammates =
        _recentTeammatesProvider
          .GetTeammates(TeammatesForCheckOnline, true)
          .ToDictionary(kvp => kvp.Key, kvp => kvp.Value)
          .Keys;

      Task<IReadOnlyList<MetaPlayerModel>> teammatesStatusesTask = _playersProvider.GetPlayers(teammates);
      yield return teammatesStatusesTask.WaitWithCoroutine();

      IEnumerable<MetaPlayerModel> teammatesOnline = teammatesStatusesTask.Result.Where(x => x.IsOnline);

      _addSquadPlayerDialog =
        _guiManager.CreateDialog<GuiControllerAddSquadPlayerDialog, GuiComponentedView, ModelsComponentContainer>(
          GuiMap.AddSquadPlayerDialog, ShowDialogOptions.DefaultDialogOption, "commonUiResourceContext");

      // Runs after the field is assigned, so the new dialog's squad section is filled and the
      // caches are current for the statuses below.
      UpdateSquadWidget();

      // Select is lazy, so each status is computed from the caches that were just refreshed when
      // the dialog enumerates the list.
      _addSquadPlayerDialog.
        SetRecentPlayers(teammatesOnline.Select(x => (x, GetPlayerSquadStatus(x.Id))));

      // Clearing both events first leaves only the handlers attached below on the dialog's events.
      _addSquadPlayerDialog.OnSearch.Clear();
      _addSquadPlayerDialog.OnInvitePlayer.Clear();

      _subscribeAggregator.ListenEvent(_addSquadPlayerDialog.OnSearch, HandlePlayerSearch);
      _subscribeAggregator.ListenEvent(_addSquadPlayerDialog.OnInvitePlayer, HandleInvitePlayerInSquad);
    }

    /// <summary>
    /// Normalises the query by removing '#' and upper-casing it, so "#ab12" becomes "AB12", and
    /// treats it as a player id. An empty query, the player's own id, and an unknown or offline
    /// player each show an empty result.
    /// </summary>
    private async void HandlePlayerSearch(object sender, GameEventSimpleArg<string> args)
    {
      // ignore case and # symbol
      string nickname = args.Value.Replace("#", "").ToUpper();
      if (string.IsNullOrEmpty(nickname))
      {
        _addSquadPlayerDialog.SetFoundPlayers(_emptySearchResult);
        return;
      }

      PlayerId playerId = new(nickname);
      if (_playerManager.PlayerState.Id == playerId)
      {
        _addSquadPlayerDialog.SetFoundPlayers(_emptySearchResult);
        return;
      }

      Maybe<MetaPlayerModel> teammate = await _playersProvider.GetPlayer(playerId);
      if (!teammate.TryGet(out MetaPlayerModel metaPlayer) || !metaPlayer.IsOnline)
      {
        _addSquadPlayerDialog.SetFoundPlayers(_emptySearchResult);
        return;
      }

      // Refreshed after the await, since squad membership may have changed while the lookup was
      // pending.
      UpdateSquadInfo();
      _addSquadPlayerDialog.SetFoundPlayers(new[] { (metaPlayer, GetPlayerSquadStatus(metaPlayer.Id)) });
    }

    /// <summary>
    /// Creates a squad first when the player has none, so an invite can be sent from outside a
    /// squad.
    /// </summary>
    private async void HandleInvitePlayerInSquad(object sender, GameEventSimpleArg<PlayerId> args)
    {
      if (!_squadManager.TryGetCurrentSquad(out _))
        await _squadManager.CreateSquad();

      await _squadManager.InvitePlayer(args.Value);
    }

    /// <summary>
    /// Join and leave events change the widget and the online count, and also change that player's
    /// row in the open dialog.
    /// </summary>
    private void HandleMemberChanges(PlayerId playerId, Squad squad)
    {
      UpdateSquadWidget(true);
      UpdatePlayerStatus(playerId);
    }

    private void HandleReadyToBattleChange(PlayerId playerId, Squad squad, bool isReady)
    {
      UpdateSquadWidget();
    }

    private void OnSquadOwnerChanged(PlayerId playerId, Squad squad)
    {
      UpdateSquadWidget();
    }

    /// <summary>
    /// An expired outgoing invite changes only that player's status in the dialog.
    /// </summary>
    private void OnOutcomeInviteExpired(SquadInviteOutcome invite)
    {
      UpdatePlayerStatus(invite.PlayerId);
    }

    /// <summary>
    /// Fills the two cached dictionaries in place from the squad; they are passed by ref, so the
    /// squad may also replace them.
    /// </summary>
    private void UpdateSquadInfo()
    {
      ISquad squad = GetSquad();
      squad.GetMembersTo(ref _squadMembers);
      squad.GetOutcomeInvitesTo(ref _squadOutcomeInvites);
    }

    /// <summary>
    /// Falling back to the empty squad lets callers read MaxMembersCount and OwnerId without
    /// checking whether a squad exists.
    /// </summary>
    private ISquad GetSquad()
    {
      return _squadManager.TryGetCurrentSquad(out Squad currentSquad) ? currentSquad : _emptySquadProvider.EmptySquad;
    }

    /// <summary>
    /// Outside a squad the result is SingleGoToBattle. A non-owner sees their own ready state. The
    /// owner's own readiness is ignored: with three members, where the owner is one, another is
    /// ready and the third is not, the result is SquadLeaderWaitingOthers. This expects the current
    /// player to be a key in _squadMembers.
    /// </summary>
    private BattleButtonState GetBattleButtonState()
    {
      if (!_squadManager.TryGetCurrentSquad(out Squad currentSquad))
        return BattleButtonState.SingleGoToBattle;

      UpdateSquadInfo();

      PlayerId currentPlayerId = _playerManager.PlayerState.Id;
      bool isAdmin = currentSquad.OwnerId == currentPlayerId;
      bool isCurrentPlayerReady = _squadMembers[currentPlayerId].IsReadyToBattle;

      if (!isAdmin)
        return isCurrentPlayerReady
          ? BattleButtonState.SquadMemberIAmReady
          : BattleButtonState.SquadMemberIAmNotReady;

      return _squadMembers.All(member => member.Value.PlayerId == currentPlayerId || member.Value.IsReadyToBattle)
        ? BattleButtonState.SquadLeaderStartMatchMaking
        : BattleButtonState.SquadLeaderWaitingOthers;
    }

    /// <summary>
    /// Membership is checked before invites, so a player found in both is reported as InSquad.
    /// </summary>
    private PlayerSquadStatus GetPlayerSquadStatus(PlayerId id)
    {
      if (_squadMembers.ContainsKey(id))
        return PlayerSquadStatus.InSquad;

      if (_squadOutcomeInvites.ContainsKey(id))
        return PlayerSquadStatus.Invited;

      return PlayerSquadStatus.NotInSquad;
    }

    /// <summary>
    /// Upper bound on recent teammates requested, both for the online count and for the dialog
    /// list.
    /// </summary>
    private const int TeammatesForCheckOnline = 25;
    /// <summary>
    /// A single empty array is reused for every search that yields no player.
    /// </summary>
    private readonly (MetaPlayerModel, PlayerSquadStatus)[] _emptySearchResult = Array.Empty<(MetaPlayerModel, PlayerSquadStatus)>();

    /// <summary>
    /// Filled by Zenject field injection rather than through Construct.
    /// </summary>
    [Inject, UsedImplicitly] private readonly ISquadManager _squadManager;
    [Inject, UsedImplicitly] private readonly IPlayersProvider _playersProvider;
    [Inject, UsedImplicitly] private readonly IRecentTeammatesProvider _recentTeammatesProvider;
    [Inject, UsedImplicitly] private readonly IPlayerManagerHighLevel _playerManager;
    [Inject, UsedImplicitly] private readonly IGuiManager _guiManager;
    [Inject, UsedImplicitly] private readonly ILockedContentManager _lockedContent;
    [Inject, UsedImplicitly] private readonly EmptySquadProvider _emptySquadProvider;

    private IProcessAggregator _processAggregator;
    private SubscribeAggregator _subscribeAggregator;

    private GuiControllerMainScreen _mainScreen;
    /// <summary>
    /// Assigned each time the dialog is opened, and otherwise null until the first opening.
    /// </summary>
    private GuiControllerAddSquadPlayerDialog _addSquadPlayerDialog;

    /// <summary>
    /// Caches refreshed by UpdateSquadInfo; the status lookups and the battle button read them only
    /// after a refresh.
    /// </summary>
    private Dictionary<PlayerId, ISquadMember> _squadMembers = new();
    private Dictionary<PlayerId, SquadInviteOutcome> _squadOutcomeInvites = new();
  }
}
