/*
 * Replicated component holding a single unsigned id, created through the replication base so that
 * client and server both see it.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
	[Server]
	[Client]
	public class SelfEnergyShieldRefComponent : AutoReplicationBase
	{
		public UintField id;
		
		public SelfEnergyShieldRefComponent()
		{
			id = Uint();
		}
	}
}
