/*
 * Replicated shield ability component holding the speed factor that the speed change system
 * applies to the owning character.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	[Server]
	[Client]
	public class ShieldComponent : AutoReplicationBase, IAutoReplicationMarker
	{
		public FloatField speedFactor;

		public ShieldComponent()
		{
			speedFactor = new FloatField();
		}
	}
}
