/*
 * Replicated last deactivation reason, sent as one byte, so the enum values must fit in a byte.
 * CopyTo and EqualsTo cast their argument to this type, so any other type throws.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
    using Talvitec.Jas.Shared.Network.Serialization;

    [Server]
	public class LastDeactivationReason : IReplicationComponent
	{
		public DeactivationReason value;

		public void ReadFrom(IDataReader reader)
		{
			this.value = (DeactivationReason) reader.ReadByte();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteByte((byte) this.value);
		}

		public void CopyTo(IReplicationComponent component)
		{
			((LastDeactivationReason) component).value = this.value;
		}

		public bool EqualsTo(IReplicationComponent component)
		{
			return ((LastDeactivationReason) component).value == this.value;
		}
	}
}
