/*
 * Keeps the local player's squad, which is a lobby on the gateway, in step with the server, and
 * offers squad operations, incoming invites and change events to listeners. Public operations and
 * most lobby notifications are wrapped by Do into commands held in a FIFO queue. Each tick of the
 * time provider calls OnMainThreadUpdate, which starts at most one command at a time on the task
 * pool after a reconnect, so squad changes run one after another. Notifications carry lobby
 * versions: the next version is applied in place, older ones are dropped, and a gap triggers a
 * full snapshot refresh, as does a periodic check. Most listener events are posted to the
 * main-thread actions queue rather than raised on the worker that detected the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogManager = Talvitec.Jas.Shared.Logging.LogManager;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    /// <summary>
    /// Must be disposed to detach from the lobby events and the update tick. Until the player is
    /// authorized, every operation throws synchronously from Do instead of returning a faulted
    /// task.
    /// </summary>
    public class SquadManager:
        ISquadManager,
        IDisposable
    {
        /// <summary>
        /// The timeouts and the period are stored as given: incomeInviteTimeout goes into each
        /// SquadInviteIncome, outcomeInviteTimeout into each Squad, checkSquadPeriod drives
        /// ScheduleSquadConsistencyCheck, and goToMatchMakingQueueTimeout bounds how old a received
        /// matchmaking enqueue may be.
        /// </summary>
        public SquadManager(
            GatewayClient client,
            IAuthorizedConnection authorizedConnection,
            ITimeProvider mainThreadUpdate,
            IMainThreadActionsQueue mainThreadActionsQueue,
            IWaitTimeResolverFactory waitTimeResolverFactory,
            TimeSpan incomeInviteTimeout,
            TimeSpan outcomeInviteTimeout,
            TimeSpan checkSquadPeriod,
            TimeSpan goToMatchMakingQueueTimeout)
        {
            _client = Ensure.NotNull(client, nameof(client));
            _authorizedConnection = Ensure.NotNull(authorizedConnection, nameof(authorizedConnection));
            _mainThreadUpdate = Ensure.NotNull(mainThreadUpdate, nameof(mainThreadUpdate));
            _mainThreadActionsQueue = Ensure.NotNull(mainThreadActionsQueue, nameof(mainThreadActionsQueue));
            // Only handed on to each Squad built in CreateSquadFromSnapshot.
            _waitTimeResolverFactory = waitTimeResolverFactory;

            _incomeInviteTimeout = incomeInviteTimeout;
            _outcomeInviteTimeout = outcomeInviteTimeout;
            _checkSquadPeriod = checkSquadPeriod;
            _goToMatchMakingQueueTimeout = goToMatchMakingQueueTimeout;

            // Every handler except the invite one only reads values out of the notification and
            // queues the work through Do, so squad changes happen in command order. Dispose
            // removes these same handlers.
            _client.Lobby.OnLobbyInviteReceived += OnSquadInviteReceived;
            _client.Lobby.OnMemberJoined += OnSquadMemberJoined;
            _client.Lobby.OnMemberLeave += OnSquadMemberLeaved;
            _client.Lobby.OnMemberDataChanged += OnSquadMemberDataChanged;
            _client.Lobby.OnLobbyOwnerChanged += OnSquadOwnerChangedHandler;
            _client.Lobby.OnLobbyDataChanged += OnSquadDataChanged;

            // The update tick drives the command queue, the consistency check and invite expiry;
            // without it no queued operation ever starts.
            _mainThreadUpdate.Subscribe(OnMainThreadUpdate);
        }

        /// <summary>
        /// OnIncomeInviteExpired and OnOutcomeInviteExpired are raised directly from the update
        /// tick; the other events are posted to the main-thread actions queue.
        /// </summary>
        public event Action<SquadInviteIncome> OnIncomeInviteReceived;
        public event Action<SquadInviteIncome> OnIncomeInviteExpired;
        public event Action<SquadInviteOutcome> OnOutcomeInviteExpired;
        public event Action<PlayerId, Squad> OnMemberJoinedToSquad;
        public event Action<PlayerId, Squad> OnMemberLeavedSquad;
        public event Action<PlayerId, Squad, Boolean> OnMemberReadyToBattleChanged;
        public event Action<PlayerId, Squad> OnSquadOwnerChanged;
        public event Action<LobbyId> OnSquadDisbanded;
        public event Action<SquadData> OnGoToMatchMaking;

        /// <summary>
        /// Reads the volatile field once, so the answer can be outdated as soon as a queued command
        /// runs.
        /// </summary>
        public bool TryGetCurrentSquad(out Squad squad)
        {
            return GetCurrentSquad().TryGet(out squad);
        }

        public IReadOnlyCollection<SquadInviteIncome> GetIncomeInvites()
        {
            var result = new List<SquadInviteIncome>();
            GetIncomeInvitesTo(ref result);
            return result;
        }

        /// <summary>
        /// Fills a caller-owned list so it can be reused across calls; a null list is replaced with
        /// a new one and earlier content is cleared. Expired invites are left out but not removed
        /// here; removal and the expired event happen in ServiceIncomeExpiredInvites.
        /// </summary>
        public void GetIncomeInvitesTo(ref List<SquadInviteIncome> outInvites)
        {
            if (outInvites == null)
            {
                outInvites = new List<SquadInviteIncome>();
            }
            outInvites.Clear();
            
            lock (_invites)
            {
                foreach (var invite in _invites.Values)
                {
                    if (invite.IsExpired() == false)
                    {
                        outInvites.Add(invite);
                    }
                }

                // The order comes from SquadInviteIncomeCreateOrderComparer rather than from
                // dictionary enumeration order, which is unspecified.
                outInvites.Sort(SquadInviteIncomeCreateOrderComparer.Instance);
            }
        }

        /// <summary>
        /// Rejection is local only: the invite is dropped from _invites and no server call is made.
        /// Returns false when no invite for that squad is held.
        /// </summary>
        public Boolean RejectIncomeInvite(SquadInviteIncome invite)
        {
            return RejectIncomeInvite(invite.SquadId);
        }

        public Boolean RejectIncomeInvite(LobbyId squadId)
        {
            lock (_invites)
            {
                return _invites.Remove(squadId);
            }
        }

        /// <summary>
        /// Runs as a queued command, so it waits for any earlier squad operation. The old squad is
        /// left first, then a lobby with empty lobby and member data and a limit of
        /// MaxSquadMembersCount is created and its snapshot becomes the current squad.
        /// </summary>
        public Task<ISquad> CreateSquad()
        {
            return Do(async _ =>
            {
                await LeaveCurrentSquad();

                var snapshot = await _client.Lobby.Create(
                    new Bundle(),
                    new Bundle(),
                    MaxSquadMembersCount);

                var squad = await CreateSquadFromSnapshot(snapshot);

                // The stopwatch is not running before the first Restart, so its Elapsed stays zero
                // and, with a positive period, no consistency check runs until a squad has been
                // created or joined.
                _mainThreadActionsQueue.Enqueue(() =>
                {
                    _timeSinceLastCheck.Restart();
                });

                return squad;
            });
        }

        /// <summary>
        /// The invite is removed before joining so the tick cannot expire it mid-join. The current
        /// squad is left before the join, so a failed join leaves the player with no squad.
        /// </summary>
        public Task<ISquad> AcceptInvite(SquadInviteIncome invite)
        {
            return Do(async _ =>
            {
                lock (_invites)
                {
                    _invites.Remove(invite.SquadId);
                }

                await LeaveCurrentSquad();

                Versioned<LobbySnapshot> snapshot;
                try
                {
                    snapshot = await _client.Lobby.Join(invite.SquadId, new Bundle());
                }
                catch (Exception e) when (e.IsErrorOf<MetaEngineException>(Talvitec.Meta.Engine.Commons.ErrorCode.LobbyNotFound, out var _))
                {
                    throw;
                }
                catch (Exception)
                {
                    // For any other failure the invite is put back so the player can accept it
                    // again; both paths rethrow, which faults the returned task.
                    lock (_invites)
                    {
                        _invites.Add(invite.SquadId, invite);
                    }
                    
                    throw;
                }
                var squad = await CreateSquadFromSnapshot(snapshot);

                _mainThreadActionsQueue.Enqueue(() =>
                {
                    _timeSinceLastCheck.Restart();
                });

                return squad;
            });
        }

        /// <summary>
        /// The server invite is sent first; only on success does the squad record an outgoing
        /// invite, which ServiceOutcomeExpiredInvites later expires using the outcome timeout given
        /// to the Squad.
        /// </summary>
        public Task<ISquad> InvitePlayer(PlayerId playerId)
        {
            return Do<ISquad>(async _ =>
            {
                if (GetCurrentSquad().TryGet(out var squad) == false)
                {
                    throw new MetaEngineException("Can't invite player to squad because because it not exist.");
                }

                await _client.Lobby.InvitePlayer(squad.Id, playerId);
                squad.RegisterInvite(playerId);
                return squad;
            });
        }

        /// <summary>
        /// The member is removed locally right after the server kick, without raising
        /// OnMemberLeavedSquad. The leave notification that follows finds the member gone, logs it,
        /// and still advances the squad version, because NotificationHandler updates the version
        /// after any action that completes normally.
        /// </summary>
        public Task<ISquad> KickPlayer(PlayerId playerId)
        {
            return Do<ISquad>(async _ =>
            {
                if (GetCurrentSquad().TryGet(out var squad) == false)
                {
                    throw new MetaEngineException("Can't invite player to squad because because it not exist.");
                }

                await _client.Lobby.Kick(squad.Id, playerId);
                squad.RemoveMember(playerId);
                return squad;
            });
        }

        /// <summary>
        /// playerId comes from Do, which is the player authorized when the command was queued. The
        /// status is written together with squad.BattlesCount, the local copy is updated with the
        /// same pair, and this path itself raises no OnMemberReadyToBattleChanged.
        /// </summary>
        public Task<ISquad> SetIsReadyToBattle(Boolean newStatus)
        {
            return Do<ISquad>(async playerId =>
            {
                if (GetCurrentSquad().TryGet(out var squad) == false)
                {
                   throw new MetaEngineException("Can't set squad member is ready to battle state because squad it not exist.");
                }
                
                var data = new Dictionary<BundleKey, BundleValue>
                {
                    { SquadMemberDataKey.MemberReadyToBattleStatus, newStatus },
                    { SquadMemberDataKey.MemberReadyToBattleNumber, squad.BattlesCount},
                };
                await _client.Lobby.SetLobbyMemberData(squad.Id, data);
                squad.SetMemberReadyToBattle(playerId, squad.BattlesCount, newStatus);
                return squad;
            });
        }

        /// <summary>
        /// Leave errors are logged and swallowed inside LeaveCurrentSquad, so the returned task
        /// does not fault on them; it can still fault if the reconnect before the command fails.
        /// </summary>
        public Task LeaveSquad()
        {
            return Do(async _ =>
            {
                await LeaveCurrentSquad();
                return Unit.Instance;
            });
        }
        
        /// <summary>
        /// Server time, not local time, stamps the enqueue; UpdateSquadReadyToBattleState subtracts
        /// it from its own server-time reading to judge the enqueue's age.
        /// </summary>
        public Task StartMatchMaking()
        {
            return Do(async _ =>
            {
                if (GetCurrentSquad().TryGet(out var squad) == false)
                {
                    throw new MetaEngineException("Can't push squad to matchmaking queue because squad it not exist.");
                }

                var serverTime = await _client.Player.GetSystemDateTime();
                var battleIndex = squad.BattlesCount;
                var data = new Dictionary<BundleKey, BundleValue>
                {
                    { SquadMemberDataKey.SquadReadyToBattleNumber, battleIndex},
                    { SquadMemberDataKey.SquadReadyToBattleTime, serverTime},
                };
                await _client.Lobby.SetLobbyData(squad.Id, data);
                squad.SetEnqueuedBattleNumber(battleIndex);

                // The matchmaking id joins the squad id and the battle index, e.g. battle index 3
                // gives an id ending in "_3". UpdateSquadReadyToBattleState builds the same form,
                // so members that accept the enqueue derive the same id.
                var squadMatchMakingData = new SquadData($"{squad.Id}_{battleIndex}", squad.MembersCount);
                _mainThreadActionsQueue.Enqueue(() =>
                {
                    OnGoToMatchMaking?.Invoke(squadMatchMakingData);
                });
                return Unit.Instance;
            });
        }

        /// <summary>
        /// Detaches from the lobby and the update tick and drops all listeners. It does not leave
        /// the squad, and commands still queued are never started because only the tick starts
        /// them, so their tasks stay incomplete.
        /// </summary>
        public void Dispose()
        {
            _client.Lobby.OnLobbyInviteReceived -= OnSquadInviteReceived;
            _client.Lobby.OnMemberJoined -= OnSquadMemberJoined;
            _client.Lobby.OnMemberLeave -= OnSquadMemberLeaved;
            _client.Lobby.OnMemberDataChanged -= OnSquadMemberDataChanged;
            _client.Lobby.OnLobbyOwnerChanged -= OnSquadOwnerChangedHandler;
            _client.Lobby.OnLobbyDataChanged -= OnSquadDataChanged;

            _mainThreadUpdate.UnSubscribe(OnMainThreadUpdate);
            
            OnIncomeInviteReceived = null;
            OnIncomeInviteExpired = null;
            OnOutcomeInviteExpired = null;
            OnMemberJoinedToSquad = null;
            OnMemberLeavedSquad = null;
            OnMemberReadyToBattleChanged = null;
            OnSquadOwnerChanged = null;
            OnSquadDisbanded = null;
            OnGoToMatchMaking = null;
        }

        /// <summary>
        /// Called synchronously by Do when a command is queued, so an unauthorized client gets the
        /// exception from the public method itself, not through the returned task.
        /// </summary>
        private PlayerId EnsureThatPlayerAuthorized()
        {
            if (_client.Player.AuthorizedPlayerId.TryGet(out var playerId) == false)
            {
                throw new MetaEngineException("Can't work with squad on unauthorized client.");
            }
            return playerId;
        }

        /// <summary>
        /// Profiles for all members are fetched in one call; a member without a profile is named
        /// "#" plus its id, e.g. id 42 gives "#42". The Squad starts at the snapshot's version,
        /// which later notifications are compared with.
        /// </summary>
        private async Task<ISquad> CreateSquadFromSnapshot(Versioned<LobbySnapshot> versionedSnapshot)
        {
            var squadSnapshot = versionedSnapshot.Value;
            var squadVersion = versionedSnapshot.Version;
            
            var squadId = squadSnapshot.Id;
            var ownerId = squadSnapshot.OwnerId;

            var players = await _client.OtherPlayers.GetPlayers(
                squadSnapshot.Members.Select(a => a.Id).ToList()
                );
            var squadMembers = new List<SquadMember>();
            foreach (var playerInfo in squadSnapshot.Members)
            {
                var memberId = playerInfo.Id;
                var memberName = players.TryGetValue(memberId, out var memberInfo)
                    ? memberInfo.Profile.PlayerName
                    : $"#{memberId.Value}";

                squadMembers.Add(new SquadMember(memberId, memberName));
            }
            return SetCurrentSquad(
                new Squad(squadId, squadVersion, ownerId, squadMembers, squadSnapshot.MembersLimit, _outcomeInviteTimeout, _waitTimeResolverFactory)
            );
        }

        /// <summary>
        /// The field is cleared before the server call, so notifications handled meanwhile see no
        /// squad and are dropped. Leave errors are only logged, letting CreateSquad and
        /// AcceptInvite carry on.
        /// </summary>
        private async Task LeaveCurrentSquad()
        {
            var squad = _currentSquad;
            if (squad == null)
            {
                return;
            }

            _currentSquad = null;
            try
            {
                await _client.Lobby.Leave(squad.Id);
            }
            catch (Exception e)
            {
                Log.Error(e, "Unexpected error on leave squad");
            }
        }

        /// <summary>
        /// The volatile field is copied to a local once so the null check and the returned value
        /// agree.
        /// </summary>
        private Maybe<Squad> GetCurrentSquad()
        {
            var squad = _currentSquad;
            return squad == null ? Maybe<Squad>.None : Maybe<Squad>.Some(squad);
        }
        
        private Squad SetCurrentSquad(Squad squad)
        {
            _currentSquad = squad;
            return squad;
        }

        /// <summary>
        /// Order within a tick matters: a consistency check scheduled here is queued before the
        /// queue is processed, so it can start in the same tick when no other command is in flight.
        /// </summary>
        private void OnMainThreadUpdate(Single timeSinceLastUpdate)
        {
            ScheduleSquadConsistencyCheck();
            ProcessAsyncCommandsQueue();
            ServiceIncomeExpiredInvites();
            ServiceOutcomeExpiredInvites();
        }

        /// <summary>
        /// Expired invites are collected and removed under the lock, and their events are raised
        /// after it is released, so listeners run without holding _invites. The list is allocated
        /// only when something has expired, keeping idle ticks free of allocations.
        /// </summary>
        private void ServiceIncomeExpiredInvites()
        {
            List<SquadInviteIncome> expiredInvites = null;
            lock (_invites)
            {
                if (_invites.Count == 0)
                {
                    return;
                }

                foreach (var invite in _invites.Values)
                {
                    if (invite.IsExpired())
                    {
                        if (expiredInvites == null)
                        {
                            expiredInvites = new List<SquadInviteIncome>();
                        }
                        expiredInvites.Add(invite);
                    }
                }
                if (expiredInvites == null)
                {
                    return;
                }
                foreach (var expiredInvite in expiredInvites)
                {
                    _invites.Remove(expiredInvite.SquadId);
                }
            }
            foreach (var expiredInvite in expiredInvites)
            {
                FireInviteExpired(expiredInvite);
            }
        }

        /// <summary>
        /// Copies the squad's outgoing invites into the reused _squadInviteOutcomes buffer, removes
        /// each expired one from the squad, and then raises one event per removed invite.
        /// </summary>
        private void ServiceOutcomeExpiredInvites()
        {
            List<SquadInviteOutcome> expiredInvites = null;

            var squad = _currentSquad;
            if (squad == null)
            {
                return;
            }

            squad.GetOutcomeInvitesTo(ref _squadInviteOutcomes);
            foreach (var invite in _squadInviteOutcomes.Values)
            {
                if (invite.IsExpired())
                {
                    if (expiredInvites == null)
                    {
                        expiredInvites = new List<SquadInviteOutcome>();
                    }
                    expiredInvites.Add(invite);
                }
            }
            if (expiredInvites == null)
            {
                return;
            }
            foreach (var expiredInvite in expiredInvites)
            {
               squad.RemoveInvite(expiredInvite);
            }
            foreach (var expiredInvite in expiredInvites)
            {
                FireInviteExpired(expiredInvite);
            }
        }

        /// <summary>
        /// Listener exceptions are caught and logged so one failing handler does not abort the rest
        /// of the tick's expiry processing.
        /// </summary>
        private void FireInviteExpired(SquadInviteIncome invite)
        {
            try
            {
                OnIncomeInviteExpired?.Invoke(invite);
            }
            catch (Exception e)
            {
                Log.Error(
                    e,
                    "Unexpected error on notify that income invite expired (squad_id=" +
                    invite.SquadId.Value
                );
            }
        }

        private void FireInviteExpired(SquadInviteOutcome invite)
        {
            try
            {
                OnOutcomeInviteExpired?.Invoke(invite);
            }
            catch (Exception e)
            {
                Log.Error(
                    e,
                    "Unexpected error on notify that outcome invite expired (squad_id=" +
                    invite.SquadId.Value
                );
            }
        }

        /// <summary>
        /// Runs on the task pool outside the command queue and touches only _invites, under its
        /// lock, never the current squad. The inviter's profile is fetched first to get the display
        /// name.
        /// </summary>
        private void OnSquadInviteReceived(LobbyInvitePlayerNotification notification)
        {
            Task.Factory.StartNew(async () =>
            {
                var playerId = notification.MemberId;
                var players = await _client.OtherPlayers.GetPlayers(new[] { notification.MemberId });
                var playerInfo = players[playerId];
                SquadInviteIncome invite;
                lock (_invites)
                {
                    // The id counter is bumped under the same lock, so ids are unique and
                    // increasing; a dropped duplicate still consumes an id, so ids can have gaps.
                    _lastIncomeInviteId++;
                    invite = new SquadInviteIncome(
                        new SquadInviteIncomeId(_lastIncomeInviteId),
                        notification.LobbyId,
                        notification.CreatedAt,
                        _incomeInviteTimeout,
                        playerId,
                        playerInfo.Profile.PlayerName
                    );

                    // Only one invite per squad is held: when one already exists, the earlier
                    // invite is kept, the new one is dropped after a debug log, and no event is
                    // raised.
                    if (_invites.TryGetValue(invite.SquadId, out var invalidInvite))
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug(
                                "Duplicate invite received " +
                                $"(lobby_id={invite.SquadId.Value}" +
                                $",prev_member_id={invalidInvite.InvitingPlayerId.Value}" +
                                $",prev_created_at={invalidInvite.CreatedAt:yyyy-MM-dd hh:mm:ss}" +
                                $",new_member_id={invite.InvitingPlayerId.Value}" +
                                $",new_created_at={invite.CreatedAt:yyyy-MM-dd hh:mm:ss})");
                        }

                        return;
                    }

                    _invites.Add(invite.SquadId, invite);
                }
                // The received event is posted only after the invite is already visible through
                // GetIncomeInvites.
                _mainThreadActionsQueue.Enqueue(() =>
                {
                    OnIncomeInviteReceived?.Invoke(invite);
                });
            });
        }

        /// <summary>
        /// A join for a member already present is logged and ignored; the squad version still
        /// advances because the action completes normally.
        /// </summary>
        private void OnSquadMemberJoined(LobbyMemberJoinedNotification notification)
        {
            NotificationHandler(
                notification,
                a => a.LobbyId,
                a => a.LobbyVersion,
                a => a.MemberId,
                async (_, squad, memberId) =>
                {
                    if (squad.HasMember(memberId))
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug("Join member notification received but member already in squad " +
                                      $"(squad_id={squad.Id.Value},member_id={memberId.Value})");
                        }
                        return;
                    }

                    // Goes through AddSquadMembers so the profile lookup, name fallback and joined
                    // event are shared with snapshot refreshes.
                    await AddSquadMembers(squad, new[] { memberId });
                }
            );
        }

        private void OnSquadMemberLeaved(LobbyMemberLeaveNotification notification)
        {
            NotificationHandler(
                notification,
                a => a.LobbyId,
                a => a.LobbyVersion,
                a => a.MemberId,
                (_, squad, memberId) =>
                {
                    if (squad.HasMember(memberId) == false)
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug("Leave member notification received but member already not in squad " +
                                      $"(squad_id={squad.Id.Value},member_id={memberId.Value})");
                        }
                        return Task.CompletedTask;
                    }

                    // A kicked player is told of its own removal: the squad is no longer its own,
                    // so it is forgotten before the leave event reaches the listeners.
                    if (memberId == EnsureThatPlayerAuthorized())
                    {
                        _currentSquad = null;
                    }

                    RemoveSquadMembers(squad, new[] { memberId });
                    return Task.CompletedTask;
                });
        }

        /// <summary>
        /// The ready status comes from the notification's member data. If that data holds only one
        /// of the two keys, SetMemberReadyToBattleStatus throws and this notification's version is
        /// not applied.
        /// </summary>
        private void OnSquadMemberDataChanged(LobbyMemberDataChangedNotification notification)
        {
            NotificationHandler(
                notification,
                a => a.LobbyId,
                a => a.LobbyVersion,
                a => a.MemberId,
                (a, squad, memberId) =>
                {
                    if (squad.HasMember(memberId) == false)
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug("Member data changed notification received but member not in squad " +
                                      $"(squad_id={squad.Id.Value},member_id={memberId.Value})");
                        }
                        return Task.CompletedTask;
                    }

                    SetMemberReadyToBattleStatus(squad, memberId, a.MemberData);
                    return Task.CompletedTask;
                });
        }

        /// <summary>
        /// The notification's OwnerId is used as the member id; an owner not in the local member
        /// list is ignored here, while a snapshot refresh sets the owner without that check.
        /// </summary>
        private void OnSquadOwnerChangedHandler(LobbyOwnerChangedNotification notification)
        {
            NotificationHandler(
                notification,
                a => a.LobbyId,
                a => a.LobbyVersion,
                a => a.OwnerId,
                (_, squad, memberId) =>
                {
                    if (squad.HasMember(memberId) == false)
                    {
                        if (Log.IsDebugEnabled())
                        {
                            Log.Debug("Squad owner changed notification received but member not in squad " +
                                      $"(squad_id={squad.Id.Value},member_id={memberId.Value})");
                        }
                        return Task.CompletedTask;
                    }

                    UpdateSquadOwner(squad, memberId);
                    return Task.CompletedTask;
                });
        }

        /// <summary>
        /// Server time is read first so the age of a matchmaking enqueue is measured on the server
        /// clock.
        /// </summary>
        private void OnSquadDataChanged(LobbyDataChangedNotification notification)
        {
            NotificationHandler(
                notification,
                a => a.LobbyId,
                a => a.LobbyVersion,
                async (_, squad) =>
                {
                    var serverTime = await _client.Player.GetSystemDateTime();

                    UpdateSquadReadyToBattleState(
                        squad,
                        serverTime,
                        _.LobbyData
                    );
                });
        }

        /// <summary>
        /// Ids and version are read from the notification at once, but the check and the action run
        /// later as a command, after earlier commands and against whatever squad is current then.
        /// If the local version is v, a notification at v or lower is dropped, one at v.Next() runs
        /// the action and then becomes the local version, and any other triggers a full snapshot
        /// refresh.
        /// </summary>
        private void NotificationHandler<T>(
            T notification,
            Func<T, LobbyId> squadIdProvider,
            Func<T, Version> squadVersionProvider,
            Func<T, PlayerId> memberIdProvider,
            Func<T, Squad, PlayerId, Task> action)
        {
            var squadId = squadIdProvider(notification);
            var squadVersion = squadVersionProvider(notification);
            var memberId = memberIdProvider(notification);
            Do(async _ =>
            {
                var squad = _currentSquad;
                if (squad == null || squad.Id != squadId)
                {
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug($"{typeof(T).Name} notification received but squad not exist " +
                                  $"(squad_id={squadId}," +
                                  $"member_id={memberId})");
                    }
                    return;
                }

                // Older or equal versions are already covered by an earlier notification or
                // snapshot.
                if (squadVersion <= squad.Version)
                {
                    return;
                }

                if (squadVersion == squad.Version.Next())
                {
                    // The version is advanced only after the action completes; if the action
                    // throws, the version stays, so the following notification sees a gap and
                    // forces a snapshot refresh.
                    await action(notification, squad, memberId);
                    UpdateSquadVersion(squad, squadVersion);
                    return;
                }

                if (Log.IsDebugEnabled())
                {
                    Log.Debug($"Squad inconsistency detected force update with snapshot " +
                              $"(squad_id={squadId}," +
                              $"squad_version={squad.Version}," +
                              $"notification_version={squadVersion})");
                }
                // Any other version means notifications were missed, so the whole squad is
                // reloaded instead of applying this one.
                await UpdateSquadWithSnapshot();
            });
        }

        /// <summary>
        /// Same version rules as the overload above, for notifications that carry no member id.
        /// </summary>
        private void NotificationHandler<T>(
            T notification,
            Func<T, LobbyId> squadIdProvider,
            Func<T, Version> squadVersionProvider,
            Func<T, Squad, Task> action)
        {
            var squadId = squadIdProvider(notification);
            var squadVersion = squadVersionProvider(notification);
            Do(async _ =>
            {
                var squad = _currentSquad;
                if (squad == null || squad.Id != squadId)
                {
                    if (Log.IsDebugEnabled())
                    {
                        Log.Debug($"{typeof(T).Name} notification received but squad not exist " +
                                  $"(squad_id={squadId})");
                    }
                    return;
                }

                if (squadVersion <= squad.Version)
                {
                    return;
                }

                if (squadVersion == squad.Version.Next())
                {
                    await action(notification, squad);
                    UpdateSquadVersion(squad, squadVersion);
                    return;
                }

                if (Log.IsDebugEnabled())
                {
                    Log.Debug($"Squad inconsistency detected force update with snapshot " +
                              $"(squad_id={squadId}," +
                              $"squad_version={squad.Version}," +
                              $"notification_version={squadVersion})");
                }
                await UpdateSquadWithSnapshot();
            });
        }

        /// <summary>
        /// The flag keeps at most one check queued or running. It and the stopwatch are reset
        /// through the main-thread queue when the check ends, so the next period is timed from the
        /// end of the previous check, not its start.
        /// </summary>
        private void ScheduleSquadConsistencyCheck()
        {
            if (_squadConsistencyCheckScheduled)
            {
                return;
            }

            if (_timeSinceLastCheck.Elapsed < _checkSquadPeriod)
            {
                return;
            }

            _squadConsistencyCheckScheduled = true;
            Do(async _ =>
            {
                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Start squad periodical actualization.");
                }

                try
                {
                    // Errors are logged here so a failed refresh does not fault the command's
                    // task.
                    await UpdateSquadWithSnapshot();
                }
                catch (Exception e)
                {
                    Log.Error(e, "Unexpected error on periodical squad actualization.");
                }
                finally
                {
                    _mainThreadActionsQueue.Enqueue(() =>
                    {
                        _timeSinceLastCheck.Restart();
                        _squadConsistencyCheckScheduled = false;
                    });
                }
            });
        }

        /// <summary>
        /// Asks the server for the lobby together with the known version, and a None result is
        /// treated as up to date. Members, owner, enqueue state and finally the version are applied
        /// in that order, so if a step throws, the old version is kept and a later check or
        /// notification retries.
        /// </summary>
        private async Task UpdateSquadWithSnapshot()
        {
            var squad = _currentSquad;
            if (squad == null)
            {
                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Can't update null squad from snapshot.");
                }
                return;
            }

            DateTime serverTime;
            Maybe<Versioned<LobbySnapshot>> squadSnapshotMaybe;
            try
            {
                serverTime = await _client.Player.GetSystemDateTime();
                squadSnapshotMaybe = await _client.Lobby.GetLobby(squad.Id, Maybe<Version>.Some(squad.Version));
            }
            catch (Exception e) when (e.IsErrorOf<MetaEngineException>(Talvitec.Meta.Engine.Commons.ErrorCode.LobbyNotFound, out _))
            {
                // A vanished lobby clears the current squad and raises OnSquadDisbanded with the
                // old squad's id.
                _currentSquad = null;
                _mainThreadActionsQueue.Enqueue(() =>
                {
                    OnSquadDisbanded?.Invoke(squad.Id);
                });
                return;
            }
            catch (Exception e)
            {
                Log.Error(e, "Unexpected error on fetch squad");
                return;
            }

            if (squadSnapshotMaybe.TryGet(out var squadSnapshot) == false)
            {
                Log.Warn("Squad already in actual state " +
                         $"(squad_id={squad.Id.Value}," +
                         $"squad_version={squad.Version.Value})");
                return;
            }
            await UpdateSquadWithSnapshot(squad, squadSnapshot);
            UpdateSquadOwner(squad, squadSnapshot.Value.OwnerId);
            UpdateSquadReadyToBattleState(squad, serverTime, squadSnapshot.Value.Data);
            UpdateSquadVersion(squad, squadSnapshot.Version);
        }

        private async Task UpdateSquadWithSnapshot(Squad squad, Versioned<LobbySnapshot> versionedSnapshot)
        {
            var squadSnapshot = versionedSnapshot.Value;
            await UpdateSquadMembers(
                squad,
                squadSnapshot
                );
        }

        /// <summary>
        /// Diffs local members against the snapshot by removing each matched member from a copy;
        /// whatever remains was not in the snapshot. E.g. local {A, B, C} and snapshot {B, C, D}: D
        /// is added, A is removed, then ready statuses are applied from every snapshot member.
        /// </summary>
        private async Task UpdateSquadMembers(Squad squad, LobbySnapshot squadSnapshot)
        {
            // The buffer is null until the first GetMembersTo call fills it by ref, hence the
            // null-conditional clear.
            _reusableSquadMembers?.Clear();
            List<PlayerId> newMembers = null;
            squad.GetMembersTo(ref _reusableSquadMembers);
            foreach (var member in squadSnapshot.Members)
            {
                if (_reusableSquadMembers.ContainsKey(member.Id) == false)
                {
                    if (newMembers == null)
                    {
                        newMembers = new List<PlayerId>();
                    }
                    newMembers.Add(member.Id);
                }
                else
                {
                    _reusableSquadMembers.Remove(member.Id);
                }
            }

            await AddSquadMembers(squad, newMembers);
            RemoveSquadMembers(squad, _reusableSquadMembers.Keys);
            SetMembersReadyToBattleStatus(squad, squadSnapshot.Members);
        }

        /// <summary>
        /// Added members get one batched profile lookup and the same "#" plus id name fallback as
        /// CreateSquadFromSnapshot. A member for which AddMember returns false gets no log and no
        /// event.
        /// </summary>
        private async Task AddSquadMembers(Squad squad, IReadOnlyList<PlayerId> membersIds)
        {
            if (membersIds == null || membersIds.Count == 0)
            {
                return;
            }

            var players = await _client.OtherPlayers.GetPlayers(membersIds);
            foreach (var memberId in membersIds)
            {
                var memberName = players.TryGetValue(memberId, out var memberInfo)
                    ? memberInfo.Profile.PlayerName
                    : $"#{memberId.Value}";

                if (squad.AddMember(memberId, memberName) == false)
                {
                    continue;
                }

                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Player joined to squad " +
                              $"(squad_id={squad.Id}," +
                              $"member_id={memberId})");
                }

                _mainThreadActionsQueue.Enqueue(() =>
                {
                    OnMemberJoinedToSquad?.Invoke(memberId, squad);
                });
            }
        }

        /// <summary>
        /// Only members that RemoveMember reports as removed get a log and an OnMemberLeavedSquad
        /// event, so repeated removals stay silent.
        /// </summary>
        private void RemoveSquadMembers(Squad squad, IReadOnlyCollection<PlayerId> membersIds)
        {
            if (membersIds == null || membersIds.Count == 0)
            {
                return;
            }

            foreach (var memberId in membersIds)
            {
                if (squad.RemoveMember(memberId) == false)
                {
                    continue;
                }

                if (Log.IsDebugEnabled())
                {
                    Log.Debug("Member leaved from squad " +
                              $"(squad_id={squad.Id.Value}," +
                              $"member_id={memberId.Value})");
                }

                _mainThreadActionsQueue.Enqueue(() =>
                {
                    OnMemberLeavedSquad?.Invoke(memberId, squad);
                });
            }
        }

        private void SetMembersReadyToBattleStatus(Squad squad, IEnumerable<LobbySnapshot.Member> members)
        {
            foreach (var member in members)
            {
                SetMemberReadyToBattleStatus(squad, member.Id, member.Data);
            }
        }

        /// <summary>
        /// Neither key present means the member has never written a status, since
        /// SetIsReadyToBattle always writes both, and is skipped; one key alone throws and fails
        /// the current command. The event is posted only when SetMemberReadyToBattle reports a
        /// change.
        /// </summary>
        private void SetMemberReadyToBattleStatus(Squad squad, PlayerId playerId, BundleSnapshot data)
        {
            List<String> notFoundKeys = null;
            if (data.TryGet(SquadMemberDataKey.MemberReadyToBattleStatus, out var isMemberReadyToBattleStatus) == false)
            {
                notFoundKeys = new List<String>();
                notFoundKeys.Add(SquadMemberDataKey.MemberReadyToBattleStatus.ToString());
            }
            if (data.TryGet(SquadMemberDataKey.MemberReadyToBattleNumber, out var memberReadyToBattleIndex) == false)
            {
                if (notFoundKeys == null)
                {
                    notFoundKeys = new List<String>();
                }
                notFoundKeys.Add(SquadMemberDataKey.MemberReadyToBattleNumber.ToString());
            }

            if (notFoundKeys != null)
            {
                if (notFoundKeys.Count == 2)
                {
                    return;
                }
                throw new MetaEngineException(
                    "Member data should contains required keys but some not found " +
                    $"(not_found_keys=[{String.Join(", ", notFoundKeys)}]");
            }

            var readyToBattleStatus = isMemberReadyToBattleStatus.AsBool();
            var battleNumber = memberReadyToBattleIndex.AsInt();
            if (squad.SetMemberReadyToBattle(playerId, battleNumber, readyToBattleStatus) == false)
            {
                return;
            }

            if (Log.IsDebugEnabled())
            {
                Log.Debug("Player ready to battle status changed " +
                          $"(squad_id={squad.Id}," +
                          $"member_id={playerId}," +
                          $"is_ready={readyToBattleStatus}," +
                          $"battle_number={battleNumber})");
            }

            _mainThreadActionsQueue.Enqueue(() =>
            {
                OnMemberReadyToBattleChanged?.Invoke(playerId, squad, readyToBattleStatus);
            });
        }

        /// <summary>
        /// Reads the enqueue pair written by StartMatchMaking and, when the squad accepts the
        /// battle number and the enqueue is younger than the timeout, posts OnGoToMatchMaking.
        /// </summary>
        private void UpdateSquadReadyToBattleState(
            Squad squad,
            DateTime serverTime,
            BundleSnapshot data)
        {
            List<String> notFoundKeys = null;
            if (data.TryGet(SquadMemberDataKey.SquadReadyToBattleNumber, out var enqueuedBattleIndexValue) == false)
            {
                notFoundKeys = new List<String>();
                notFoundKeys.Add(SquadMemberDataKey.SquadReadyToBattleNumber.ToString());
            }
            if (data.TryGet(SquadMemberDataKey.SquadReadyToBattleTime, out var enqueuedBattleTimeValue) == false)
            {
                if (notFoundKeys == null)
                {
                    notFoundKeys = new List<String>();
                }
                notFoundKeys.Add(SquadMemberDataKey.SquadReadyToBattleTime.ToString());
            }

            // Both keys missing means the squad has never been enqueued (the leader sets them
            // only in StartMatchMaking), and that is skipped silently, as for member data.
            // Exactly one missing is malformed data and throws.
            if (notFoundKeys != null)
            {
                if (notFoundKeys.Count == 2)
                {
                    return;
                }
                throw new MetaEngineException(
                    "Squad data should contains required keys but some not found " +
                    $"(not_found_keys=[{String.Join(", ", notFoundKeys)}]");
            }

            var enqueueTime = enqueuedBattleTimeValue.AsDateTime();
            var enqueueBattleNumber = enqueuedBattleIndexValue.AsInt();
            // When the squad reports no change for this battle number, nothing is posted.
            if (squad.SetEnqueuedBattleNumber(enqueueBattleNumber) == false)
            {
                return;
            }

            // With a 30 s timeout, an enqueue stamped 12:00:00 and a server time of 12:00:45 give
            // 45 s, so the squad is not sent; the battle number is still recorded by the call
            // above.
            var timeSinceEnque = serverTime - enqueueTime;
            if (timeSinceEnque >= _goToMatchMakingQueueTimeout)
            {
                Log.Warn(
                    "Squad enqueue to matchmaking queue notification received, but enqueue timeout expired " +
                    $"(squad_id={squad.Id.Value}," +
                    $"squad_time_since_reade={timeSinceEnque.TotalSeconds:F2}s)");
                return;
            }

            var squadMatchMakingData = new SquadData($"{squad.Id}_{enqueueBattleNumber}", squad.MembersCount);
            _mainThreadActionsQueue.Enqueue(() =>
            {
                OnGoToMatchMaking?.Invoke(squadMatchMakingData);
            });
        }

        /// <summary>
        /// The event is posted only when SetOwner reports an actual change.
        /// </summary>
        private void UpdateSquadOwner(Squad squad, PlayerId newOwnerId)
        {
            if (squad.SetOwner(newOwnerId) == false)
            {
                return;
            }

            if (Log.IsDebugEnabled())
            {
                Log.Debug("Squad owner changed " +
                          $"(squad_id={squad.Id.Value}," +
                          $"owner_id={newOwnerId.Value})");
            }

            _mainThreadActionsQueue.Enqueue(() =>
            {
                OnSquadOwnerChanged?.Invoke(newOwnerId, squad);
            });
        }

        private static void UpdateSquadVersion(Squad squad, Version newVersion)
        {
            squad.SetVersion(newVersion);
        }

        /// <summary>
        /// Adapts actions without a result; the task is not returned, so the notification paths
        /// that use this overload cannot observe failures.
        /// </summary>
        private void Do(Func<PlayerId, Task> task)
        {
            Do(async playerId =>
            {
                await task(playerId);
                return Unit.Instance;
            });
        }

        /// <summary>
        /// Binds the command to the player authorized at enqueue time and returns its completion
        /// task; nothing runs until a tick dequeues it.
        /// </summary>
        private Task<T> Do<T>(Func<PlayerId, Task<T>> task)
        {
            var command = new AsyncCommand<T>(EnsureThatPlayerAuthorized(), task);
            lock (_asyncCommands)
            {
                _asyncCommands.Enqueue(command);
            }
            return command.Task;
        }

        /// <summary>
        /// Starts the head of the queue only if no command is in flight. The slot is freed in
        /// finally and the next command starts on a later tick, so commands never overlap and run
        /// in FIFO order.
        /// </summary>
        private void ProcessAsyncCommandsQueue()
        {
            IAsyncCommand currentAsyncCommand;
            lock (_asyncCommands)
            {
                if (_currentAsyncCommand != null)
                {
                    return;
                }
                if (_asyncCommands.TryDequeue(out _currentAsyncCommand) == false)
                {
                    return;
                }

                currentAsyncCommand = _currentAsyncCommand;
            }

            Task.Factory.StartNew(async () =>
            {
                try
                {
                    await _authorizedConnection.Reconnect();
                    await currentAsyncCommand.Execute();
                }
                catch (Exception e)
                {
                    // A failed reconnect fails the command, so its caller sees the error.
                    currentAsyncCommand.Fail(e);
                }
                finally
                {
                    lock (_asyncCommands)
                    {
                        _currentAsyncCommand = null;
                    }
                }
            });
        }

        /// <summary>
        /// Non-generic view that lets one queue hold commands with different result types.
        /// </summary>
        private interface IAsyncCommand
        {
            Task Execute();
            void Fail(Exception e);
        }

        /// <summary>
        /// Pairs a task factory with a TaskCompletionSource so callers get a task at enqueue time
        /// while the work starts later. The source is created without
        /// RunContinuationsAsynchronously, so awaiting callers can resume inline on the worker that
        /// completes it rather than on the main thread.
        /// </summary>
        private class AsyncCommand<T>: IAsyncCommand
        {
            private readonly PlayerId _playerId;
            private readonly Func<PlayerId, Task<T>> _taskFactory;
            private readonly TaskCompletionSource<T> _taskCompletionSource;

            public AsyncCommand(PlayerId playerId, Func<PlayerId, Task<T>> taskFactory)
            {
                _playerId = playerId;
                _taskFactory = taskFactory;
                _taskCompletionSource = new TaskCompletionSource<T>();
            }

            public Task<T> Task => _taskCompletionSource.Task;

            /// <summary>
            /// Every exception from the factory goes into the completion source, so this never
            /// throws to ProcessAsyncCommandsQueue; Fail is reached only when the reconnect before
            /// it fails.
            /// </summary>
            public async Task Execute()
            {
                try
                {
                    var result = await _taskFactory.Invoke(_playerId);
                    _taskCompletionSource.SetResult(result);
                }
                catch (Exception e)
                {
                    _taskCompletionSource.SetException(e);
                }
            }

            public void Fail(Exception e) => _taskCompletionSource.SetException(e);
        }

        /// <summary>
        /// Used as the lobby member limit only when creating a squad; joined squads take the limit
        /// from their snapshot.
        /// </summary>
        private const Int32 MaxSquadMembersCount = 5;

        private static readonly ILog Log = LogManager.CreateLog<SquadManager>();
        private readonly GatewayClient _client;
        private readonly IAuthorizedConnection _authorizedConnection;
        private readonly ITimeProvider _mainThreadUpdate;
        private readonly IMainThreadActionsQueue _mainThreadActionsQueue;
        private readonly TimeSpan _incomeInviteTimeout;
        private readonly TimeSpan _outcomeInviteTimeout;
        private readonly TimeSpan _goToMatchMakingQueueTimeout;
        /// <summary>
        /// Also serves as its own lock object; keyed by squad id, so at most one incoming invite
        /// per squad is kept.
        /// </summary>
        private readonly Dictionary<LobbyId, SquadInviteIncome> _invites
            = new Dictionary<LobbyId, SquadInviteIncome>();
        private Int32 _lastIncomeInviteId;
        private readonly TimeSpan _checkSquadPeriod;
        private readonly IWaitTimeResolverFactory _waitTimeResolverFactory;

        private Boolean _squadConsistencyCheckScheduled;

        /// <summary>
        /// Also the lock object that guards _currentAsyncCommand.
        /// </summary>
        private readonly Queue<IAsyncCommand> _asyncCommands = new Queue<IAsyncCommand>();
        private IAsyncCommand _currentAsyncCommand;
        /// <summary>
        /// Written by commands running on task-pool threads and read from the update tick and the
        /// handlers; readers copy it to a local before use.
        /// </summary>
        private volatile Squad _currentSquad;
        /// <summary>
        /// Not started at construction; CreateSquad and AcceptInvite start it with Restart, and
        /// each finished consistency check restarts it.
        /// </summary>
        private readonly Stopwatch _timeSinceLastCheck = new Stopwatch();
        /// <summary>
        /// Reused buffer that Squad.GetOutcomeInvitesTo fills on each tick while a squad exists.
        /// </summary>
        private Dictionary<PlayerId, SquadInviteOutcome> _squadInviteOutcomes = new Dictionary<PlayerId, SquadInviteOutcome>();
        private Dictionary<PlayerId, ISquadMember> _reusableSquadMembers;
    }
}
