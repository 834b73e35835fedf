/*
 * Hank settings shared by client and server as auto-replication fields. absorberId is set by the
 * server absorb system to the live absorber entity, and it is null when there is none.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Hank {
	[Client]
	[Server]
	public class HankAbilityComponent : AutoReplicationBase {
		public FloatField duration;
		public FloatField cooldown;
		public FloatField stopTime;
		public IntField temporaryHp;
		public FloatField speedFactor;
		public CcgEntityId absorberId;
		
		public HankAbilityComponent() {
			duration = Float();
			cooldown = Float();
			stopTime = Float();
			temporaryHp = Int();
			speedFactor = Float();
		}
	}
}
