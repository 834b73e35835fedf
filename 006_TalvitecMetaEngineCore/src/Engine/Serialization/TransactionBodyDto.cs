/*
 * MessagePack body of a transaction: its event envelopes in order.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
	[MessagePackObject]
	public class TransactionBodyDto
	{
		[Key(0)]
		public EventEnvelopeDto[] Events { get; set; }
	}
}
