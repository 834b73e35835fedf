/*
 * MessagePack form of a player's body: its id string, internals bundle, characters and
 * player-level items.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
	[MessagePackObject]
	public class PlayerBodyDto
	{
		[Key(0)]
		public string PlayerId { get; set; }
		[Key(1)]
		public BundleDto Internals { get; set; }
		[Key(2)]
		public CharactersCollectionDto Characters { get; set; }
		[Key(3)]
		public ItemsCollectionDto Items { get; set; }
	}
}
