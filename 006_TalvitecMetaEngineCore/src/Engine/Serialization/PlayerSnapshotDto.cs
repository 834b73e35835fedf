/*
 * Versioned player snapshot: the config and player version numbers beside the player body DTO.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
	[MessagePackObject]
	public class PlayerSnapshotDto
	{
		[Key(0)]
		public int GameConfigVersion { get; set; }

		[Key(1)]
		public int PlayerVersion { get; set; }

		[Key(2)]
		public PlayerBodyDto PlayerBody { get; set; }
	}
}
