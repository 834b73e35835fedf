/*
 * Replicated activation state that the client compares against its confirmations. It holds a
 * counter and a timestamp for the latest activation and for the latest deactivation, each created
 * through the base class field factories in the constructor.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Activation
{
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
	using UnityEngine;

	[Server]
	[Client]
	public class ActivationComponent : AutoReplicationBase
	{
		public UintField  activationNumber;
		public FloatField activationTime;

		public UintField  deactivationNumber;
		public FloatField deactivationTime;

		public ActivationComponent()
		{
			this.activationNumber  = Uint();
			this.activationTime    = Float();
			this.deactivationNumber = Uint();
			this.deactivationTime  = Float();
		}
	}
}
