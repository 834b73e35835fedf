/*
 * Turns incoming lobby requests carrying DTOs into calls on a single lobby held by this instance.
 * CreateLobby must come first; each other request checks that the lobby exists and otherwise logs
 * and throws a LobbyNotFound MetaEngineException. Bundle DTOs are converted to snapshots, keys and
 * values through DtoToModelConverter before the lobby sees them. Create, Join, Leave and Kick
 * reply with a full lobby snapshot, GetLobbySnapshot may reply with nothing, and the data and
 * invite calls return nothing.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Commons.Time;
using Version = Talvitec.Meta.Engine.Core.Engine.Model.Version;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public class LobbyLogic : ILobbyLogic
    {
        //
        // Fields
        //
        private static readonly ILog Log = LogManager.Create<LobbyLogic>();

        private readonly ILobbyMemberFactory _lobbyMemberFactory;
        private readonly ITimeProvider _timeProvider;
        /// <summary>
        /// Evaluated afresh on every LobbyId read, including inside log messages and the duplicate
        /// check.
        /// </summary>
        private readonly Func<LobbyId> _lobbyId;

        /// <summary>
        /// Null until CreateLobby succeeds and only assigned there, so one instance serves one
        /// lobby.
        /// </summary>
        private ILobby _lobby;

        //
        // Constructor
        //
        public LobbyLogic(
            Func<LobbyId> lobbyId,
            ILobbyMemberFactory lobbyMemberFactory,
            ITimeProvider timeProvider)
        {
            this._lobbyId = lobbyId;
            _lobbyMemberFactory = lobbyMemberFactory;
            _timeProvider = timeProvider;
        }

        //
        // Public
        //
        public LobbyId LobbyId => _lobbyId();

        public LobbyDto CreateLobby(
            PlayerId ownerId,
            BundleDto lobbyData,
            BundleDto ownerData,
            int membersLimit)
        {
            // Both snapshots are built before the existence check because the duplicate test
            // compares them with the current lobby's data.
            var lobbyDataSnapshot = DtoToModelConverter.CreateBundleSnapshot(lobbyData);
            var ownerDataSnapshot = DtoToModelConverter.CreateBundleSnapshot(ownerData);

            if (_lobby != null)
            {
                // A repeated identical create request (same lobby id, owner, lobby data and owner
                // data) counts as success and is answered with the current snapshot; any
                // difference throws InvalidOperationException.
                if (_lobby.Id == LobbyId
                    && _lobby.OwnerId == ownerId
                    && _lobby.GetLobbyDataSnapshot().Equals(lobbyDataSnapshot)
                    && _lobby.GetMemberDataSnapshot(ownerId).Equals(ownerDataSnapshot))
                {
                    // Duplicate request detected. That's ok for stochastic our environment.
                }
                else
                {
                    Log.E($"Can't create lobby because it already exists (lobby_id={LobbyId.Value}," +
                          $"owner_id={ownerId.Value})");

                    throw new InvalidOperationException("Can't create lobby because it already exists");
                }

                if (Log.IsDebugEnabled())
                {
                    Log.D($"Register lobby request duplicate detected (lobby_id={LobbyId.Value}," +
                          $"owner_id={ownerId.Value})");
                }

                return CreateLobbySnapshotResponse();
            }
            else
            {
                _lobby = new Lobby(
                    LobbyId,
                    ownerId,
                    lobbyDataSnapshot,
                    ownerDataSnapshot,
                    _lobbyMemberFactory,
                    _timeProvider,
                    membersLimit);

                return CreateLobbySnapshotResponse();
            }
        }

        public LobbyDto Join(PlayerId memberId, BundleDto memberData)
        {
            EnsureThatLobbyExist(memberId);

            _lobby.Join(memberId, DtoToModelConverter.CreateBundleSnapshot(memberData));

            return CreateLobbySnapshotResponse();
        }

        public LobbyDto Leave(PlayerId memberId)
        {
            EnsureThatLobbyExist(memberId);

            _lobby.Leave(memberId);

            return CreateLobbySnapshotResponse();
        }

        public LobbyDto Kick(PlayerId kickerId, PlayerId memberId)
        {
            EnsureThatLobbyExist(memberId);

            _lobby.Kick(kickerId, memberId);

            return CreateLobbySnapshotResponse();
        }

        public void SetLobbyData(PlayerId memberId, List<BundleEntryDto> data)
        {
            EnsureThatLobbyExist(memberId);

            // Entries are collected into a dictionary, so a key repeated in the list keeps only
            // its last value; an empty list passes an empty dictionary on.
            var lobbyData = new Dictionary<BundleKey, BundleValue>();

            foreach (var dataEntry in data)
            {
                var lobbyDataKey = DtoToModelConverter.CreateBundleKey(dataEntry);
                var lobbyDataValue = DtoToModelConverter.CreateBundleValueFromEntry(dataEntry);

                lobbyData[lobbyDataKey] = lobbyDataValue;
            }

            _lobby.SetLobbyData(memberId, lobbyData);
        }

        public void DeleteLobbyData(PlayerId memberId, BundleKeyDto key)
        {
            EnsureThatLobbyExist(memberId);

            // This uses the BundleKeyDto overload of CreateBundleKey, while the setters use the
            // BundleEntryDto overload.
            _lobby.DeleteLobbyData(memberId, DtoToModelConverter.CreateBundleKey(key));
        }

        public void SetLobbyMemberData(PlayerId memberId, List<BundleEntryDto> memberData)
        {
            EnsureThatLobbyExist(memberId);

            // Built like the SetLobbyData map: for each key, the last entry wins.
            var updatedMemberData = new Dictionary<BundleKey, BundleValue>();

            foreach (var dataEntry in memberData)
            {
                var memberDataKey = DtoToModelConverter.CreateBundleKey(dataEntry);
                var memberDataValue = DtoToModelConverter.CreateBundleValueFromEntry(dataEntry);

                updatedMemberData[memberDataKey] = memberDataValue;
            }

            _lobby.SetMemberData(memberId, updatedMemberData);
        }

        public void DeleteLobbyMemberData(PlayerId memberId, BundleKeyDto key)
        {
            EnsureThatLobbyExist(memberId);

            _lobby.DeleteMemberData(memberId, DtoToModelConverter.CreateBundleKey(key));
        }

        public Maybe<LobbyDto> GetLobbySnapshot(PlayerId memberId, Version? knownLobbyVersion)
        {
            EnsureThatLobbyExist(memberId);

            // A caller reporting the current version gets None, meaning nothing changed; a null or
            // different version yields a fresh snapshot. For example, known version 5 against
            // lobby version 5 returns None.
            if (knownLobbyVersion != null && knownLobbyVersion.Value == _lobby.Version)
                return Maybe<LobbyDto>.None;

            // Unlike the create and join responses, this snapshot is built for the requesting
            // member via CreateSnapshot(memberId).
            return Maybe<LobbyDto>.Some(_lobby.CreateSnapshot(memberId));
        }

        public void InvitePlayer(PlayerId invitingMemberId, PlayerId invitedPlayerId)
        {
            EnsureThatLobbyExist(invitingMemberId);

            _lobby.InvitePlayer(invitingMemberId, invitedPlayerId);
        }

        //
        // Private
        //
        private void EnsureThatLobbyExist(PlayerId memberId)
        {
            // memberId serves only the error log here.
            if (_lobby == null)
            {
                Log.E($"Lobby not exists (lobby_id={LobbyId.Value},member_id={memberId.Value})");

                throw new MetaEngineException(ErrorCode.LobbyNotFound, "Lobby not found.");
            }
        }

        /// <summary>
        /// Reached only after _lobby is set; builds the snapshot without a member argument.
        /// </summary>
        private LobbyDto CreateLobbySnapshotResponse()
        {
            return _lobby.CreateSnapshot();
        }
    }
}
