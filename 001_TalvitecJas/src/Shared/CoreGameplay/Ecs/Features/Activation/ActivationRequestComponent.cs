/*
 * Replicated activation request made of a request number and a uint parameter. ReadFrom and
 * WriteTo use the same fixed order of two uints, so they must change together. CopyTo and EqualsTo
 * cast their argument to this type, so passing any other component type throws.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using Shared.CoreGameplay.Ecs.Features.Replication;
    using Talvitec.Jas.Shared.Network.Serialization;
    using UnityEngine;

	[Client]
	[Server]
	public class ActivationRequestComponent : IReplicationComponent
	{
		public uint requestNumber;
		/// <summary>
		/// When this is above zero, RemoveActivationRequest treats it as a client component index
		/// and removes that component along with the request.
		/// </summary>
		public uint activationParameters;

		public void ReadFrom(IDataReader reader)
		{
			this.requestNumber = reader.ReadUInt();
			this.activationParameters = reader.ReadUInt();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteUInt(this.requestNumber);
			writer.WriteUInt(this.activationParameters);
		}

		public void CopyTo(IReplicationComponent component)
		{
			ActivationRequestComponent target = (ActivationRequestComponent) component;
			
			target.requestNumber       = this.requestNumber;
			target.activationParameters  = this.activationParameters;
		}

		public bool EqualsTo(IReplicationComponent component)
		{
			var target = (ActivationRequestComponent) component;
			return target.requestNumber == this.requestNumber &&
			       target.activationParameters == this.activationParameters;
		}
	}
}
