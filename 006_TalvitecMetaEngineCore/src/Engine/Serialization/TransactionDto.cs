/*
 * MessagePack form of a transaction: creation time, config and player version numbers, id and name
 * as plain values, plus the body of events.
 */
using System;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
	[MessagePackObject]
	public class TransactionDto
	{
		[Key(0)]
		public DateTime CreatedAt { get; set; }

		[Key(1)]
		public int GameConfigVersion { get; set; }

		[Key(2)]
		public string Id { get; set; }

		[Key(3)]
		public string Name { get; set; }

		[Key(4)]
		public int PlayerVersion { get; set; }

		[Key(5)]
		public TransactionBodyDto Body { get; set; }
	}
}
