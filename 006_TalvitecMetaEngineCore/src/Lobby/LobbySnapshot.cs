/*
 * Immutable view of a lobby at one version: its id, owner, lobby data, member limit and the list
 * of members, each an id paired with that member's data snapshot.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Lobby
{
    public sealed class LobbySnapshot
    {
        //
        // Types
        //
        public sealed class Member
        {
            public readonly PlayerId Id;
            public readonly BundleSnapshot Data;

            //
            // Constructor
            //
            public Member(PlayerId id, BundleSnapshot data)
            {
                Id = id;
                Data = data;
            }
        }

        //
        // Fields
        //
        public readonly LobbyId Id;
        public readonly Version Version;
        public readonly PlayerId OwnerId;
        public readonly BundleSnapshot Data;
        /// <summary>
        /// Stored as given; nothing here ties it to the size of Members.
        /// </summary>
        public readonly int MembersLimit;
        public readonly IReadOnlyList<Member> Members;

        //
        // Constructor
        //
        public LobbySnapshot(LobbyId id,
                             Version version,
                             PlayerId ownerId,
                             BundleSnapshot data,
                             int membersLimit,
                             IReadOnlyList<Member> members)
        {
            Id = id;
            Version = version;
            OwnerId = ownerId;
            Data = data;
            MembersLimit = membersLimit;

            // The list reference is kept as passed, not copied, so whoever built it must not
            // change it afterwards.
            Members = members;
        }
    }
}
