/*
 * Squad holds one matchmaking squad's members, pending outgoing invites, owner, version and a
 * battle counter, with all of that state guarded by one private lock. Invites are registered per
 * player and cleared when that player joins through AddMember. SetEnqueuedBattleNumber advances
 * the counter and resets every member's readiness for the following battle. SetMemberReadyToBattle
 * then accepts only battle numbers at or above BattlesCount. The SquadCompanion extensions turn
 * the ref-copy methods into snapshot collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Lobby;
using Talvitec.Jas.Shared.Logging;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogManager = Talvitec.Jas.Shared.Logging.LogManager;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Jas.Shared.MatchMaking.Squads
{
    public class Squad : ISquad
    {
        private readonly IWaitTimeResolverFactory _waitTimeResolverFactory;
        private readonly TimeSpan _inviteTimeout;
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Keyed by invited player, so each player has at most one pending outgoing invite at a
        /// time.
        /// </summary>
        private readonly Dictionary<PlayerId, SquadInviteOutcome> _invites =
            new Dictionary<PlayerId, SquadInviteOutcome>();

        private readonly Dictionary<PlayerId, SquadMember> _members;
        /// <summary>
        /// Holds the last battle number passed to SetEnqueuedBattleNumber. It starts at -1, so
        /// BattlesCount starts at 0.
        /// </summary>
        private int _readyBattleNumber;
        private Version _version;

        public Squad(LobbyId id, Version version, PlayerId ownerId, IReadOnlyCollection<SquadMember> members,
            int maxMembersCount, TimeSpan inviteTimeout, IWaitTimeResolverFactory waitTimeResolverFactory)
        {
            Id = id;
            OwnerId = ownerId;
            MaxMembersCount = maxMembersCount;
            _version = version;
            _inviteTimeout = inviteTimeout;
            // ToDictionary throws ArgumentException if two members share a PlayerId, so the
            // initial members must be unique.
            _members = members.ToDictionary(a => a.PlayerId);
            _waitTimeResolverFactory = waitTimeResolverFactory;
            _readyBattleNumber = -1;
        }

        public LobbyId Id { get; }
        public Version Version => _version;
        public PlayerId OwnerId { get; private set; }

        public int MembersCount
        {
            get
            {
                lock (_syncRoot)
                {
                    return _members.Count;
                }
            }
        }

        public int MaxMembersCount { get; }

        /// <summary>
        /// Derived from the counter: after enqueuing battle 2, BattlesCount is 3.
        /// </summary>
        public int BattlesCount => _readyBattleNumber + 1;

        /// <summary>
        /// Reuses the caller's dictionary to avoid allocation, creating one only when null. It
        /// copies under the lock so the caller gets a consistent snapshot that later changes do not
        /// affect.
        /// </summary>
        public void GetOutcomeInvitesTo(ref Dictionary<PlayerId, SquadInviteOutcome> outInvites)
        {
            lock (_syncRoot)
            {
                if (outInvites == null) outInvites = new Dictionary<PlayerId, SquadInviteOutcome>();
                outInvites.Clear();
                foreach (var (key, value) in _invites) outInvites.Add(key, value);
            }
        }

        public void RegisterInvite(PlayerId playerId)
        {
            lock (_syncRoot)
            {
                // A fresh invite replaces any earlier one for the same player and so restarts its
                // expiration timer.
                var invite = new SquadInviteOutcome(Id, playerId, _inviteTimeout, _waitTimeResolverFactory);
                _invites[playerId] = invite;
            }

            // Logging runs after the lock is released, so it does not extend the time other
            // threads wait.
            if (Log.IsDebugEnabled())
                Log.Debug(
                    $"Squad outcome invite was registered (squad_id={Id.Value},player_id={playerId.Value})");
        }

        public void RemoveInvite(SquadInviteOutcome invite)
        {
            // Guards against removing an invite that belongs to another squad, since removal below
            // is keyed only by player.
            Ensure.That(invite.SquadId == Id, nameof(invite), "Can't remove invite from other squad.");

            bool removed;
            lock (_syncRoot)
            {
                // Removes whichever invite is currently stored for that player. removed stays
                // false if the player had none, and then nothing is logged.
                removed = _invites.Remove(invite.PlayerId);
            }

            if (removed && Log.IsDebugEnabled())
                Log.Debug(
                    $"Squad outcome invite was removed (squad_id={Id.Value},player_id={invite.PlayerId.Value},"
                    + $"time_till_expiration={invite.TimeTillExpiration})");
        }

        /// <summary>
        /// Same copy-into-caller pattern as GetOutcomeInvitesTo, exposing members as ISquadMember.
        /// </summary>
        public void GetMembersTo(ref Dictionary<PlayerId, ISquadMember> outSquadMembers)
        {
            lock (_syncRoot)
            {
                if (outSquadMembers == null) outSquadMembers = new Dictionary<PlayerId, ISquadMember>();
                outSquadMembers.Clear();
                foreach (var (key, value) in _members) outSquadMembers.Add(key, value);
            }
        }


        public bool HasMember(PlayerId playerId)
        {
            lock (_syncRoot)
            {
                return _members.ContainsKey(playerId);
            }
        }

        public bool AddMember(PlayerId playerId, string playerName)
        {
            lock (_syncRoot)
            {
                // A duplicate join returns false and leaves the player's pending invite untouched.
                if (_members.ContainsKey(playerId)) return false;

                _members.Add(playerId, new SquadMember(playerId, playerName));
                // Joining consumes the player's pending invite, if any.
                _invites.Remove(playerId);
                return true;
            }
        }

        public bool RemoveMember(PlayerId playerId)
        {
            lock (_syncRoot)
            {
                return _members.Remove(playerId);
            }
        }

        public bool SetMemberReadyToBattle(PlayerId memberId, int battleNumber, bool isMemberReadyToBattle)
        {
            lock (_syncRoot)
            {
                // Rejects readiness for battles already enqueued. With battle 2 enqueued,
                // BattlesCount is 3, so battle 2 is rejected and battle 3 is passed on.
                if (battleNumber < BattlesCount) return false;

                if (!_members.TryGetValue(memberId, out var member)) return false;

                // The final answer comes from the member's own SetIsReadyToBattle.
                return member.SetIsReadyToBattle(battleNumber, isMemberReadyToBattle);
            }
        }

        public bool SetOwner(PlayerId newOwnerId)
        {
            lock (_syncRoot)
            {
                // Returns false when the owner does not change, so callers can tell a real change
                // from a repeat.
                if (OwnerId == newOwnerId)
                    return false;

                OwnerId = newOwnerId;
                return true;
            }
        }

        public void SetVersion(Version newVersion)
        {
            lock (_syncRoot)
            {
                _version = newVersion;
            }
        }

        /// <summary>
        /// Set next battle number that members of this squad will enqueue.
        /// All members set as not ready to battle.
        /// <param name="battleNumber">Battle number that will enqueue in nearest future</param>
        /// <returns>true if set</returns>
        /// </summary>
        public bool SetEnqueuedBattleNumber(int battleNumber)
        {
            lock (_syncRoot)
            {
                // The number must strictly increase. A repeated or older battle number returns
                // false and leaves readiness as it is.
                if (_readyBattleNumber >= battleNumber) return false;
                _readyBattleNumber = battleNumber;
                // Uses BattlesCount after the update, so readiness is cleared for battleNumber +
                // 1. Enqueuing 4 resets every member to not ready for battle 5.
                foreach (var (_, member) in _members) member.SetIsReadyToBattle(BattlesCount, false);
                return true;
            }
        }

        private static readonly ILog Log = LogManager.CreateLog<Squad>();
    }

    public static class SquadCompanion
    {
        /// <summary>
        /// Fills a new dictionary and returns its Values view, a snapshot the squad no longer
        /// touches.
        /// </summary>
        public static IReadOnlyCollection<SquadInviteOutcome> GetSquadOutcomeInvites(this ISquad squad)
        {
            var dic = new Dictionary<PlayerId, SquadInviteOutcome>();
            squad.GetOutcomeInvitesTo(ref dic);

            return dic.Values;
        }

        public static IReadOnlyCollection<ISquadMember> GetSquadMembers(this ISquad squad)
        {
            var dic = new Dictionary<PlayerId, ISquadMember>();
            squad.GetMembersTo(ref dic);

            return dic.Values;
        }
    }
}
