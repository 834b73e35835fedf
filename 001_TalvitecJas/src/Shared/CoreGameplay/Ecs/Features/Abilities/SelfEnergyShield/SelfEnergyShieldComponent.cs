/*
 * Replicated component on both client and server that holds a self energy shield's hit points,
 * damage cooldown and regeneration tick settings. The constructor creates each field through the
 * replication base.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.SelfEnergyShield
{
	[Client]
	[Server]
	public class SelfEnergyShieldComponent : AutoReplicationBase
	{
		public UintField hitPoints;
		public FloatField disableOnDamageCooldown;
		public FloatField regenerateTickTime;
		public UintField regenerateHitPointsPerTick;		
		
		public SelfEnergyShieldComponent()
		{
			hitPoints = Uint();
			disableOnDamageCooldown = Float();
			regenerateTickTime = Float();
			regenerateHitPointsPerTick = Uint();
		}
	}
}
