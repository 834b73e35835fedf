/*
 * Wire shapes for a lobby snapshot that Lobby.CreateSnapshot fills: identity, version, owner,
 * shared data, member limit, and each member's id and data, all under fixed MessagePack keys.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Lobby
{
	[MessagePackObject]
	public class LobbyDto
	{
		[Key(0)]
		public string Id { get; set; }

		[Key(1)]
		public int Version { get; set; }

		[Key(2)]
		public string OwnerId { get; set; }

		[Key(3)]
		public BundleDto Data { get; set; }

		[Key(4)]
		public int MembersLimit { get; set; }

		[Key(5)]
		public LobbyMemberDto[] Members { get; set; }
	}

	[MessagePackObject]
	public class LobbyMemberDto
	{
		[Key(0)]
		public string Id { get; set; }

		[Key(1)]
		public BundleDto Data { get; set; }
	}
}
